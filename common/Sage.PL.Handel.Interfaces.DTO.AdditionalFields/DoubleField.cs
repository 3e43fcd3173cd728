namespace Sage.PL.Handel.Interfaces.DTO.AdditionalFields
{
    /// <summary>An extra field holding a real number.</summary>
    public class DoubleField : AdditionalField
    {
    }
}
