/*
 * Stores at most one note per document and table, replacing it on each update.
 */
using Sage.PL.Handel.Core.Interfaces.Services.Documents;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>The note of a document (HM.DocumentNotes).</summary>
    public class DocumentNoticesService : IDocumentNoticesService
    {
        public string GetNoteForDocument(int documentId, int tableId)
        {
            return InventorySql.Scalar("SELECT Text FROM HM.DocumentNotes WHERE DocumentId = @id AND TableId = @table", "@id", documentId, "@table", tableId) as string;
        }

        public void UpdateDocumentNote(int documentId, int tableId, string text)
        {
            // Delete-then-insert replaces the note. An empty or null text leaves no row, so
            // GetNoteForDocument then returns null.
            InventorySql.Execute("DELETE FROM HM.DocumentNotes WHERE DocumentId = @id AND TableId = @table; IF @text IS NOT NULL INSERT INTO HM.DocumentNotes (DocumentId, TableId, Text) VALUES (@id, @table, @text)",
                "@id", documentId, "@table", tableId, "@text", string.IsNullOrEmpty(text) ? null : text);
        }
    }
}
