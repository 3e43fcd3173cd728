using System.Collections.Generic;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.HandelBusinessLayer.Entities.Products
{
    /// <summary>
    /// A product set with its own price; when <see cref="IsPriceCalculatedFromElements"/> is set, its
    /// price is the sum of its elements' prices.
    /// </summary>
    public class ProductsSetWithPrice : Product, IProductVat, Sage.PL.Handel.BusinessLayer.Entities.Products.IProductPriceEditPermissionsInfo
    {
        public List<ProductElement> Elements { get; set; } = new List<ProductElement>();
        public bool IsPriceCalculatedFromElements { get; set; }
        public int? VatRateId { get; set; }
        public short ReverseCharge { get; set; }
        public short? Rounding { get; set; }
        public Price BasePrice { get; set; }
        public string UnitOfMeassure { get; set; }
        public ProductUnitOfMeasure DefaultUnitOfMeassure { get; set; }
        public List<AdditionalUoM> AdditionalUoMs { get; set; } = new List<AdditionalUoM>();
        public short IsPriceNegotiable { get; set; }
    }
}
