using System;
using System.Collections.Generic;
using Sage.PL.Handel.Interfaces.DTO.Currency;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.Handel.Interfaces.DTO.Pricings
{
    /// <summary>
    /// A document line to recalculate, and what changed on it.
    /// </summary>
    public class PositionRecalculationRequest
    {
        public RecalculateVariant Calculation { get; set; }
        public int PositionId { get; set; }
        public int? ProductId { get; set; }
        public int? ContractorId { get; set; }
        public int DepartmentId { get; set; }
        public DocumentBaseTypeEnum DocumentBaseType { get; set; }
        /// <summary>Selling price type (price group) of the line.</summary>
        public int PriceGroup { get; set; }
        public decimal Quantity { get; set; }
        public string UnitOfMeasure { get; set; }
        /// <summary>Price entered on the line, in the document currency; null when none.</summary>
        public decimal? Price { get; set; }
        public decimal? PriceWithDiscount { get; set; }
        /// <summary>Discount in percent entered on the line; null when none.</summary>
        public decimal? Discount { get; set; }
        public int? VatRateId { get; set; }
        public bool ZeroVatRate { get; set; }
        public bool IsReverseCharge { get; set; }
        /// <summary>Whether the document is calculated from gross prices.</summary>
        public bool Gross { get; set; }
        /// <summary>Document currency; empty means PLN.</summary>
        public string Currency { get; set; }
        public List<CurrencyRate> CurrencyRates { get; set; }
        public DateTime OperationDate { get; set; }
        public DateTime? IssueDate { get; set; }
        public DateTime? SaleDate { get; set; }

        /// <summary>A shallow copy, for the elements of a product set.</summary>
        public PositionRecalculationRequest Copy()
        {
            return (PositionRecalculationRequest)MemberwiseClone();
        }
    }
}
