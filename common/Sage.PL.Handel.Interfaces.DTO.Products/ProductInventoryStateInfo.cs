namespace Sage.PL.Handel.Interfaces.DTO.Products
{
    /// <summary>
    /// A product with its stock in one inventory (warehouse).
    /// </summary>
    public class ProductInventoryStateInfo
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public string BarCode { get; set; }
        public string ItemType { get; set; }
        public bool IsActive { get; set; }
        /// <summary>Quantity in the warehouse.</summary>
        public double AmountInStore { get; set; }
        /// <summary>Quantity that may be sold (in the warehouse less reserved).</summary>
        public double AmountToSale { get; set; }
    }
}
