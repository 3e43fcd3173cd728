/*
 * Carries the header of one inventory document for a printout; the class has no logic of its own.
 */
using System;

namespace Sage.PL.Handel.BusinessLayer.DTO.Report
{
    /// <summary>The header of an inventory document as printed.</summary>
    public class InventoryDocumentDtoForReport
    {
        public int Id { get; set; }
        public string DocumentNumber { get; set; }
        public string DocumentTypeShortcut { get; set; }
        /// <summary>
        /// All three dates are nullable, so a printout must allow for a missing date.
        /// </summary>
        public DateTime? IssueDate { get; set; }
        public DateTime? OperationDate { get; set; }
        public DateTime? Deadline { get; set; }
        public string Description { get; set; }
        public string RecipientName { get; set; }
        public decimal ValueNet { get; set; }
        public string ProductVersion { get; set; }
        public string NoticeForReport { get; set; }
        public string InventoryCity { get; set; }
        public string InventoryCode { get; set; }
        public string InventoryName { get; set; }
        public string UserFullName { get; set; }
    }
}
