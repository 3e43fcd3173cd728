/*
 * A settable implementation of IInventoryDocumentDTO. ContractorAddressData, Attachments,
 * AdditionalFieldsValues and Positions get fresh instances for each object, so callers can add to
 * them at once. AppLocks has no initializer and stays null until assigned. KindId, Tag,
 * ContractorId and ContractorCode are not declared by IInventoryDocumentDTO itself.
 */
using System;
using System.Collections.Generic;
using Sage.PL.Handel.Interfaces.DTO.Attachments;
using Sage.PL.Handel.Interfaces.DTO.Contractors;
using Sage.PL.Handel.Interfaces.DTO.DbLocks;

namespace Sage.PL.Handel.Interfaces.DTO.InventoryDocuments
{
    /// <summary>An inventory document with its lines; the lists start empty so that parts can append to them.</summary>
    public class InventoryDocumentDTO : IInventoryDocumentDTO
    {
        public int Id { get; set; }
        public Guid Guid { get; set; }
        public int TableId { get; set; }
        public short BaseType { get; set; }
        public int? DocumentTypeId { get; set; }
        public string DocumentTypeCode { get; set; }
        public int? DocumentNumerationId { get; set; }
        public string DocumentNumerationCode { get; set; }
        public string DocumentNumber { get; set; }
        public bool IsIssued { get; set; }
        public bool HmImported { get; set; }
        public int? InventoryId { get; set; }
        public string InventoryCode { get; set; }
        public int? CatalogId { get; set; }
        public int? KindId { get; set; }
        /// <summary>
        /// Tag is a string here, while InventoryDocumentDBO.Tag is an int, so mapping must convert
        /// it.
        /// </summary>
        public string Tag { get; set; }
        public string Description { get; set; }
        public DateTime? IssueDate { get; set; }
        public DateTime? OperationDate { get; set; }
        public DateTime? Deadline { get; set; }
        public string ReceivedBy { get; set; }
        public string AccountingPattern { get; set; }
        /// <summary>
        /// This is an int, wider than the short on InventoryDocumentDBO.
        /// </summary>
        public int ReservationType { get; set; }
        public int? ContractorId { get; set; }
        public string ContractorCode { get; set; }
        /// <summary>
        /// Setting the property replaces the default object, and it can also be set to null.
        /// </summary>
        public IContractorAddressDataDTO ContractorAddressData { get; set; } = new ContractorAddressDataDTO();
        public string NoticeText { get; set; }
        public IList<IAttachmentDTO> Attachments { get; set; } = new List<IAttachmentDTO>();
        public IDictionary<string, object> AdditionalFieldsValues { get; set; } = new Dictionary<string, object>();
        /// <summary>
        /// Callers must check for null before adding locks.
        /// </summary>
        public List<IAppLock> AppLocks { get; set; }
        /// <summary>
        /// Replacing the list drops any lines added before.
        /// </summary>
        public IList<IInventoryPositionDTO> Positions { get; set; } = new List<IInventoryPositionDTO>();
    }
}
