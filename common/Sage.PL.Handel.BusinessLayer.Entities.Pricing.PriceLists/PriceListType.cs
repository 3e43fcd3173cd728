namespace Sage.PL.Handel.BusinessLayer.Entities.Pricing.PriceLists
{
    /// <summary>
    /// The kind of a price list.
    /// </summary>
    public enum PriceListType
    {
        /// <summary>A price list with its own prices ("CENOWY").</summary>
        Margin = 0,

        /// <summary>The same kind as <see cref="Margin"/>: a price list with its own prices.</summary>
        Price = Margin,

        /// <summary>A price list with discounts in percent ("RABATOWY").</summary>
        Discount = 1,

        /// <summary>A price list whose prices start from the products' own selling prices.</summary>
        Product = 2
    }
}
