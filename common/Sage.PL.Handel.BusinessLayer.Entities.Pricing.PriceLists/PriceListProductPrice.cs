namespace Sage.PL.Handel.BusinessLayer.Entities.Pricing.PriceLists
{
    /// <summary>
    /// The price (or discount) of a product on a price list for one selling price type.
    /// </summary>
    public class PriceListProductPrice
    {
        public int PriceListId { get; set; }
        public int ProductId { get; set; }
        /// <summary>The selling price type.</summary>
        public int TypeId { get; set; }
        public decimal Value { get; set; }
        /// <summary>The currency; "%" for a discount.</summary>
        public string Currency { get; set; }
    }
}
