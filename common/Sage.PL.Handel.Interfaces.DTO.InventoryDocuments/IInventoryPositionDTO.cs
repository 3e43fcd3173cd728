/*
 * The contract for one inventory document line covers product, units, quantities, price and value,
 * plus the settlements that tie it to warehouse deliveries. InventoryPositionDTO implements it.
 */
using System;
using System.Collections.Generic;
using Sage.PL.Handel.Interfaces.DTO.Products;

namespace Sage.PL.Handel.Interfaces.DTO.InventoryDocuments
{
    /// <summary>One line of an inventory document.</summary>
    public interface IInventoryPositionDTO
    {
        /// <summary>
        /// Id is nullable, unlike the header's Id, so a line can exist without an Id.
        /// </summary>
        int? Id { get; set; }
        Guid Guid { get; set; }
        int OrdinalNumber { get; set; }
        int? ProductId { get; set; }
        string ProductCode { get; set; }
        string ProductName { get; set; }
        string ProductDescription { get; set; }
        IDocumentProductInfoDTO ProductInfo { get; set; }
        string UnitOfMeasurement { get; set; }
        string EvidenceUnitOfMeasurement { get; set; }
        decimal Quantity { get; set; }
        decimal EvidenceQuantity { get; set; }
        decimal Price { get; set; }
        decimal ValueNet { get; set; }
        short ReservationType { get; set; }
        string AccountingPattern { get; set; }
        short SettlementMethod { get; set; }
        /// <summary>Values of the line's additional fields by dimension symbol.</summary>
        object DynamicFields { get; set; }
        /// <summary>
        /// Each settlement keeps its original quantity and value beside the current ones.
        /// </summary>
        IList<IInventoryPositionSettlementDTO> InventoryPositionSettlements { get; set; }
    }
}
