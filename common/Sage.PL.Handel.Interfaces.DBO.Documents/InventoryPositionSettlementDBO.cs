using System;

namespace Sage.PL.Handel.Interfaces.DBO.Documents
{
    /// <summary>A settlement of an inventory document line against one delivery, as stored.</summary>
    public class InventoryPositionSettlementDBO
    {
        public int Id { get; set; }
        public int? InventoryPositionId { get; set; }
        public DateTime OperationDate { get; set; }
        public decimal Quantity { get; set; }
        public decimal Value { get; set; }
        public WarehouseDeliveryDBO WarehouseDelivery { get; set; }
    }
}
