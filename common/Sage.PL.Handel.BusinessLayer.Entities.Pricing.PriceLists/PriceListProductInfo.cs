using System.Collections.Generic;

namespace Sage.PL.Handel.BusinessLayer.Entities.Pricing.PriceLists
{
    /// <summary>
    /// A product on a price list, with its price for each selling price type.
    /// </summary>
    public class PriceListProductInfo
    {
        public int PriceListId { get; set; }
        public int ProductId { get; set; }
        public List<PriceListProductPrice> Prices { get; set; } = new List<PriceListProductPrice>();
    }
}
