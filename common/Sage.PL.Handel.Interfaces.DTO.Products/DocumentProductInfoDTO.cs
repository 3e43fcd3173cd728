using System.Collections.Generic;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.Handel.Interfaces.DTO.Products
{
    /// <summary>
    /// What a document line needs to know of its product.
    /// </summary>
    public class DocumentProductInfoDTO
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Shortcut { get; set; }
        /// <summary>Kind of product; a margin service is reported as an article here.</summary>
        public ProductType ProductType { get; set; }
        /// <summary>The real kind of product.</summary>
        public ProductType ProductTypeExt { get; set; }
        public bool IsActive { get; set; }
        public bool Mpp { get; set; }
        public string JPK_V7 { get; set; }
        public string DefaultUnitOfMeasurement { get; set; }
        public string RecordUnitOfMeasurement { get; set; }
        public List<string> UnitsOfMeasurement { get; set; }
        /// <summary>Conversion factors into the record unit, index by index with <see cref="UnitsOfMeasurement"/>.</summary>
        public List<decimal> ConversionFactors { get; set; }
        public int VatRateId { get; set; }
        public bool IsReverseCharge { get; set; }
        public bool IsPriceNegotiable { get; set; }
    }
}
