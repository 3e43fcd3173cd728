/*
 * Holds one inventory document position: product identity and unit, ordered and evidence
 * quantities, evidence price and net value, settlements, reservation and accounting data, and the
 * document's type, date and GUID. It has no behaviour of its own. Members with internal setters
 * can be assigned only inside this assembly; the rest are open to any caller.
 */
using System;
using System.Collections.Generic;
using Sage.PL.Handel.BusinessLayer.Entities;
using Sage.PL.Handel.BusinessLayer.Enums;
using Sage.PL.Handel.Interfaces.DTO.InventoryDocuments;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.InventoryDocuments.ApplicationLayer.ViewModels.Documents
{
    public class InventoryDocumentPositionPropertiesDto
    {
        /// <summary>
        /// A public field rather than a property, so any assembly can write it.
        /// </summary>
        public bool IsReadOnly;
        public bool IsIssued { get; internal set; }
        public int? Id { get; set; }
        public int OrdinalNumber { get; set; }
        public int? ProductId { get; set; }
        public string ProductDescription { get; set; }
        public string ProductName { get; set; }
        public  string ProductCode { get; set; }
        public ProductType ProductType { get; set; }
        public string UnitOfMeasurement { get; set; }
        public string EvidenceUnitOfMeasurement { get; set; }
        public decimal Quantity { get; set; }
        /// <summary>
        /// Unlike Quantity, only this assembly can set it.
        /// </summary>
        public decimal EvidenceQuantity { get; internal set; }
        public decimal EvidencePrice { get; set; }
        public decimal ValueNet { get; set; }
        /// <summary>
        /// Typed as object, so readers must check or cast its runtime type.
        /// </summary>
        public object DynamicFields { get; set; }
        public DocumentTypeEnum DocumentType { get; set; }
        public DateTime DocumentOperationDate { get; set; }
        /// <summary>
        /// No initializer, so it stays null until assigned.
        /// </summary>
        public IList<IInventoryPositionSettlementDTO> InventoryPositionSettlements { get; set; }
        public int InventoryId { get; internal set; }
        public string InventoryCode { get; internal set; }
        public ReservationType ReservationType { get; internal set; }
        public ProductSaleMethod SettlementMethod { get; internal set; }
        public bool IsPositionNotEditable { get; internal set; }

        public IList<AccountingScheme> accountingScheme { get; set; }
        public string AccountingPattern { get; internal set; }
        /// <summary>
        /// The position's own identifier, set only in this assembly; DocumentGuid links it to its
        /// document and is publicly settable.
        /// </summary>
        public Guid Guid { get; internal set; }
        public Guid DocumentGuid { get; set; }
    }
}
