using System;
using Sage.PL.Handel.Interfaces.DBO.Documents;

namespace Sage.PL.Handel.Interfaces.DTO.InventoryDocuments
{
    /// <summary>A warehouse delivery (stock lot) a line can be settled against.</summary>
    public class WarehouseDeliveryDTO
    {
        public WarehouseDeliveryDTO()
        {
        }

        public WarehouseDeliveryDTO(WarehouseDeliveryDBO dbo)
        {
            Id = dbo.Id;
            Guid = dbo.Guid;
            InventoryId = dbo.InventoryId;
            Name = dbo.Name;
            CountryOfOriginId = dbo.CountryOfOriginId;
            Date = dbo.Date;
            IsExhausted = dbo.IsExhausted;
            IsIssued = dbo.IsIssued;
            Price = dbo.Price;
            StockQuantity = dbo.StockQuantity;
            StockValue = dbo.StockValue;
            AvailableQuantity = dbo.AvailableQuantity;
            AvailableValue = dbo.AvailableValue;
            IsQuantitativeReservation = dbo.IsQuantitativeReservation;
        }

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
        public decimal AvailableQuantity { get; set; }
        public decimal AvailableValue { get; set; }
        /// <summary>True for the pseudo-delivery that carries the quantitative reservation of the warehouse.</summary>
        public bool IsQuantitativeReservation { get; set; }
        /// <summary>Values of the delivery's additional fields by dimension symbol (a dictionary or an ExpandoObject).</summary>
        public dynamic DynamicFields { get; set; }
    }
}
