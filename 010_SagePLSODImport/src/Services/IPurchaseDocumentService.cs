/*
 * Contract for building a PurchaseDocument from an SODVatNoteDetailDTO and for listing purchase
 * DocumentType entries.
 */
using System.Collections.Generic;
using Sage.PL.HandelBusinessLayer.Entities;

using Sage.PL.SODImport.DTO;
using Sage.PL.SODImport.Model;

namespace Sage.PL.SODImport.Services
{
    public interface IPurchaseDocumentService 
    {
        PurchaseDocument PreparePurchaseDocument(SODVatNoteDetailDTO document);
        IList<DocumentType> GetPurchaseDocumentTypes();
    }
}
