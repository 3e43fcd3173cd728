using System.Collections.Generic;
using Sage.PL.HandelBusinessLayer.Entities.Products;

namespace Sage.PL.Handel.Core.Interfaces.Repositories.Products
{
    /// <summary>
    /// The company's product kinds.
    /// </summary>
    public interface IProductKindsRepository
    {
        IEnumerable<ProductKind> GetAll();
    }
}
