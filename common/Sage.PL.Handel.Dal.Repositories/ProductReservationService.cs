/*
 * Maintains the rows of HM.ProductReservations that belong to one document, each method issuing a
 * single statement through InventorySql. Reservations are either temporary (IsTemporary = 1) or
 * permanent. Temporary rows are found by the document's GUID and permanent ones by table and
 * document id. UpdateContractorForProductReservationsForDocument links the two by writing TableId
 * and DocumentId onto the rows with that GUID.
 */
using System;
using Sage.PL.Handel.Interfaces.Services.Reservations;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>Product reservations made by documents (HM.ProductReservations).</summary>
    public class ProductReservationService : IProductReservationService
    {
        public void DeleteTemporaryProductReservationsForDocument(Guid documentGuid)
        {
            InventorySql.Execute("DELETE FROM HM.ProductReservations WHERE DocumentGuid = @guid AND IsTemporary = 1", "@guid", documentGuid);
        }

        public void DeleteTemporaryProductReservationsForDocumentAsync(Guid documentGuid)
        {
            // Fire and forget: the task is not awaited, so the caller returns before the delete
            // and does not observe any exception it throws.
            System.Threading.Tasks.Task.Run(() => DeleteTemporaryProductReservationsForDocument(documentGuid));
        }

        public void UpdateContractorAndIssueDateForPermanentReservationsForDocument(int tableId, int documentId, int? contractorId, DateTime? issueDate)
        {
            // ISNULL keeps each row's existing ReservationDate when issueDate is null; only
            // permanent rows are touched.
            InventorySql.Execute("UPDATE HM.ProductReservations SET ContractorId = @contractor, ReservationDate = ISNULL(@date, ReservationDate) WHERE TableId = @table AND DocumentId = @id AND IsTemporary = 0",
                "@contractor", contractorId, "@date", issueDate, "@table", tableId, "@id", documentId);
        }

        public void UpdateContractorForProductReservationsForDocument(int tableId, int documentId, Guid documentGuid, int? contractorId)
        {
            // Covers both temporary and permanent rows with the GUID, and after this call they are
            // also found by table and document id.
            InventorySql.Execute("UPDATE HM.ProductReservations SET ContractorId = @contractor, TableId = @table, DocumentId = @id WHERE DocumentGuid = @guid",
                "@contractor", contractorId, "@table", tableId, "@id", documentId, "@guid", documentGuid);
        }

        /// <summary>The document's temporary (cart) reservations become permanent.</summary>
        public void MergeProductReservationsForDocument(int tableId, int documentId)
        {
            // Rows are chosen only by table and document id, so they must already carry both, e.g.
            // through UpdateContractorForProductReservationsForDocument.
            InventorySql.Execute("UPDATE HM.ProductReservations SET IsTemporary = 0 WHERE TableId = @table AND DocumentId = @id", "@table", tableId, "@id", documentId);
        }
    }
}
