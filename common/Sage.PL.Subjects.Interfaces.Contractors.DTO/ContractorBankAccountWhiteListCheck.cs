using System;

namespace Sage.PL.Subjects.Interfaces.Contractors.DTO
{
    /// <summary>
    /// Log row of one check of a contractor's bank account against the VAT white list
    /// (Common.BankAccountsWLChecks).
    /// </summary>
    public class ContractorBankAccountWhiteListCheck
    {
        public int Id { get; set; }
        public string ContractorNip { get; set; }
        public string ContractorRegon { get; set; }
        public string AccountNo { get; set; }
        public string Result { get; set; }
        public string RequestId { get; set; }
        public DateTime CheckTime { get; set; }
    }
}
