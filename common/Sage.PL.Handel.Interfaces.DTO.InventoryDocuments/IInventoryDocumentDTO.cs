/*
 * The inventory document contract combines IDocumentDTO, IContractorData, attachments, notice text
 * and additional-field values with its own header fields, locks and lines. InventoryDocumentDTO
 * implements it.
 */
using System;
using System.Collections.Generic;
using Sage.PL.Handel.Interfaces.DTO.AdditionalFields;
using Sage.PL.Handel.Interfaces.DTO.Attachments;
using Sage.PL.Handel.Interfaces.DTO.DbLocks;
using Sage.PL.Handel.Interfaces.DTO.Notices;

namespace Sage.PL.Handel.Interfaces.DTO.InventoryDocuments
{
    /// <summary>An inventory document (internal release RW or internal receipt PW) with its lines.</summary>
    public interface IInventoryDocumentDTO : IDocumentDTO, IContractorData, IAttachmentsDTO, INoticeDTO, IAdditionalFieldsDTO
    {
        Guid Guid { get; set; }
        int TableId { get; set; }
        short BaseType { get; set; }
        int? DocumentTypeId { get; set; }
        string DocumentTypeCode { get; set; }
        int? DocumentNumerationId { get; set; }
        string DocumentNumerationCode { get; set; }
        string DocumentNumber { get; set; }
        bool IsIssued { get; set; }
        bool HmImported { get; set; }
        int? InventoryId { get; set; }
        string InventoryCode { get; set; }
        int? CatalogId { get; set; }
        string Description { get; set; }
        DateTime? IssueDate { get; set; }
        DateTime? OperationDate { get; set; }
        DateTime? Deadline { get; set; }
        string ReceivedBy { get; set; }
        string AccountingPattern { get; set; }
        /// <summary>
        /// This is an int here, while each line's ReservationType is a short.
        /// </summary>
        int ReservationType { get; set; }
        /// <summary>
        /// These are application locks held on records, each giving a resource id and a resource
        /// type.
        /// </summary>
        List<IAppLock> AppLocks { get; set; }
        /// <summary>
        /// These are the document's lines, and each one carries its own settlements against
        /// deliveries.
        /// </summary>
        IList<IInventoryPositionDTO> Positions { get; set; }
    }
}
