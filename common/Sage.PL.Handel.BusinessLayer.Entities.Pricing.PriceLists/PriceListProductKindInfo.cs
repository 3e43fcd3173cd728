using System.Collections.Generic;

namespace Sage.PL.Handel.BusinessLayer.Entities.Pricing.PriceLists
{
    /// <summary>
    /// A product kind on a price list, with its price for each selling price type.
    /// </summary>
    public class PriceListProductKindInfo
    {
        public int PriceListId { get; set; }
        public int ProductKindId { get; set; }
        public List<PriceListProductKindPrice> Prices { get; set; } = new List<PriceListProductKindPrice>();
    }
}
