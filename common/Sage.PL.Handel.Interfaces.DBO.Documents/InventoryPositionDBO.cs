/*
 * Holds one stored inventory document line. InventoryDocumentDBO.Positions lists these.
 */
using System;

namespace Sage.PL.Handel.Interfaces.DBO.Documents
{
    /// <summary>A stored line of an inventory document.</summary>
    public class InventoryPositionDBO
    {
        public int Id { get; set; }
        public Guid Guid { get; set; }
        /// <summary>
        /// This is a short here, while the DTO line uses an int.
        /// </summary>
        public short OrdinalNumber { get; set; }
        public int? ProductId { get; set; }
        public string ProductShortcut { get; set; }
        public string Description { get; set; }
        public string UnitOfMeasurement { get; set; }
        public string EvidenceUnitOfMeasurement { get; set; }
        public decimal Quantity { get; set; }
        public decimal EvidenceQuantity { get; set; }
        /// <summary>
        /// Price is a double, while ValueNet and the DTO's Price are decimal, so converting may
        /// lose precision.
        /// </summary>
        public double Price { get; set; }
        public decimal ValueNet { get; set; }
        public short ReservationType { get; set; }
        public string AccountingPattern { get; set; }
        public short SettlementMethod { get; set; }
    }
}
