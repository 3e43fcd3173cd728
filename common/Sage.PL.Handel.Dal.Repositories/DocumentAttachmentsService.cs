/*
 * Reads and rewrites the files attached to a document, which is keyed by document id and table id.
 * The update treats the given list as the full wanted set for each document in it. Files not
 * listed are deleted, and entries without a stored id are inserted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Handel.Core.Interfaces.Services.Documents;
using Sage.PL.Handel.Interfaces.DTO;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>Files attached to documents (HM.DocumentFiles, by document and table).</summary>
    public class DocumentAttachmentsService : IDocumentAttachmentsService
    {
        public IEnumerable<DocumentAttachment> GetAttachmentsForDocument(int documentId, int tableId)
        {
            return InventorySql.Read("SELECT Id, DocumentId, TableId, FileName, Description, Content, AddTime, UserId, UserInfo FROM HM.DocumentFiles WHERE DocumentId = @id AND TableId = @table",
                r => new DocumentAttachment { Id = r.Get<int>("Id"), DocumentId = r.Get<int>("DocumentId"), TableId = r.Get<int>("TableId"), FileName = r.Get<string>("FileName"), Description = r.Get<string>("Description"), File = r["Content"] as byte[], AddTime = r.Get<DateTime>("AddTime"), UserId = r.Get<int>("UserId"), UserInfo = r.Get<string>("UserInfo") },
                "@id", documentId, "@table", tableId);
        }

        /// <summary>The document's files become the given ones: new ones are added, the others replace what is stored.</summary>
        public void UpdateDocumentAttachments(List<DocumentAttachment> attachments)
        {
            // One list may carry files of several documents. Each (DocumentId, TableId) pair is
            // handled on its own, and documents absent from the list are not touched.
            foreach (var document in attachments.GroupBy(a => new { a.DocumentId, a.TableId }))
            {
                // Ids above zero mark files already stored that are to be kept. For example, ids 5
                // and 8 give "5,8", and every other file of that document is deleted. With no kept
                // ids, all its files are deleted.
                var kept = string.Join(",", document.Where(a => a.Id > 0).Select(a => a.Id));
                InventorySql.Execute("DELETE FROM HM.DocumentFiles WHERE DocumentId = @id AND TableId = @table" + (kept.Length > 0 ? " AND Id NOT IN (" + kept + ")" : ""), "@id", document.Key.DocumentId, "@table", document.Key.TableId);
                // Entries with id zero or below are new and get inserted. Kept files are left as
                // stored, so changes made to them in the list are not written.
                foreach (var attachment in document.Where(a => a.Id <= 0))
                {
                    // A null file is stored as DBNull. An AddTime left at its default takes the
                    // current local time.
                    InventorySql.Execute("INSERT INTO HM.DocumentFiles (DocumentId, TableId, FileName, Description, Content, AddTime, UserId, UserInfo) VALUES (@id, @table, @name, @description, @content, @time, @user, @info)",
                        "@id", attachment.DocumentId, "@table", attachment.TableId, "@name", attachment.FileName, "@description", attachment.Description,
                        "@content", (object)attachment.File ?? DBNull.Value, "@time", attachment.AddTime == default(DateTime) ? DateTime.Now : attachment.AddTime, "@user", attachment.UserId, "@info", attachment.UserInfo);
                }
            }
        }
    }
}
