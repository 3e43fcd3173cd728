namespace Sage.PL.HandelBusinessLayer.Entities.Products
{
    /// <summary>
    /// An amount in a currency; an empty currency means PLN.
    /// </summary>
    public class Price
    {
        public decimal Value { get; set; }
        public string Currency { get; set; }
    }
}
