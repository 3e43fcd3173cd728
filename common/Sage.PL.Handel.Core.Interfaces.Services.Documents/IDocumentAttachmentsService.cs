/*
 * Reads and replaces the files attached to a document, which is identified by its id together with
 * the id of its table.
 */
using System.Collections.Generic;
using Sage.PL.Handel.Interfaces.DTO;

namespace Sage.PL.Handel.Core.Interfaces.Services.Documents
{
    /// <summary>Files attached to documents.</summary>
    public interface IDocumentAttachmentsService
    {
        IEnumerable<DocumentAttachment> GetAttachmentsForDocument(int documentId, int tableId);

        void UpdateDocumentAttachments(List<DocumentAttachment> attachments);
    }
}
