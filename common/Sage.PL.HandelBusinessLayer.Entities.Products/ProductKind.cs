namespace Sage.PL.HandelBusinessLayer.Entities.Products
{
    /// <summary>
    /// A product kind of the company's dictionary.
    /// </summary>
    public class ProductKind
    {
        public int Id { get; set; }
        public string Shortcut { get; set; }
        public string Name { get; set; }
    }
}
