namespace Sage.PL.Handel.Interfaces.DTO.Pricings
{
    /// <summary>
    /// What a price calculation factor comes from.
    /// </summary>
    public enum PriceFactorType
    {
        /// <summary>A price or discount set for the product itself.</summary>
        ProductRelation = 1,

        /// <summary>A price or discount of the product on a price list.</summary>
        ProductListRelation = 2,

        /// <summary>A quantity (amount) discount.</summary>
        AmountDiscount = 3,

        /// <summary>A promotion, left out of the price and discount choice.</summary>
        PriceLoanPromotion = 4
    }
}
