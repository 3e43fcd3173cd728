using System;

namespace Sage.PL.Subjects.Interfaces.Contractors.DTO
{
    /// <summary>
    /// Log row of one check of a contractor's VAT payer status (Common.TaxPayersWLChecks).
    /// </summary>
    public class ContractorVatPayerStatusCheck
    {
        public int Id { get; set; }
        public string ContractorNip { get; set; }
        public string ContractorRegon { get; set; }
        public string StatusVat { get; set; }
        public string RequestId { get; set; }
        public DateTime CheckTime { get; set; }
    }
}
