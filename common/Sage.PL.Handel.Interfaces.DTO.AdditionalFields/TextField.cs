namespace Sage.PL.Handel.Interfaces.DTO.AdditionalFields
{
    /// <summary>An extra field holding a text of up to 500 characters.</summary>
    public class TextField : AdditionalField
    {
    }
}
