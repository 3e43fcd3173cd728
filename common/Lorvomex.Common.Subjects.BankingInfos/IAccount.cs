using System;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Subjects.BankingInfos
{
    /// <summary>
    /// A bank account; WhiteList and WhiteListDate hold the last VAT white-list check.
    /// </summary>
    public interface IAccount
    {
        IIdentifier Id { get; set; }
        string AccountName { get; set; }
        string BankName { get; set; }
        string AccountNo { get; set; }
        string SWIFT_BIC { get; set; }
        bool Active { get; set; }
        string Description { get; set; }
        bool VatAccount { get; set; }
        bool Electronic { get; set; }
        bool WhiteList { get; set; }
        DateTime? WhiteListDate { get; set; }
    }
}
