/*
 * Field definitions come back as an empty array, while every value lookup returns null rather than
 * an empty dictionary. Code under test reaching those lookups therefore receives null. Saving does
 * nothing, so no values written are ever read back.
 */
using System;
using System.Collections.Generic;
using Sage.PL.Handel.Interfaces.DTO.AdditionalFields;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Enterprise.Tests
{
    /// <summary>Additional fields: none defined, no values stored.</summary>
    internal class NoFields : IAdditionalFieldsRepository
    {
        /// <summary>
        /// Empty, not null, whatever the classification guid or the onlyActive flag.
        /// </summary>
        public IEnumerable<AdditionalField> GetFields(Guid clasificationGuid, bool onlyActive) => new AdditionalField[0];
        /// <summary>
        /// Null for any document, not an empty map.
        /// </summary>
        public IDictionary<string, object> GetDocumentFieldsValues(Guid clasificationGuid, int documentId) => null;
        public Dictionary<int, Dictionary<string, object>> GetPositionsFieldsValues(Guid clasificationGuid, int documentId) => null;
        public Dictionary<int, Dictionary<string, object>> GetWarehouseDeliveriesFieldsValues(int inventoryPositionId) => null;
        public Dictionary<int, Dictionary<string, object>> GetWarehouseDeliveriesFieldsValuesFromPositionReservation(int positionId, DocumentBaseTypeEnum documentBaseType) => null;
        public Dictionary<int, Dictionary<string, object>> GetWarehouseDeliveriesFieldsValuesFromPositionReservation(Guid positionGuid) => null;
        public Dictionary<int, Dictionary<string, object>> GetProductWarehouseDeliveriesFromInventoryFieldsValues(int productId, int inventoryId) => null;
        /// <summary>
        /// Accepts the values and keeps nothing, so later reads still return null.
        /// </summary>
        public void SaveDoucmentFieldsValues(Guid clasificationGuid, int ownerId, object values) { }
    }
}
