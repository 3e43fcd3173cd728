/*
 * Declares the sale-document operations carried out by the native application. CreateNew gives a
 * generator for building a new document, while the other members act on an existing document by
 * its id and return the native side's int result.
 */
using System.Collections.Generic;
using Sage.PL.Handel.Interfaces.DataPersistence;

namespace Sage.PL.Handel.Interfaces.HmfInterop
{
    /// <summary>
    /// Creates, issues, corrects and deletes sale documents through the native application.
    /// </summary>
    public interface IHmfSaleDocFactory
    {
        IHmfSaleDocGenerator CreateNew();
        void ShowForm(int saleDoc);
        int CanEditDocument(int docId);
        /// <summary>
        /// ConfirmWithDlg takes the same arguments as Confirm; only the name tells them apart.
        /// </summary>
        int Confirm(int docId, string dontLockIds, int nOptimization);
        int ConfirmWithDlg(int docId, string dontLockIds, int nOptimization);
        int PublishDocument(int docId, List<int> storeDocumentIds);
        int CreatePublishDocumentCorrection(int saleCorrectionId, List<int> storeDocumentIds);
        int Delete(int docId);
        int CreateCorrect(int docId);
    }
}
