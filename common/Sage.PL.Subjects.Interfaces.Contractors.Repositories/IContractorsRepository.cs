/*
 * Contract for contractor storage. Most saves come as a single-contractor overload and a list
 * overload, and the bank-info and white-list saves are separate from the full save.
 */
using System;
using System.Collections.Generic;
using Sage.PL.Subjects.Interfaces.Contractors.DTO;

namespace Sage.PL.Subjects.Interfaces.Contractors.Repositories
{
    /// <summary>
    /// Contractors: read, save, XML export/import, number checks and change notification.
    /// </summary>
    public interface IContractorsRepository
    {
        /// <summary>
        /// Subscribers get the affected ids, the change kind and whether this session made the
        /// change.
        /// </summary>
        event Action<ContractorChangedEventArgs> ContractorDataChanged;
        Contractor GetContractor(int contractorId);
        Contractor GetContractor(string nip, bool ignoreFormat);
        /// <summary>
        /// The ids list is optional and defaults to null.
        /// </summary>
        IEnumerable<Contractor> GetContractors(IList<int> contractorsIds = null);
        string GetContractorXml(int contractorId);
        string SaveContractorXml(string contractor);
        void SaveContractor(Contractor contractor);
        void SaveContractors(IList<Contractor> contractors);
        void SaveContractorBankInfo(Contractor contractor);
        void SaveContractorBankInfo(IList<Contractor> contractors);
        void SaveBankInfoWhiteListCheck(Contractor contractor);
        void SaveBankInfoWhiteListCheck(IList<Contractor> contractors);
        /// <summary>
        /// CheckNIP and CheckREGON return only true or false, with no reason for a failure.
        /// </summary>
        bool CheckNIP(string nip);
        bool CheckREGON(string regon);
        string GetUndecoratedAccountNo(string accountNo);
        string GetUndecoratedText(string number);
        string GetUndecoratedOnlyDigitAccountNo(string accountNo);
    }
}
