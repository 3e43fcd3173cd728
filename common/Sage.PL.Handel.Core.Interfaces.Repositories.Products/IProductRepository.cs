using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.Handel.Core.Interfaces.Repositories.Products
{
    /// <summary>
    /// The company's products.
    /// </summary>
    public interface IProductRepository
    {
        /// <summary>The product as its kind (article, service, set, ...).</summary>
        Product GetProduct(int id);

        /// <summary>The short data of all products, as a query.</summary>
        System.Linq.IQueryable<Sage.PL.Handel.Core.Interfaces.DTO.Products.ProductsShort> GetProductsShortIQueryable();

        /// <summary>The product with the given code (shortcut); null when there is none.</summary>
        Product GetProduct(string shortcut);

        /// <summary>The kind and activity of the product with the id; null when there is none.</summary>
        Sage.PL.Handel.Core.Interfaces.DTO.Products.DocumentProductInfo GetDocumentProductInfo(int id);
    }
}
