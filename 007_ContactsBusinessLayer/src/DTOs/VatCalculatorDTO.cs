/*
 * Request and result shapes for a VAT calculation. A request lists values with their VAT rate ids,
 * plus the gross flag and the currency rate. The result gives overall totals and a breakdown for
 * each rate id.
 */
using System.Collections.Generic;

namespace Contacts.BusinessLayer.DTOs
{
    public class VatCalculationRequestPositionDTO
    {
        public decimal Value { get; set; }
        public int VatRateId { get; set; }
    }

    public class VatCalculationResultDTO
    {
        public List<VatCalculationResultPositionDTO> Positions { get; set; }
        public decimal VatValue { get; set; }
        public decimal ValueNet { get; set; }
        public decimal ValueGross { get; set; }
    }

    public class VatCalculationResultPositionDTO
    {
        public int VatRateId { get; set; }
        public decimal ValueVat { get; set; }
        public decimal ValueNet { get; set; }
        public decimal ValueGross { get; set; }
        public decimal ValueNetPL { get; set; }
        public decimal ValueGrossPL { get; set; }
    }

    public class VatCalculationRequestDTO
    {
        /// <summary>
        /// Nullable, so a request can leave the calculation method unspecified.
        /// </summary>
        public bool? SumOfPositionsCalculationMethod { get; set; }
        public bool IsGross { get; set; }
        /// <summary>
        /// Non-nullable, unlike the currency rate on offers and orders, so it reads 0 when it is
        /// not set.
        /// </summary>
        public decimal CurrencyRate { get; set; }
        public List<VatCalculationRequestPositionDTO> Positions { get; set; }
    }
}
