/*
 * Carries one settlement of a foreign-order line: the quantity and value settled on one delivery
 * or inventory document, beside the original quantity and value. It implements
 * IForeignOrdersPositionSettlementDTO, so code can work through either type.
 */
using System;
using Sage.PL.Handel.Interfaces.DTO.InventoryDocuments;

namespace Sage.PL.Handel.Interfaces.DTO.Orders
{
    /// <summary>The part of a foreign-order line settled on one delivery or inventory document.</summary>
    public class ForeignOrdersPositionSettlementDTO : IForeignOrdersPositionSettlementDTO
    {
        public int Id { get; set; }
        /// <summary>
        /// Nullable, so a settlement may carry no order line.
        /// </summary>
        public int? OrderPositionId { get; set; }
        public DateTime? OperationDate { get; set; }
        public decimal Quantity { get; set; }
        public decimal Value { get; set; }
        public decimal OriginalQuantity { get; set; }
        public decimal OriginalValue { get; set; }
        public string InventoryDocumentNumber { get; set; }
        public int InventoryId { get; set; }
        public WarehouseDeliveryDTO WarehouseDelivery { get; set; }
    }
}
