/*
 * Gives sale, purchase, order and offer documents their header reads and edit locks through one
 * class that serves four repository interfaces. Each lock method forwards to DocumentLocks with
 * its own document base type. This keeps, for example, sale 5 and order 5 as separate lock keys.
 * Reads use direct SQL on HM.DK, except GetQueryable, which goes through the database context of
 * the working context.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Lorvomex.Common.DAL;
using Sage.PL.Common.Application;
using Sage.PL.Handel.Dal;
using Sage.PL.Handel.Interfaces.DTO.DbLocks;
using Sage.PL.Handel.Interfaces.DTO.Documents;
using Sage.PL.Handel.Interfaces.Repositories.Offers;
using Sage.PL.Handel.Interfaces.Repositories.Orders;
using Sage.PL.Handel.Interfaces.Repositories.Purchases;
using Sage.PL.Handel.Interfaces.Repositories.Sales;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>Numbers, dates and edit locks of sale and purchase documents, foreign orders and offers (HM.DK, dbo.AppLocks).</summary>
    public class DocumentHeadersRepository : ISaleDocumentRepository, IForeignOrderRepository, IOfferDocumentsRepository, IPurchaseDocumentRepository
    {
        /// <summary>The latest issue date of a sale document or an internal release (RW).</summary>
        public DateTime? GetLatestDocumentIssueDate()
        {
            // MAX gives a database null when no such document exists, and as DateTime? turns any
            // non-date result into null.
            return SqlAccess.Scalar("SELECT MAX(data) FROM HM.DK WHERE typ IN (@sale, @release)",
                new SqlParameter("@sale", (int)DocumentBaseTypeEnum.Sales), new SqlParameter("@release", (int)DocumentBaseTypeEnum.ibtIO)) as DateTime?;
        }

        /// <summary>
        /// The working context is not used by any lock method; the base type alone separates the
        /// lock keys.
        /// </summary>
        public IAppLock GetSaleDocumentLock(WorkingContext workingContext, int documentId) => DocumentLocks.Get((int)DocumentBaseTypeEnum.Sales, documentId);

        public void ReleaseSaleDocumentLocks(WorkingContext workingContext, List<IAppLock> locks) => DocumentLocks.Release(locks);

        public IQueryable<DocumentHeader> GetQueryable(WorkingContext workingContext)
        {
            // Queries on the result are composed on the context's DocumentHeaders set instead of
            // on a loaded list.
            return workingContext.GetDbContext<TradeDbContext>().DocumentHeaders;
        }

        public IAppLock GetOrderLock(WorkingContext workingContext, int documentId) => DocumentLocks.Get((int)DocumentBaseTypeEnum.Order, documentId);

        public void ReleaseOrderLocks(WorkingContext workingContext, List<IAppLock> locks) => DocumentLocks.Release(locks);

        public DocumentHeader GetById(int documentId)
        {
            // Only Id and DocumentNumber are filled. FirstOrDefault gives null when no header has
            // that id.
            return SqlAccess.Query("SELECT id, kod FROM HM.DK WHERE id = @id",
                r => new DocumentHeader { Id = r.Get<int>("id"), DocumentNumber = r.Get<string>("kod") },
                new SqlParameter("@id", documentId)).FirstOrDefault();
        }

        public IAppLock GetOfferDocumentLock(WorkingContext workingContext, int documentId) => DocumentLocks.Get((int)DocumentBaseTypeEnum.Offer, documentId);

        public void ReleaseOfferDocumentLocks(WorkingContext workingContext, List<IAppLock> locks) => DocumentLocks.Release(locks);

        /// <summary>
        /// A missing document gives null instead of throwing.
        /// </summary>
        public string GetDocumentNumberById(int documentId) => GetById(documentId)?.DocumentNumber;

        public IAppLock GetPurchaseDocumentLock(WorkingContext workingContext, int documentId) => DocumentLocks.Get((int)DocumentBaseTypeEnum.Purchase, documentId);

        public void ReleasePurchaseDocumentLocks(WorkingContext workingContext, List<IAppLock> locks) => DocumentLocks.Release(locks);
    }
}
