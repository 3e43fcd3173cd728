/*
 * Contract for assorted lookups: accounting schemes, cash registries per department, mapping
 * between contractor ids and a foreign id or code, a Guid and an id pair for an hmId, and whether
 * a DocumentTypeEnum may be imported.
 */
using System;
using System.Collections.Generic;
using Sage.PL.Handel.BusinessLayer.Entities;
using Sage.PL.HandelBusinessLayer.Enums;
using ServiceLayerEntities = Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.SODImport.Services
{
    public interface IFactoryService
    {
        IList<AccountingScheme> GetAccountingSchemas();
        IList<ServiceLayerEntities.CashRegistry> GetAllCashRegistries(int departmentId, IList<ServiceLayerEntities.CashRegistry> cashRegistries = null);
        IList<ServiceLayerEntities.CashRegistry> GetUserCashRegistries(int departmentId);
        /// <summary>
        /// foreignId and foreignCode are both optional, so callers pass whichever key they have;
        /// Set and Remove report their outcome as bool.
        /// </summary>
        int GetReconciledContractor(int? foreignId = null, string foreignCode = null);
        bool SetReconciledContractor(int contractorId, int? foreignId = null, string foreignCode = null);
        bool RemoveReconciledContractor(int contractorId, int? foreignId = null, string foreignCode = null);
        Guid GetGuidDocumentZk(int hmId);
        (int IdFKSynchr, int ContractorId) GetIdFkContractorFromZkDoc(int hmId);
        bool CanBeImportedFromSOD(DocumentTypeEnum type);
    }
}
