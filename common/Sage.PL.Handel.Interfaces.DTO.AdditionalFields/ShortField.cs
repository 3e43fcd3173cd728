namespace Sage.PL.Handel.Interfaces.DTO.AdditionalFields
{
    /// <summary>An extra field holding a 16-bit whole number.</summary>
    public class ShortField : AdditionalField
    {
    }
}
