namespace Sage.PL.Handel.Interfaces.DTO.AdditionalFields
{
    /// <summary>An extra field holding a 32-bit whole number.</summary>
    public class IntField : AdditionalField
    {
    }
}
