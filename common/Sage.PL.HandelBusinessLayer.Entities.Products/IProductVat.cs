using System.Collections.Generic;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.HandelBusinessLayer.Entities.Products
{
    /// <summary>
    /// A product sold with VAT: its rate, base price, rounding and units of measure.
    /// </summary>
    public interface IProductVat
    {
        int? VatRateId { get; }
        /// <summary>1 when reverse charge applies to the product.</summary>
        short ReverseCharge { get; }
        /// <summary>Rounding code of the product's prices (see the calculators).</summary>
        short? Rounding { get; }
        Price BasePrice { get; }
        /// <summary>The record (base) unit of measure.</summary>
        string UnitOfMeassure { get; }
        ProductUnitOfMeasure DefaultUnitOfMeassure { get; }
        List<AdditionalUoM> AdditionalUoMs { get; }
    }
}
