namespace Sage.PL.Handel.Interfaces.DTO.Pricings
{
    /// <summary>
    /// One price or discount that applies to a price calculation, with its priority and join rule.
    /// </summary>
    public class PriceCalculationFactor
    {
        /// <summary>A <see cref="PriceFactorType"/> value.</summary>
        public int Type { get; set; }

        /// <summary>True for a price, false for a discount in percent.</summary>
        public bool IsPrice { get; set; }

        /// <summary>The price, or the discount in percent.</summary>
        public decimal Price { get; set; }

        /// <summary>The currency of the price; "%" for a percentage.</summary>
        public string Currency { get; set; }

        /// <summary>The price list the factor comes from; null when none.</summary>
        public int? PriceListId { get; set; }

        /// <summary>The priority of the factor (of its price list); a higher value weighs more.</summary>
        public int Priority { get; set; }

        /// <summary>A <see cref="FactorJoinType"/> value.</summary>
        public int JoinOption { get; set; }

        /// <summary>The highest price-list priority this factor joins with under <see cref="FactorJoinType.JoinWithDiscountByPriority"/>.</summary>
        public int MinJoinPriority { get; set; }

        /// <summary>Added to the weight of a price, so that every price weighs more than every discount.</summary>
        private const int PriceWeight = 100000;

        /// <summary>
        /// The weight that orders the factors: prices before discounts, and within each the priority.
        /// A quantity discount weighs as a discount, also when given as a price. Two factors of the same
        /// weight are in conflict.
        /// </summary>
        public int GetWeight()
        {
            return (IsPrice && Type != (int)PriceFactorType.AmountDiscount ? PriceWeight : 0) + Priority;
        }
    }
}
