using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Application;
using Sage.PL.Handel.Interfaces.DTO.DbLocks;
using Sage.PL.Handel.Interfaces.DTO.Documents;
using Sage.PL.Handel.Interfaces.DBO.Documents;

namespace Sage.PL.Handel.Interfaces.Repositories.Inventories
{
    /// <summary>Inventory documents, their settlements and reservations in the company database.</summary>
    public interface IInventoryDocumentsRepository
    {
        InventoryDocumentDBO Get(int id);

        short GetInventoryDocumentStateById(int id);

        int GetInventoryDocumentCancelledById(int id);

        IList<InventoryPositionSettlementDBO> GetInventoryPositionSettlements(int inventoryPositionId);

        IList<DocumentReservationSettlementDBO> GetInventoryPositionReservationSettlements(int inventoryPositionId);

        IList<DocumentReservationSettlementDBO> GetCartPositionReservations(Guid positionGuid);

        IList<WarehouseDeliveryDBO> GetProductDeliveriesFromInventory(int productId, int inventoryId);

        /// <summary>Ids and numbers of the inventory documents (an implementation may take them from Sage.PL.Handel.Dal.TradeDbContext.DocumentHeaders).</summary>
        IQueryable<DocumentHeader> GetQueryable(WorkingContext workingContext);

        /// <summary>The edit lock of the document; null when another instance holds it (Sage.PL.Handel.Dal.Repositories.DocumentLocks).</summary>
        IAppLock GetInventoryDocumentLock(WorkingContext workingContext, int documentId);

        void ReleaseInventoryDocumentLocks(WorkingContext workingContext, List<IAppLock> locks);
    }
}
