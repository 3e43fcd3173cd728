/*
 * Contract for issuing a PurchaseDocument with its SODVatNoteDetailDTO, reporting problems through
 * an out list of strings; other members attach a file or link by Guid, or delete by id.
 */
using System;
using System.Collections.Generic;
using Sage.PL.SODImport.DTO;
using Sage.PL.SODImport.Model;

namespace Sage.PL.SODImport.Services
{
    public interface IDocumentIssueService
    {
        void PurchaseDocumentIssue(PurchaseDocument document, SODVatNoteDetailDTO sodDocument, out List<string> errors);
        void AddAttachmentToDocument(Guid docGuid, SODFileAttachmentDTO attachment);
        void AddLinkToDocument(Guid docGuid, Uri link, string description);
        void DeletePurchaseDocument(int id);
    }
}
