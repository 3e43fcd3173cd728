/*
 * Gives foreign order headers as a query, and takes and releases order edit locks within a
 * WorkingContext.
 */
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Application;
using Sage.PL.Handel.Interfaces.DTO.DbLocks;
using Sage.PL.Handel.Interfaces.DTO.Documents;

namespace Sage.PL.Handel.Interfaces.Repositories.Orders
{
    /// <summary>Foreign orders: their numbers and edit locks.</summary>
    public interface IForeignOrderRepository
    {
        /// <summary>
        /// The result is an IQueryable, so filters a caller adds become part of the query.
        /// </summary>
        IQueryable<DocumentHeader> GetQueryable(WorkingContext workingContext);

        IAppLock GetOrderLock(WorkingContext workingContext, int documentId);

        void ReleaseOrderLocks(WorkingContext workingContext, List<IAppLock> locks);
    }
}
