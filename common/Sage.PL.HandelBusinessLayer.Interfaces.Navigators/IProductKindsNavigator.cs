using System.Collections.Generic;
using Sage.PL.HandelBusinessLayer.Entities.Products;

namespace Sage.PL.HandelBusinessLayer.Interfaces.Navigators
{
    /// <summary>
    /// Browses the product kinds.
    /// </summary>
    public interface IProductKindsNavigator
    {
        List<ProductKind> GetAll();
    }
}
