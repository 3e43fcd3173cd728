using System;

namespace Sage.PL.Handel.Interfaces.DTO.InventoryDocuments
{
    /// <summary>The part of an inventory document line taken from (or put into) one delivery.</summary>
    public interface IInventoryPositionSettlementDTO
    {
        int Id { get; set; }
        int? InventoryPositionId { get; set; }
        DateTime OperationDate { get; set; }
        decimal Quantity { get; set; }
        decimal Value { get; set; }
        decimal OriginalQuantity { get; set; }
        decimal OriginalValue { get; set; }
        int WarehouseDeliveryId { get; }
        WarehouseDeliveryDTO WarehouseDelivery { get; set; }
    }
}
