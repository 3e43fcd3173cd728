namespace Sage.PL.Handel.BusinessLayer.Entities.Pricing.PriceLists
{
    /// <summary>
    /// How a price list joins with the other discounts and price lists.
    /// </summary>
    public enum PriceListsConnectionType
    {
        /// <summary>The lowest of the prices found wins.</summary>
        LowestPrice = 0,

        /// <summary>Stands alone ("samodzielny").</summary>
        Independent = 1,

        /// <summary>Joins with the card-index and individual discounts.</summary>
        ConnectedWithCustomerAndContractorDiscounts = 2,

        /// <summary>Joins with the card-index and individual discounts and other price lists.</summary>
        ConnectedWithCustomerAndContractorDiscountsAndOtherPriceLists = 3
    }
}
