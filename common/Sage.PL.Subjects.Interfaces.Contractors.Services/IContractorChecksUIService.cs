using System.Collections.Generic;
using Sage.PL.Subjects.Interfaces.Contractors.DTO;
using Sage.PL.Subjects.Interfaces.TaxPayer.DTO;

namespace Sage.PL.Subjects.Interfaces.Contractors.Services
{
    /// <summary>Checks of stored contractors in the KAS taxpayer list; the checks are logged for each contractor.</summary>
    public interface IContractorChecksUIService
    {
        ContractorSynchronizationResult<TaxPayerDataDTO> CheckContractorStatusInTaxPayerRegistry(string nip, int contractorId);

        /// <summary>One result per (contractor id, account number) pair, in order.</summary>
        IList<ContractorSynchronizationResult<bool>> CheckContractorsBankAccountsInTaxPayersRegistry(List<KeyValuePair<int, string>> accounts);
    }
}
