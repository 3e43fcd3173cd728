using System.Collections.Generic;

namespace Sage.PL.Handel.BusinessLayer.Entities.Pricing
{
    /// <summary>
    /// A product's base price and selling prices, with the product data shown beside them.
    /// </summary>
    public class ProductPricingInfo
    {
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public string ProductShortcut { get; set; }
        public string ProductKind { get; set; }
        public string ProductCatalog { get; set; }
        public string ProductTag { get; set; }
        public string ProductPKWiU { get; set; }
        public string ProductBarcode { get; set; }
        public string ProductVatRate { get; set; }
        public string ProductAccount { get; set; }
        /// <summary>The product's price rounding setting.</summary>
        public short? Rounding { get; set; }
        public BasePrice BasePrice { get; set; }
        /// <summary>The base price's currency, edited in the base-price column; empty for the company currency.</summary>
        public string BasePriceCurrency
        {
            get => BasePrice?.Currency;
            set
            {
                if (BasePrice != null)
                {
                    BasePrice.Currency = value;
                }
            }
        }
        /// <summary>One price per selling price type, in the order of the active types.</summary>
        public List<SellingPrice> SellingPrices { get; set; } = new List<SellingPrice>();
    }
}
