namespace Sage.PL.Handel.Interfaces.DTO.Pricings
{
    /// <summary>
    /// How a price or discount joins with the other discounts; a lower value is stricter.
    /// </summary>
    public enum FactorJoinType
    {
        /// <summary>Joins with nothing.</summary>
        None = 0,

        /// <summary>Joins with discounts that are not of a price list.</summary>
        NotJoinWithDiscounts = 1,

        /// <summary>Joins with price-list discounts up to the minimum join priority.</summary>
        JoinWithDiscountByPriority = 2,

        /// <summary>Joins with every discount.</summary>
        JoinWithAll = 3
    }
}
