using Lorvomex.Common.Defs;

namespace Lorvomex.Common.Subjects.BankingInfos
{
    /// <summary>
    /// The bank accounts of a subject, one of them the main account.
    /// </summary>
    public interface IBankingInfo
    {
        IIdentifier Id { get; set; }
        string Name { get; set; }
        IAccount MainAccount { get; set; }
        IAccount[] Accounts { get; set; }
    }
}
