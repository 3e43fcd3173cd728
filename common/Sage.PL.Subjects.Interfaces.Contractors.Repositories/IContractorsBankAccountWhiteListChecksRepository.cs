/*
 * Store of logged bank-account white-list checks: insert one, read one by id, or list them by
 * evidence number and date range.
 */
using System;
using System.Collections.Generic;
using Sage.PL.Subjects.Interfaces.Contractors.DTO;

namespace Sage.PL.Subjects.Interfaces.Contractors.Repositories
{
    public interface IContractorsBankAccountWhiteListChecksRepository
    {
        void Insert(ContractorBankAccountWhiteListCheck whiteListCheck);
        ContractorBankAccountWhiteListCheck GetById(int id);
        /// <summary>
        /// All three filters are optional and default to null.
        /// </summary>
        IEnumerable<ContractorBankAccountWhiteListCheck> GetByEvidenceNumberAndDate(string evidence = null, DateTime? startDate = null, DateTime? endDate = null);
    }
}
