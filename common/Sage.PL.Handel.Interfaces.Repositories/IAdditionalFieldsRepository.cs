using System;
using System.Collections.Generic;
using Sage.PL.Handel.Interfaces.DTO.AdditionalFields;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.Handel.Interfaces.Repositories
{
    /// <summary>Additional fields (dimensions) and their values on documents, lines and deliveries.</summary>
    public interface IAdditionalFieldsRepository
    {
        IEnumerable<AdditionalField> GetFields(Guid clasificationGuid, bool onlyActive);

        IDictionary<string, object> GetDocumentFieldsValues(Guid clasificationGuid, int documentId);

        /// <summary>Values of the lines of a document, by line id.</summary>
        Dictionary<int, Dictionary<string, object>> GetPositionsFieldsValues(Guid clasificationGuid, int documentId);

        /// <summary>Values of the deliveries an inventory line is settled on, by delivery id.</summary>
        Dictionary<int, Dictionary<string, object>> GetWarehouseDeliveriesFieldsValues(int inventoryPositionId);

        Dictionary<int, Dictionary<string, object>> GetWarehouseDeliveriesFieldsValuesFromPositionReservation(int positionId, DocumentBaseTypeEnum documentBaseType);

        Dictionary<int, Dictionary<string, object>> GetWarehouseDeliveriesFieldsValuesFromPositionReservation(Guid positionGuid);

        Dictionary<int, Dictionary<string, object>> GetProductWarehouseDeliveriesFromInventoryFieldsValues(int productId, int inventoryId);

        void SaveDoucmentFieldsValues(Guid clasificationGuid, int ownerId, object values);
    }
}
