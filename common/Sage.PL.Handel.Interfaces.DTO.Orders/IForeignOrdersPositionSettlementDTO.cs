using System;
using Sage.PL.Handel.Interfaces.DTO.InventoryDocuments;

namespace Sage.PL.Handel.Interfaces.DTO.Orders
{
    /// <summary>The part of a foreign-order line settled on one delivery or inventory document.</summary>
    public interface IForeignOrdersPositionSettlementDTO
    {
        int Id { get; set; }
        int? OrderPositionId { get; set; }
        DateTime? OperationDate { get; set; }
        decimal Quantity { get; set; }
        decimal Value { get; set; }
        decimal OriginalQuantity { get; set; }
        decimal OriginalValue { get; set; }
        /// <summary>Number of the inventory document that released the quantity; empty for a delivery.</summary>
        string InventoryDocumentNumber { get; set; }
        int InventoryId { get; set; }
        WarehouseDeliveryDTO WarehouseDelivery { get; set; }
    }
}
