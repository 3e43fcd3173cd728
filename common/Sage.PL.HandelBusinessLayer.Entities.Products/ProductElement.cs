namespace Sage.PL.HandelBusinessLayer.Entities.Products
{
    /// <summary>
    /// One element of a product set: the product and how many of it one set holds.
    /// </summary>
    public class ProductElement
    {
        public int ElementId { get; set; }
        public double Count { get; set; }
    }
}
