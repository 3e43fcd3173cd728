/*
 * Holds one delivery row. WarehouseDeliveryDTO's constructor copies each of its fields one by one,
 * and the settlement and reservation DBOs reference it.
 */
using System;

namespace Sage.PL.Handel.Interfaces.DBO.Documents
{
    /// <summary>A warehouse delivery (stock lot) as read from the database.</summary>
    public class WarehouseDeliveryDBO
    {
        public int Id { get; set; }
        public Guid Guid { get; set; }
        public int InventoryId { get; set; }
        public string Name { get; set; }
        public int? CountryOfOriginId { get; set; }
        public DateTime? Date { get; set; }
        public bool IsExhausted { get; set; }
        public bool IsIssued { get; set; }
        public decimal Price { get; set; }
        public decimal StockQuantity { get; set; }
        public decimal StockValue { get; set; }
        /// <summary>
        /// The DTO copies these fields as well, so any field added here must also be added to that
        /// constructor.
        /// </summary>
        public decimal AvailableQuantity { get; set; }
        public decimal AvailableValue { get; set; }
        public bool IsQuantitativeReservation { get; set; }
    }
}
