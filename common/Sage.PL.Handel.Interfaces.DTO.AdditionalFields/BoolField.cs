namespace Sage.PL.Handel.Interfaces.DTO.AdditionalFields
{
    /// <summary>An extra field holding a yes/no value.</summary>
    public class BoolField : AdditionalField
    {
    }
}
