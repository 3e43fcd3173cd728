namespace Lorvomex.PL.Common.eArchive.API.Interfaces
{
    /// <summary>
    /// Import of invoices into the e-archive.
    /// </summary>
    public interface IInvoiceImportService
    {
    }
}
