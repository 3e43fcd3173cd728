using System;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.Handel.Interfaces.DTO.Pricings
{
    /// <summary>
    /// What a price is looked up for: price type, product, contractor, department, date and amount.
    /// </summary>
    public class PriceCalculationParameters
    {
        public short PriceTypeId { get; set; }
        public int ProductId { get; set; }
        public int ProductKindId { get; set; }
        public int ContractorId { get; set; }
        public int ContractorKindId { get; set; }
        public int DepartmentId { get; set; }
        public DateTime Date { get; set; }
        public bool IncludeProductPrice { get; set; }
        /// <summary>Quantity in record units.</summary>
        public decimal Amount { get; set; }
        public bool UsePeriodPricing { get; set; }
        public DocumentBaseTypeEnum DocumentBaseType { get; set; }
        public int PositionId { get; set; }
        public bool ProductRegularPriceOnly { get; set; }
    }
}
