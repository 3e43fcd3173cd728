using Sage.PL.Handel.Core.Interfaces.Repositories.Contractors;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>Contractors' bank accounts (the interface has no member that is called).</summary>
    public class BankAccountsRepository : IBankAccountsRepository
    {
    }
}
