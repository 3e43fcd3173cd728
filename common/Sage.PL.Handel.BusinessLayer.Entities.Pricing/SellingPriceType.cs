namespace Sage.PL.Handel.BusinessLayer.Entities.Pricing
{
    /// <summary>
    /// A selling price type (price group): whether its prices are gross or net.
    /// </summary>
    public class SellingPriceType
    {
        public int Id { get; set; }
        public bool IsGross { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
    }
}
