namespace Sage.PL.Handel.Core.Interfaces.Services.Documents
{
    /// <summary>The note (notice) of a document.</summary>
    public interface IDocumentNoticesService
    {
        string GetNoteForDocument(int documentId, int tableId);

        void UpdateDocumentNote(int documentId, int tableId, string text);
    }
}
