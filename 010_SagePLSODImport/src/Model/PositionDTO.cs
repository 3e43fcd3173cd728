/*
 * Line item of a purchase document. PurchaseDocument accepts a position only when Code is set,
 * Price is above zero and VatRate is not null. Product refers to a business-layer product entity.
 */
using Sage.PL.HandelBusinessLayer.Entities;
using Lorvomex.Common.Defs;
using System.Collections.Generic;

namespace Sage.PL.SODImport.Model
{
    public class PositionDTO
    {
        public string Code { get; set; }
        public string Description { get; set; }
        public double Quantity { get; set; }
        public decimal? Price { get; set; }
        public decimal? Value { get; set; }
        public string UnitOfMeasurement { get; set; }
        public VatRate VatRate { get; set; }
        public decimal? VatValuePLN { get; set; }
        public Dictionary<IIdentifier, object> DimValues { get; set; }



        public Product Product { get; set; }
    }
}
