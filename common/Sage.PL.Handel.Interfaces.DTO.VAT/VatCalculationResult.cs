using System.Collections.Generic;

namespace Sage.PL.Handel.Interfaces.DTO.VAT
{
    /// <summary>
    /// VAT totals of a document and their rows.
    /// </summary>
    public class VatCalculationResult
    {
        public List<VatCalculationResultPosition> Positions { get; set; }
        public decimal VatValue { get; set; }
        public decimal ValueNet { get; set; }
        public decimal ValueGross { get; set; }
    }
}
