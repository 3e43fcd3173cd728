namespace Sage.PL.HandelBusinessLayer.Enums
{
    /// <summary>
    /// What changed on a document line, and so how the line is recalculated.
    /// </summary>
    public enum RecalculateVariant
    {
        QuantityChange,
        PriceChange,
        DiscountChange,
        ProductChange,
        PriceGroupChange,
        ProductRegularPriceChange,
        ProductSetPartChange,
        SumOfFinalValuesFromElements,
        DocumentRecalculate,
        Price,
        PriceList,
        Volume,
        Coeffictiens
    }
}
