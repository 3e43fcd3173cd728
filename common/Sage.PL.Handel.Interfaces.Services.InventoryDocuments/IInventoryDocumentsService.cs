/*
 * Declares the inventory document operations: loading and saving a document as a DTO, saving it
 * from JSON or XML, issuing it, and reading a line's settlements and reservations, keyed by line
 * id, or by line Guid for cart reservations.
 */
using System;
using System.Collections.Generic;
using Sage.PL.Handel.Interfaces.DTO.InventoryDocuments;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.Handel.Interfaces.Services.InventoryDocuments
{
    /// <summary>Loads, saves and issues inventory documents and reads their settlements.</summary>
    public interface IInventoryDocumentsService
    {
        IInventoryDocumentDTO Load(int inventoryDocumentId);

        bool Save(IInventoryDocumentDTO inventoryDocumentDTO);

        object[] SaveJsonForRI(string json, DocumentBaseTypeEnum documentbasetypeenum);

        bool SaveXMLToSQL(string xml, int? id, DocumentBaseTypeEnum documentbasetypeenum, IInventoryDocumentDTO inventoryDocumentDTO, DocumentTypeEnum documentType);

        bool Issue(IInventoryDocumentDTO inventoryDocumentDTO);

        IList<IInventoryPositionSettlementDTO> LoadPositionSettlements(int inventoryPositionId);

        IList<IInventoryPositionSettlementDTO> LoadPositionReservationSettlements(int inventoryPositionId);

        IList<IInventoryPositionSettlementDTO> LoadCartPositionReservations(Guid positionGuid);

        /// <summary>
        /// Returns void despite its Async name, so a caller cannot await it or observe when the
        /// deletion ends.
        /// </summary>
        void DeleteTemporaryProductReservationsForDocumentAsync(Guid documentGuid);

        /// <summary>
        /// Matches IForeignOrdersService.LoadProductDeliveriesFromInventory, taking a product id
        /// and a warehouse id.
        /// </summary>
        IList<WarehouseDeliveryDTO> LoadProductDeliveriesFromInventory(int productId, int inventoryId);
    }
}
