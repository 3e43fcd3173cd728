/*
 * Holds one inventory document as read from storage: header fields, the contractor entity, its
 * saved address and the line list. Several field types differ from InventoryDocumentDTO, so
 * mapping code must convert them.
 */
using System;
using System.Collections.Generic;
using Sage.PL.HandelBusinessLayer.Entities;

namespace Sage.PL.Handel.Interfaces.DBO.Documents
{
    /// <summary>A stored inventory document with its lines.</summary>
    public class InventoryDocumentDBO
    {
        public int Id { get; set; }
        public Guid Guid { get; set; }
        public short BaseType { get; set; }
        public string DocumentTypeShortcut { get; set; }
        public string NumerationShortcut { get; set; }
        public string DocumentNumber { get; set; }
        public bool IsIssued { get; set; }
        /// <summary>
        /// Canceled is an int, not a bool like IsIssued.
        /// </summary>
        public int Canceled { get; set; }
        public bool HmImported { get; set; }
        public short DocumentStatus { get; set; }
        public string DocumentStatusDescription { get; set; }
        public int? InventoryId { get; set; }
        public int? CatalogId { get; set; }
        public int? KindId { get; set; }
        /// <summary>
        /// Tag is an int here but a string on InventoryDocumentDTO.
        /// </summary>
        public int Tag { get; set; }
        public string Description { get; set; }
        public DateTime? IssueDate { get; set; }
        public DateTime? OperationDate { get; set; }
        public DateTime? Deadline { get; set; }
        public string RecipientName { get; set; }
        public string Issuer { get; set; }
        public string AccountingPattern { get; set; }
        /// <summary>
        /// This is a short here but an int on the DTO.
        /// </summary>
        public short ReservationType { get; set; }
        public decimal ValueNet { get; set; }
        public int? ContractorId { get; set; }
        public Contractor Contractor { get; set; }
        public DocumentContractorAddressInfoDBO ContractorAddress { get; set; }
        /// <summary>
        /// The list has no initializer, so it is null until set.
        /// </summary>
        public List<InventoryPositionDBO> Positions { get; set; }
    }
}
