/*
 * A plain service product; its members match Article's one for one, so code reading it through
 * IProductVat treats both alike.
 */
using System.Collections.Generic;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.HandelBusinessLayer.Entities.Products
{
    /// <summary>
    /// A service.
    /// </summary>
    public class Service : Product, IProductVat, Sage.PL.Handel.BusinessLayer.Entities.Products.IProductPriceEditPermissionsInfo
    {
        public int? VatRateId { get; set; }
        public short ReverseCharge { get; set; }
        public short? Rounding { get; set; }
        public Price BasePrice { get; set; }
        public string UnitOfMeassure { get; set; }
        public ProductUnitOfMeasure DefaultUnitOfMeassure { get; set; }
        /// <summary>
        /// Empty by default; a service with no additional units keeps this empty list.
        /// </summary>
        public List<AdditionalUoM> AdditionalUoMs { get; set; } = new List<AdditionalUoM>();
        public short IsPriceNegotiable { get; set; }
    }
}
