namespace Sage.PL.Handel.Interfaces.DTO.AdditionalFields
{
    /// <summary>An extra field holding an amount with two decimals.</summary>
    public class AmountField : AdditionalField
    {
    }
}
