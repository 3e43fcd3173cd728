using System;
using Sage.PL.Handel.Interfaces.DBO.Documents;

namespace Sage.PL.Handel.Interfaces.DTO.InventoryDocuments
{
    /// <summary>The part of an inventory document line taken from (or put into) one delivery.</summary>
    public class InventoryPositionSettlementDTO : IInventoryPositionSettlementDTO
    {
        public InventoryPositionSettlementDTO()
        {
        }

        /// <summary>A stored settlement; its quantity and value are also the original ones.</summary>
        public InventoryPositionSettlementDTO(InventoryPositionSettlementDBO dbo)
        {
            Id = dbo.Id;
            InventoryPositionId = dbo.InventoryPositionId;
            OperationDate = dbo.OperationDate;
            Quantity = OriginalQuantity = dbo.Quantity;
            Value = OriginalValue = dbo.Value;
            WarehouseDelivery = dbo.WarehouseDelivery == null ? null : new WarehouseDeliveryDTO(dbo.WarehouseDelivery);
        }

        /// <summary>A stored reservation on a delivery; its quantity and value are also the original ones.</summary>
        public InventoryPositionSettlementDTO(DocumentReservationSettlementDBO dbo)
        {
            Id = dbo.Id;
            InventoryPositionId = dbo.PositionId;
            OperationDate = dbo.OperationDate;
            Quantity = OriginalQuantity = dbo.Quantity;
            Value = OriginalValue = dbo.Value;
            WarehouseDelivery = dbo.WarehouseDelivery == null ? null : new WarehouseDeliveryDTO(dbo.WarehouseDelivery);
        }

        public int Id { get; set; }
        public int? InventoryPositionId { get; set; }
        public DateTime OperationDate { get; set; }
        public decimal Quantity { get; set; }
        public decimal Value { get; set; }
        public decimal OriginalQuantity { get; set; }
        public decimal OriginalValue { get; set; }
        public int WarehouseDeliveryId => WarehouseDelivery?.Id ?? 0;
        public WarehouseDeliveryDTO WarehouseDelivery { get; set; }
    }
}
