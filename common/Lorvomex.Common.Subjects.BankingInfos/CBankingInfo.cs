/*
 * A banking info record. The constructor sets only the name and the accounts, so MainAccount stays
 * null until set, as FBankingInfos.Load does from MainAccountGuid.
 */
using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Subjects.BankingInfos
{
    public class CBankingInfo : IBankingInfo
    {
        public CBankingInfo(string name, IAccount[] accounts)
        {
            Name = name;
            Accounts = accounts;
        }

        public IIdentifier Id { get; set; } = new CIdentifier();
        public string Name { get; set; }
        public IAccount MainAccount { get; set; }
        public IAccount[] Accounts { get; set; }
    }
}
