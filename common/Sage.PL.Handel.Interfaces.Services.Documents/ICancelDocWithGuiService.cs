namespace Sage.PL.Handel.Interfaces.Services.Documents
{
    /// <summary>
    /// Cancelling of trade documents.
    /// </summary>
    public interface ICancelDocWithGuiService
    {
        bool CanCancel(bool isEdited, bool isIssued, bool isCancelled, bool isExported, short docType, bool isImported);
    }
}
