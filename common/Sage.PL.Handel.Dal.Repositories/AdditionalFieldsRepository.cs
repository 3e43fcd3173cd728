/*
 * Reads and writes additional field definitions and their values through InventorySql, passing SQL
 * parameters as name and value pairs. Values come back grouped first by owner id and then by field
 * symbol, with each value stored as text boxed in an object. ByOwner does that grouping for a
 * single query whose WHERE condition each public method supplies, and Deliveries narrows the query
 * to the warehouse delivery classification. Saving deletes all of an owner's values in the
 * classification and then inserts one row per entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Handel.Interfaces.Consts;
using Sage.PL.Handel.Interfaces.DTO.AdditionalFields;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// Additional fields (HM.AdditionalFields, by classification) and their values
    /// (HM.AdditionalFieldValues: classification, owner id, field symbol, value as text).
    /// </summary>
    public class AdditionalFieldsRepository : IAdditionalFieldsRepository
    {
        public IEnumerable<AdditionalField> GetFields(Guid clasificationGuid, bool onlyActive)
        {
            return InventorySql.Read("SELECT Id, ClasificationGuid, DimensionSymbol, Name, IsActive FROM HM.AdditionalFields WHERE ClasificationGuid = @guid AND (@all = 1 OR IsActive = 1)",
                r => new AdditionalField { Id = r.Get<int>("Id"), ClasificationGuid = r.Get<Guid>("ClasificationGuid"), DimensionSymbol = r.Get<string>("DimensionSymbol"), Name = r.Get<string>("Name"), IsActive = r.Get<bool>("IsActive") },
                "@guid", clasificationGuid, "@all", onlyActive ? 0 : 1);
        }

        /// <summary>
        /// A document with no stored values gets an empty dictionary, not null, because ByOwner
        /// then has no entry for that id.
        /// </summary>
        public IDictionary<string, object> GetDocumentFieldsValues(Guid clasificationGuid, int documentId)
        {
            var values = ByOwner("v.ClasificationGuid = @guid AND v.OwnerId = @id", "@guid", clasificationGuid, "@id", documentId);
            Dictionary<string, object> result;
            return values.TryGetValue(documentId, out result) ? result : new Dictionary<string, object>();
        }

        /// <summary>
        /// The result is keyed by position id, because the owners are the HM.InventoryPositions
        /// rows that belong to the document.
        /// </summary>
        public Dictionary<int, Dictionary<string, object>> GetPositionsFieldsValues(Guid clasificationGuid, int documentId)
        {
            return ByOwner("v.ClasificationGuid = @guid AND v.OwnerId IN (SELECT Id FROM HM.InventoryPositions WHERE DocumentId = @id)", "@guid", clasificationGuid, "@id", documentId);
        }

        public Dictionary<int, Dictionary<string, object>> GetWarehouseDeliveriesFieldsValues(int inventoryPositionId)
        {
            return Deliveries("v.OwnerId IN (SELECT DeliveryId FROM HM.InventoryPositionSettlements WHERE PositionId = @id)", "@id", inventoryPositionId);
        }

        public Dictionary<int, Dictionary<string, object>> GetWarehouseDeliveriesFieldsValuesFromPositionReservation(int positionId, DocumentBaseTypeEnum documentBaseType)
        {
            // The owners are the deliveries that HM.ProductReservations reserves for the position
            // in rows whose TableId is 33.
            return Deliveries("v.OwnerId IN (SELECT DeliveryId FROM HM.ProductReservations WHERE PositionId = @id AND TableId = 33)", "@id", positionId);
        }

        public Dictionary<int, Dictionary<string, object>> GetWarehouseDeliveriesFieldsValuesFromPositionReservation(Guid positionGuid)
        {
            return Deliveries("v.OwnerId IN (SELECT DeliveryId FROM HM.ProductReservations WHERE PositionGuid = @guid)", "@guid", positionGuid);
        }

        public Dictionary<int, Dictionary<string, object>> GetProductWarehouseDeliveriesFromInventoryFieldsValues(int productId, int inventoryId)
        {
            return Deliveries("v.OwnerId IN (SELECT Id FROM HM.WarehouseDeliveries WHERE ProductId = @product AND InventoryId = @inventory)", "@product", productId, "@inventory", inventoryId);
        }

        /// <summary>Replaces the owner's values by the given ones (a dictionary or an ExpandoObject).</summary>
        public void SaveDoucmentFieldsValues(Guid clasificationGuid, int ownerId, object values)
        {
            // Deleting first turns the save into a replacement: any symbol absent from values
            // loses its stored value.
            InventorySql.Execute("DELETE FROM HM.AdditionalFieldValues WHERE ClasificationGuid = @guid AND OwnerId = @id", "@guid", clasificationGuid, "@id", ownerId);
            // An object that is not an IDictionary<string, object> inserts nothing, which leaves
            // the owner with no values after the delete. An ExpandoObject does implement that
            // interface. A null value is passed as null text.
            foreach (var pair in values as IDictionary<string, object> ?? new Dictionary<string, object>())
            {
                InventorySql.Execute("INSERT INTO HM.AdditionalFieldValues (ClasificationGuid, OwnerId, DimensionSymbol, Value) VALUES (@guid, @id, @symbol, @value)",
                    "@guid", clasificationGuid, "@id", ownerId, "@symbol", pair.Key, "@value", pair.Value?.ToString());
            }
        }

        private static Dictionary<int, Dictionary<string, object>> Deliveries(string condition, params object[] parameters)
        {
            // The delivery classification guid is appended as @deliveries, so callers pass only
            // the parameters of their own condition.
            return ByOwner("v.ClasificationGuid = @deliveries AND " + condition, parameters.Concat(new object[] { "@deliveries", Clasifications.WarehouseDeliveryAdditonalFieldsClasificationGuid }).ToArray());
        }

        /// <summary>
        /// Example: the rows (7,"A","x"), (7,"B","y") and (9,"A","z") give {7: {A: x, B: y}, 9: {A:
        /// z}}. If a symbol repeats for one owner, the last row read wins.
        /// </summary>
        private static Dictionary<int, Dictionary<string, object>> ByOwner(string condition, params object[] parameters)
        {
            var result = new Dictionary<int, Dictionary<string, object>>();
            foreach (var row in InventorySql.Read("SELECT v.OwnerId, v.DimensionSymbol, v.Value FROM HM.AdditionalFieldValues v WHERE " + condition,
                r => new { Owner = r.Get<int>("OwnerId"), Symbol = r.Get<string>("DimensionSymbol"), Value = (object)r.Get<string>("Value") }, parameters))
            {
                Dictionary<string, object> values;
                if (!result.TryGetValue(row.Owner, out values))
                {
                    result[row.Owner] = values = new Dictionary<string, object>();
                }
                values[row.Symbol] = row.Value;
            }
            return result;
        }
    }
}
