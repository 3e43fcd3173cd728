namespace Sage.PL.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// Internal invoices made for a trade document.
    /// </summary>
    public interface IHmfInternalInvoiceService
    {
        void CreateAndOpenForDocument(int documentId, short documentBase, bool isRelease);

        bool CanCreate(bool isCanceled, bool isIssued, bool hasInternalInvoice, bool hasRelatedTradeDocuments);
    }
}
