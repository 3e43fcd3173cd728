/*
 * Declares changes to a document's product reservations: deleting temporary ones by document Guid,
 * and updating contractor and issue date or merging them, addressed by table id and document id.
 */
using System;

namespace Sage.PL.Handel.Interfaces.Services.Reservations
{
    /// <summary>Product reservations made by documents.</summary>
    public interface IProductReservationService
    {
        void DeleteTemporaryProductReservationsForDocument(Guid documentGuid);

        /// <summary>
        /// Void despite its Async name, like its counterpart in IInventoryDocumentsService.
        /// </summary>
        void DeleteTemporaryProductReservationsForDocumentAsync(Guid documentGuid);

        void UpdateContractorAndIssueDateForPermanentReservationsForDocument(int tableId, int documentId, int? contractorId, DateTime? issueDate);

        void UpdateContractorForProductReservationsForDocument(int tableId, int documentId, Guid documentGuid, int? contractorId);

        void MergeProductReservationsForDocument(int tableId, int documentId);
    }
}
