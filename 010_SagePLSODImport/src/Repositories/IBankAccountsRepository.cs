/*
 * Contract for finding BankAccount records by contractor shortcut, either all of them or the one
 * with a given account number.
 */
using System.Collections.Generic;

using Sage.PL.SODImport.Model;

namespace Sage.PL.SODImport.Repositories
{
    public interface IBankAccountsRepository
    {
        IEnumerable<BankAccount> GetAllForContractor(string contractorShortcut);

        BankAccount GetByAccountNoForContractor(string contractorShortcut, string accountNo);
    }
}
