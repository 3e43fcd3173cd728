/*
 * A plain bank account record with two constructors: an empty one, and one that sets every field
 * but Electronic. Electronic is set through its property, as FBankingInfos.Load does after the
 * constructor. Id defaults to a fresh identifier.
 */
using System;
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Subjects.BankingInfos
{
    public class CAccount : IAccount
    {
        public CAccount()
        {
        }

        /// <summary>
        /// The parameter order is the one FBankingInfos.Load passes its columns in; swiftBic goes
        /// to SWIFT_BIC.
        /// </summary>
        public CAccount(CIdentifier id, string accountName, string bankName, string accountNo, string swiftBic,
            bool active, string description, bool vatAccount, bool whiteList, DateTime? whiteListDate)
        {
            Id = id;
            AccountName = accountName;
            BankName = bankName;
            AccountNo = accountNo;
            SWIFT_BIC = swiftBic;
            Active = active;
            Description = description;
            VatAccount = vatAccount;
            WhiteList = whiteList;
            WhiteListDate = whiteListDate;
        }

        public IIdentifier Id { get; set; } = new CIdentifier();
        public string AccountName { get; set; }
        public string BankName { get; set; }
        public string AccountNo { get; set; }
        public string SWIFT_BIC { get; set; }
        public bool Active { get; set; }
        public string Description { get; set; }
        public bool VatAccount { get; set; }
        /// <summary>
        /// Not a constructor parameter, so it stays false unless set separately.
        /// </summary>
        public bool Electronic { get; set; }
        public bool WhiteList { get; set; }
        /// <summary>
        /// Nullable; Load reads it as DateTime? and SaveBankingInfo writes it as is.
        /// </summary>
        public DateTime? WhiteListDate { get; set; }
    }
}
