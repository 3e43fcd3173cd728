using System.Collections.Generic;

namespace Sage.PL.HandelBusinessLayer.Entities.Products
{
    /// <summary>
    /// A product set with no price of its own: its price is built from its elements.
    /// </summary>
    public class ProductSetWithoutPrice : Product
    {
        public List<ProductElement> Elements { get; set; } = new List<ProductElement>();
    }
}
