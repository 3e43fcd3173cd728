namespace Sage.PL.Handel.BusinessLayer.Entities.Pricing.PriceLists
{
    /// <summary>
    /// A contractor kind a price list is for.
    /// </summary>
    public class PriceListContractorKindInfo
    {
        public int PriceListId { get; set; }
        public int ContractorKindId { get; set; }
    }
}
