namespace Sage.PL.Handel.Core.Interfaces.DTO.Products
{
    /// <summary>
    /// A product's short data for lists and look-ups.
    /// </summary>
    public class ProductsShort
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
        public string BarCode { get; set; }
        /// <summary>The record type; "zestaw" for a product set.</summary>
        public string ItemType { get; set; }
        public bool IsActive { get; set; }
    }
}
