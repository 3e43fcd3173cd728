/*
 * Gives a purchase document's number by id, and takes and releases its edit locks. Locks taken
 * through GetPurchaseDocumentLock are released by passing them as a list with a WorkingContext.
 */
using System.Collections.Generic;
using Sage.PL.Common.Application;
using Sage.PL.Handel.Interfaces.DTO.DbLocks;

namespace Sage.PL.Handel.Interfaces.Repositories.Purchases
{
    /// <summary>Purchase documents: their numbers and edit locks.</summary>
    public interface IPurchaseDocumentRepository
    {
        string GetDocumentNumberById(int documentId);

        IAppLock GetPurchaseDocumentLock(WorkingContext workingContext, int documentId);

        void ReleasePurchaseDocumentLocks(WorkingContext workingContext, List<IAppLock> locks);
    }
}
