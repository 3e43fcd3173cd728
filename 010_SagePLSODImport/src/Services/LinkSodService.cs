/*
 * Opens in the default browser a web address stored as a link attachment on a document. The
 * factory service maps a document id to a Guid, the document is loaded by that Guid, and the first
 * link attachment whose description matches LinkDescription is read as text. The text is started
 * only when it is a well-formed absolute http or https address.
 */
using Sage.PL.Documents.Services;
using System.Diagnostics;
using System.IO;
using System;
using Lorvomex.Common.Defs;
using Sage.PL.Documents;

namespace Sage.PL.SODImport.Services
{
    public class LinkSodService : ILinkSodService
    {
        private readonly IFactoryService _factoryService;

        private readonly string LinkDescription = "Link do dokumentu w SOD";

        public LinkSodService(IFactoryService factoryService)
        {
            _factoryService = factoryService;
        }

        public void ShowLinkToSodDocument(int documentId)
        {
            //Pobranie załączników do dokumentu
            Guid guid = _factoryService.GetGuidDocumentZk(documentId);
            // An empty Guid means no document is mapped to this id, so nothing is shown.
            if (guid == Guid.Empty) return;

            IDocument document;
            FDocuments.GetDocument(new Lorvomex.Common.Defs.CIdentifier(guid), out document);
            if (document == null) return;
            foreach (Attachment attachment in document.Attachments)
            {
                // Both sides are lowercased, so a description that differs only in letter case
                // still matches.
                if (attachment.Type == AttachmentType.Link && attachment.Description.ToLower() == LinkDescription.ToLower())
                {
                    if (attachment.Content.Length > 0)
                    {
                        // The whole attachment stream is read as text.
                        String content = new StreamReader(attachment.Content).ReadToEnd();
                        if (Uri.IsWellFormedUriString(content, UriKind.RelativeOrAbsolute)
                            && Uri.TryCreate(content, UriKind.Absolute, out Uri uri)
                            && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                        {
                            Process.Start(content);
                        }
                    }
                    // Returns at the first matching attachment even when its content is empty or
                    // rejected, so later matching attachments are never tried.
                    return;
                }
            }
        }

    }
}
