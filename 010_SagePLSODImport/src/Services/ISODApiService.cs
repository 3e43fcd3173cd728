/*
 * Contract for the SOD API: list purchase invoices, fetch one document's details or attachment,
 * read states, types, accounting units and VAT rates, build a document link, and write back a
 * number or status.
 */
using System.Collections.Generic;
using Sage.PL.SODImport.DTO;

namespace Sage.PL.SODImport.Services
{
    public interface ISODApiService
    {
        /// <summary>
        /// states defaults to null, so callers may omit it.
        /// </summary>
        IEnumerable<SODVatNoteShortDTO> GetPurchaseInvoiceList(IEnumerable<string> states = null);

        SODVatNoteDetailDTO GetInvoiceDetails(int id);

        SODFileAttachmentDTO GetDocumentAttachment(int docId, int fileId);

        IEnumerable<SODDocumentStateDTO> GetDocumentStates();

        string GetDocumentLink(string domain, string tenantId, int docId);

        bool SetDocumentNumber(int docId, string docNumber);

        bool UpdateDocumentStatus(int docId);

        IEnumerable<SODDocumentTypeDTO> GetDocumentTypes();

        IEnumerable<SODOrganizationUnitDTO> GetAccountingUnits();

        IEnumerable<SODVatRateDTO> GetVatRates();
    }
}
