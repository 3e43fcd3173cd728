using System;
using System.Data.SqlClient;
using System.IO;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Defs;
using Sage.PL.Documents;
using Sage.PL.Documents.Services;

namespace Sage.PL.CommonDocuments.Client
{
    /// <summary>
    /// Client calls of the document store: whether a document exists, and adding file attachments to it.
    /// </summary>
    public static class ClientFacade
    {
        public static IResult CheckDocumentExists(Guid documentGuid, out bool exists)
        {
            exists = (int)SqlAccess.Scalar("SELECT COUNT(*) FROM dbo.Documents WHERE Guid = @guid", new SqlParameter("@guid", documentGuid)) > 0;
            return CResult.Ok(nameof(CheckDocumentExists));
        }

        /// <summary>Adds a file attachment; a name ending in .xml makes it an XML attachment.</summary>
        public static IResult AddAttachmentToDocument(Guid documentGuid, Guid contentType, string fileName, Stream content)
        {
            var type = Path.GetExtension(fileName ?? "").Equals(".xml", StringComparison.OrdinalIgnoreCase) ? AttachmentType.XML : AttachmentType.File;
            return Add(documentGuid, type, contentType, fileName, content);
        }

        /// <summary>Adds the document's PDF (or other file received with it) as a PDF attachment.</summary>
        public static IResult AddPdfToDocument(Guid documentGuid, Guid contentType, string fileName, Stream content)
        {
            return Add(documentGuid, AttachmentType.PDF, contentType, fileName, content);
        }

        private static IResult Add(Guid documentGuid, AttachmentType type, Guid contentType, string fileName, Stream content)
        {
            var result = FDocuments.GetDocument(new CIdentifier(documentGuid), out var document);
            if (!result.Success)
                return result;
            document.AddAttachment(new Attachment(type, new AttachmentContentType(contentType), fileName, fileName, content));
            return FDocuments.SaveDocument(document);
        }
    }
}
