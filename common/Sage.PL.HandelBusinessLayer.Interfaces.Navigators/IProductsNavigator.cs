using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.HandelBusinessLayer.Interfaces.Navigators
{
    /// <summary>
    /// Reaches products by id; the product repository implements it.
    /// </summary>
    public interface IProductsNavigator
    {
        Product GetProduct(int id);
    }
}
