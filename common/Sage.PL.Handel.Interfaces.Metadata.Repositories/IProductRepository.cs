namespace Sage.PL.Handel.Interfaces.Metadata.Repositories
{
    /// <summary>
    /// The products of the metadata (new forms) layer.
    /// </summary>
    public interface IProductRepository
    {
        /// <summary>The product; null when there is none.</summary>
        Sage.PL.Handel.BusinessLayer.Metadata.Entities.Products.Product GetProduct(int id);
    }
}
