namespace Sage.PL.Handel.Interfaces.DTO.Pricings
{
    /// <summary>
    /// A price found for the parameters: price, currency, discount in percent, and an amount discount.
    /// </summary>
    public class PriceCalculationResult
    {
        public decimal Price { get; set; }
        public string Currency { get; set; }
        public decimal Discount { get; set; }
        public bool RemoveUsersDiscount { get; set; }
        /// <summary>Currency of the quantity discount, "%" for a percentage; null when there is none.</summary>
        public string AmountDiscountCurrency { get; set; }
        public decimal AmountDiscountPrice { get; set; }
        /// <summary>Two prices of the same weight were found, so no price was chosen.</summary>
        public bool PriceConflict { get; set; }
        /// <summary>Two discounts of the same weight were found, so the discount summing stopped.</summary>
        public bool DiscountConflict { get; set; }
    }
}
