/*
 * Reads an offer document's header by id, and takes and releases its edit locks within a
 * WorkingContext. Locks from GetOfferDocumentLock are handed back as a list to
 * ReleaseOfferDocumentLocks.
 */
using System.Collections.Generic;
using Sage.PL.Common.Application;
using Sage.PL.Handel.Interfaces.DTO.DbLocks;
using Sage.PL.Handel.Interfaces.DTO.Documents;

namespace Sage.PL.Handel.Interfaces.Repositories.Offers
{
    /// <summary>Offer documents: their numbers and edit locks.</summary>
    public interface IOfferDocumentsRepository
    {
        DocumentHeader GetById(int documentId);

        IAppLock GetOfferDocumentLock(WorkingContext workingContext, int documentId);

        void ReleaseOfferDocumentLocks(WorkingContext workingContext, List<IAppLock> locks);
    }
}
