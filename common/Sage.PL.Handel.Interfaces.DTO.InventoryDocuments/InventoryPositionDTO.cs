/*
 * A settable implementation of IInventoryPositionDTO. Unlike InventoryDocumentDTO, it has no
 * initializers, so ProductInfo, DynamicFields and InventoryPositionSettlements are null on a new
 * line and must be assigned before use.
 */
using System;
using System.Collections.Generic;
using Sage.PL.Handel.Interfaces.DTO.Products;

namespace Sage.PL.Handel.Interfaces.DTO.InventoryDocuments
{
    /// <summary>One line of an inventory document.</summary>
    public class InventoryPositionDTO : IInventoryPositionDTO
    {
        public int? Id { get; set; }
        public Guid Guid { get; set; }
        public int OrdinalNumber { get; set; }
        public int? ProductId { get; set; }
        public string ProductCode { get; set; }
        public string ProductName { get; set; }
        public string ProductDescription { get; set; }
        public IDocumentProductInfoDTO ProductInfo { get; set; }
        public string UnitOfMeasurement { get; set; }
        public string EvidenceUnitOfMeasurement { get; set; }
        public decimal Quantity { get; set; }
        public decimal EvidenceQuantity { get; set; }
        /// <summary>
        /// This is a decimal here, whereas InventoryPositionDBO.Price is a double.
        /// </summary>
        public decimal Price { get; set; }
        public decimal ValueNet { get; set; }
        public short ReservationType { get; set; }
        public string AccountingPattern { get; set; }
        public short SettlementMethod { get; set; }
        /// <summary>
        /// DynamicFields is typed as object, so readers must cast it to whatever shape the code
        /// that filled it put in.
        /// </summary>
        public object DynamicFields { get; set; }
        public IList<IInventoryPositionSettlementDTO> InventoryPositionSettlements { get; set; }
    }
}
