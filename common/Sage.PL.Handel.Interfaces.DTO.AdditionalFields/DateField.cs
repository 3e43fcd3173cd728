namespace Sage.PL.Handel.Interfaces.DTO.AdditionalFields
{
    /// <summary>An extra field holding a date.</summary>
    public class DateField : AdditionalField
    {
    }
}
