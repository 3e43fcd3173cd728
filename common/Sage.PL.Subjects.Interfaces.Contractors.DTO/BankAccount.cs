using System;

namespace Sage.PL.Subjects.Interfaces.Contractors.DTO
{
    /// <summary>
    /// A bank account of the contractor with its last VAT white-list check.
    /// </summary>
    public class BankAccount
    {
        public int Id { get; set; }
        public Guid Guid { get; set; }
        public string AccountName { get; set; }
        public string AccountNo { get; set; }
        public string BankName { get; set; }
        public string SWIFT_BIC { get; set; }
        public bool IsDefault { get; set; }
        public bool IsActive { get; set; }
        public bool IsElectronic { get; set; }
        public bool IsVatAccount { get; set; }
        public bool WhiteList { get; set; }
        public DateTime? WhiteListDate { get; set; }
    }
}
