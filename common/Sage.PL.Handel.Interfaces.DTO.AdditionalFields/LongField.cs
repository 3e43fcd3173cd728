namespace Sage.PL.Handel.Interfaces.DTO.AdditionalFields
{
    /// <summary>An extra field holding a 64-bit whole number.</summary>
    public class LongField : AdditionalField
    {
    }
}
