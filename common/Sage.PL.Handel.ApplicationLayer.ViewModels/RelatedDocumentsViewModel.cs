/*
 * Holds the documents linked to one document. Set DocumentId and TableId, then call
 * InitializeReletedDocumentSource to load the links from the repository. After that, the two
 * Exists checks search the cached list. Before loading, the list is empty and both checks return
 * false.
 */
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Handel.Interfaces.DTO;
using Sage.PL.Handel.Interfaces.Enums;
using Sage.PL.Handel.Interfaces.Repositories;

namespace Sage.PL.Handel.ApplicationLayer.ViewModels
{
    /// <summary>The documents related to the document shown.</summary>
    public class RelatedDocumentsViewModel : DirtyCheckViewModel
    {
        private readonly IRelatedDocumentsRepository relatedDocumentsRepository;
        private IList<RelatedDocument> relatedDocuments = new List<RelatedDocument>();

        public RelatedDocumentsViewModel(IRelatedDocumentsRepository relatedDocumentsRepository)
        {
            this.relatedDocumentsRepository = relatedDocumentsRepository;
        }

        public int DocumentId { get; set; }

        public Tables TableId { get; set; }

        public IList<RelatedDocument> RelatedDocuments => relatedDocuments;

        /// <summary>Reads the related documents of <see cref="DocumentId"/>.</summary>
        public void InitializeReletedDocumentSource()
        {
            // Turns a null result from the repository into an empty list, so the checks and
            // RelatedDocuments never see null.
            relatedDocuments = relatedDocumentsRepository.GetRelatedDocumentsForDocument(DocumentId, TableId) ?? new List<RelatedDocument>();
            // Replacing the list swaps the reference, so a view must be told to re-read
            // RelatedDocuments.
            OnPropertyChanged(nameof(RelatedDocuments));
        }

        public bool RelatedDocumentOfTypeExists(int tableId)
        {
            return relatedDocuments.Any(d => d.TableId == tableId);
        }

        /// <summary>
        /// Example: with one cached entry of table 5 and document 10, the call (5, 10) returns true
        /// and (5, 11) returns false.
        /// </summary>
        public bool RelatedDocumentOfTypeAndIdExists(int tableId, int documentId)
        {
            return relatedDocuments.Any(d => d.TableId == tableId && d.DocumentId == documentId);
        }
    }
}
