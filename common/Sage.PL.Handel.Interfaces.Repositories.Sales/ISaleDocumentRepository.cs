using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Common.Application;
using Sage.PL.Handel.Interfaces.DTO.DbLocks;
using Sage.PL.Handel.Interfaces.DTO.Documents;

namespace Sage.PL.Handel.Interfaces.Repositories.Sales
{
    /// <summary>Sale documents in the company database.</summary>
    public interface ISaleDocumentRepository
    {
        /// <summary>Issue date of the latest sale document or internal release; null when there is none.</summary>
        DateTime? GetLatestDocumentIssueDate();

        /// <summary>Ids and numbers of the sale documents (an implementation may take them from Sage.PL.Handel.Dal.TradeDbContext.DocumentHeaders).</summary>
        IQueryable<DocumentHeader> GetQueryable(WorkingContext workingContext);

        /// <summary>The edit lock of the document; null when another instance holds it (Sage.PL.Handel.Dal.Repositories.DocumentLocks).</summary>
        IAppLock GetSaleDocumentLock(WorkingContext workingContext, int documentId);

        void ReleaseSaleDocumentLocks(WorkingContext workingContext, List<IAppLock> locks);
    }
}
