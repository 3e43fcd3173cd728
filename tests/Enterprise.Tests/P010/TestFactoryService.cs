/*
 * Stands in for the factory service that the code under test consults. Any document id gets back
 * the one settable pair, and a contractor lookup always finds none. All other members throw
 * NotSupportedException, so a call the test did not plan for fails it at once.
 */
using System;
using System.Collections.Generic;
using Sage.PL.Handel.BusinessLayer.Entities;
using Sage.PL.HandelBusinessLayer.Enums;
using Sage.PL.SODImport.Services;
using CashRegistry = Sage.PL.HandelBusinessLayer.Entities.CashRegistry;

namespace Enterprise.Tests.P010
{
    /// <summary>
    /// The program's automation objects answer through IFactoryService; the tests give the answers: no seller
    /// reconciled, and the contractor ids of the issued document.
    /// </summary>
    internal sealed class TestFactoryService : IFactoryService
    {
        /// <summary>
        /// Set by the test before the call. Until then it is the default pair (0, 0).
        /// </summary>
        public (int IdFKSynchr, int ContractorId) Contractor { get; set; }

        /// <summary>
        /// The hmId is ignored: every document yields the same Contractor pair.
        /// </summary>
        public (int IdFKSynchr, int ContractorId) GetIdFkContractorFromZkDoc(int hmId) => Contractor;
        /// <summary>
        /// Returns zero for any foreignId or foreignCode, including both null.
        /// </summary>
        public int GetReconciledContractor(int? foreignId = null, string foreignCode = null) => 0;
        /// <summary>
        /// The remaining members throw instead of returning defaults, so reaching any of them ends
        /// the test with an exception.
        /// </summary>
        public IList<AccountingScheme> GetAccountingSchemas() => throw new NotSupportedException();
        public IList<CashRegistry> GetAllCashRegistries(int departmentId, IList<CashRegistry> cashRegistries = null) => throw new NotSupportedException();
        public IList<CashRegistry> GetUserCashRegistries(int departmentId) => throw new NotSupportedException();
        public bool SetReconciledContractor(int contractorId, int? foreignId = null, string foreignCode = null) => throw new NotSupportedException();
        public bool RemoveReconciledContractor(int contractorId, int? foreignId = null, string foreignCode = null) => throw new NotSupportedException();
        public Guid GetGuidDocumentZk(int hmId) => throw new NotSupportedException();
        public bool CanBeImportedFromSOD(DocumentTypeEnum type) => throw new NotSupportedException();
    }
}
