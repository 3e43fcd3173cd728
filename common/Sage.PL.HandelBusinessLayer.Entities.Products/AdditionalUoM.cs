namespace Sage.PL.HandelBusinessLayer.Entities.Products
{
    /// <summary>
    /// An additional unit of measure of a product and how many record units it holds.
    /// </summary>
    public class AdditionalUoM
    {
        public string Symbol { get; set; }
        public double ConversionFactor { get; set; }
    }
}
