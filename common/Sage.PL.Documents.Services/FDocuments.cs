/*
 * Reads and writes the attachments of stored documents. GetDocument first checks that a row with
 * the guid exists, then loads that document's attachments, ordered by Id, into a new Document.
 * SaveDocument later deletes the attachments that Document recorded as removed and inserts those
 * whose Id is still 0, writing each new store Id back onto its attachment. SaveDocument casts its
 * argument to Document, so the document must come from GetDocument or otherwise be a Document.
 * Only attachment rows are written; the document's own row is never changed here.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using Lorvomex.Common.DAL;
using Lorvomex.Common.Defs;
using Sage.PL.Common.SQL.DAL;

namespace Sage.PL.Documents.Services
{
    /// <summary>
    /// Facade of the document store in the company database: documents (dbo.Documents, by guid) and their
    /// attachments (dbo.DocumentAttachments).
    /// </summary>
    public static class FDocuments
    {
        /// <summary>Loads the document with its attachments; document is null when the store has none with the guid.</summary>
        public static IResult GetDocument(IIdentifier id, out IDocument document)
        {
            document = null;
            // When the guid has no row, the call fails with document still null, so callers such
            // as ClientFacade.Add return before they use it.
            if ((int)SqlAccess.Scalar("SELECT COUNT(*) FROM dbo.Documents WHERE Guid = @guid", new SqlParameter("@guid", id.GuidId)) == 0)
                return CResult.Fail(nameof(GetDocument), $"Brak dokumentu {id}");

            var loaded = new Document(id.GuidId);
            // Columns are read by position: 0 Id, 1 the AttachmentType number, 2 the content type
            // guid, 3 Name, 4 Description, 5 Content. Using "as string" turns a database NULL into
            // null. Each loaded attachment keeps its store Id, so SaveDocument does not insert it
            // again.
            var attachments = SqlAccess.Query("SELECT Id, Type, ContentType, Name, Description, Content FROM dbo.DocumentAttachments WHERE DocumentGuid = @guid ORDER BY Id",
                reader => new Attachment((AttachmentType)reader.GetInt32(1), new AttachmentContentType(reader.GetGuid(2)),
                    reader[3] as string, reader[4] as string, new MemoryStream((byte[])reader[5])) { Id = reader.GetInt32(0) },
                new SqlParameter("@guid", id.GuidId));
            foreach (var attachment in attachments)
                loaded.AddAttachment(attachment);
            document = loaded;
            return CResult.Ok(nameof(GetDocument));
        }

        /// <summary>Writes the attachments added to the document since it was loaded and deletes the removed ones.</summary>
        public static IResult SaveDocument(IDocument document)
        {
            // Removed exists only on Document, so passing any other IDocument implementation
            // throws InvalidCastException here.
            var doc = (Document)document;
            using (var connection = new SqlConnection(ConnectionStringSupplier.SAConnectionString))
            {
                connection.Open();
                // Deletes run before inserts, each as its own command on the one open connection.
                // An attachment that was added and then removed before any save still has Id 0, so
                // its delete matches no row.
                foreach (var removed in doc.Removed)
                {
                    var delete = new SqlCommand("DELETE FROM dbo.DocumentAttachments WHERE Id = @id", connection);
                    delete.Parameters.AddWithValue("@id", removed.Id);
                    delete.ExecuteNonQuery();
                }
                // Clearing the list means a second SaveDocument of the same Document does not run
                // these deletes again.
                doc.Removed.Clear();
                foreach (var attachment in doc.Attachments)
                {
                    // Id 0 marks an attachment that is not stored yet; because the new Id is
                    // written back, a repeated save skips it.
                    if (attachment.Id == 0)
                        attachment.Id = Insert(connection, doc.Guid, attachment);
                }
            }
            return CResult.Ok(nameof(SaveDocument));
        }

        internal static int Insert(SqlConnection connection, Guid documentGuid, Attachment attachment)
        {
            var content = new MemoryStream();
            // Rewinding first copies the whole content even after the stream has already been
            // read; a stream that cannot seek throws here.
            attachment.Content.Position = 0;
            attachment.Content.CopyTo(content);
            var insert = new SqlCommand("INSERT INTO dbo.DocumentAttachments (DocumentGuid, Type, ContentType, Name, Description, Content) OUTPUT INSERTED.Id VALUES (@doc, @type, @contentType, @name, @description, @content)", connection);
            insert.Parameters.AddWithValue("@doc", documentGuid);
            insert.Parameters.AddWithValue("@type", (int)attachment.Type);
            insert.Parameters.AddWithValue("@contentType", attachment.ContentType.Guid);
            // AddWithValue cannot carry a C# null, so a null Name or Description is stored as SQL
            // NULL through DBNull.Value.
            insert.Parameters.AddWithValue("@name", (object)attachment.Name ?? DBNull.Value);
            insert.Parameters.AddWithValue("@description", (object)attachment.Description ?? DBNull.Value);
            // Size -1 makes the parameter varbinary(max), so content of any length is sent whole.
            insert.Parameters.Add("@content", SqlDbType.VarBinary, -1).Value = content.ToArray();
            // OUTPUT INSERTED.Id returns the new row's Id as the single scalar, and SaveDocument
            // stores it on the attachment.
            return (int)insert.ExecuteScalar();
        }
    }
}
