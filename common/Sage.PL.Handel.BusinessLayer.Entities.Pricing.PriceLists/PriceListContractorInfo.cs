namespace Sage.PL.Handel.BusinessLayer.Entities.Pricing.PriceLists
{
    /// <summary>
    /// A contractor a price list is for.
    /// </summary>
    public class PriceListContractorInfo
    {
        public int PriceListId { get; set; }
        public int ContractorId { get; set; }
    }
}
