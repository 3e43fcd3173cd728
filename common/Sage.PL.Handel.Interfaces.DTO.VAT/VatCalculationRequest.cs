using System.Collections.Generic;

namespace Sage.PL.Handel.Interfaces.DTO.VAT
{
    /// <summary>
    /// Line values of a document whose VAT totals are to be calculated.
    /// </summary>
    public class VatCalculationRequest
    {
        public List<VatCalculationRequestPosition> Positions { get; set; }
        /// <summary>Whether the values are gross (else net).</summary>
        public bool IsGross { get; set; }
        /// <summary>Rate of the document currency into PLN.</summary>
        public decimal CurrencyRate { get; set; }
        /// <summary>
        /// True: VAT is summed from the lines; false: VAT is calculated once per rate; null: the work
        /// parameter decides.
        /// </summary>
        public bool? SumOfPositionsCalculationMethod { get; set; }
    }
}
