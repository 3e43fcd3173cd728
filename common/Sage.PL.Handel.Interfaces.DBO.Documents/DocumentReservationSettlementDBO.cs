using System;

namespace Sage.PL.Handel.Interfaces.DBO.Documents
{
    /// <summary>A reservation of a document line on one delivery, as stored.</summary>
    public class DocumentReservationSettlementDBO
    {
        public int Id { get; set; }
        public int? PositionId { get; set; }
        public DateTime OperationDate { get; set; }
        public decimal Quantity { get; set; }
        public decimal Value { get; set; }
        public WarehouseDeliveryDBO WarehouseDelivery { get; set; }
    }
}
