namespace Sage.PL.SODImport.Services
{
    /// <summary>
    /// Takes the numeric document id, not the Guid used in IDocumentIssueService.
    /// </summary>
    public interface ILinkSodService
    {
        // Wyświetla odnośnik do dokumentu w SOD-zie
        void ShowLinkToSodDocument(int documentId);
    }
}
