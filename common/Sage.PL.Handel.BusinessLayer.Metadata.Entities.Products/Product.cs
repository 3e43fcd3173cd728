namespace Sage.PL.Handel.BusinessLayer.Metadata.Entities.Products
{
    /// <summary>
    /// A product as the metadata (new forms) layer reads it.
    /// </summary>
    public class Product
    {
        public int Id { get; set; }

        /// <summary>The product kind.</summary>
        public int KindId { get; set; }
    }
}
