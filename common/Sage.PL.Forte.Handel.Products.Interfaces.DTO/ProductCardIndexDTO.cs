namespace Sage.PL.Forte.Handel.Products.Interfaces.DTO
{
    /// <summary>
    /// A row of the products card index (view ProductsCardIndexView).
    /// </summary>
    public class ProductCardIndexDTO
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
        /// <summary>Code of the inventory (warehouse) the row's stock is of; "Wszystkie" for all.</summary>
        public string InventoryCode { get; set; }
    }
}
