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
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>Numbers and edit locks of foreign orders, offers and purchase documents (HM.DK, dbo.AppLocks).</summary>
    public class DocumentHeadersRepository : IForeignOrderRepository, IOfferDocumentsRepository, IPurchaseDocumentRepository
    {
        public IQueryable<DocumentHeader> GetQueryable(WorkingContext workingContext)
        {
            return workingContext.GetDbContext<TradeDbContext>().DocumentHeaders;
        }

        public IAppLock GetOrderLock(WorkingContext workingContext, int documentId) => DocumentLocks.Get((int)DocumentBaseTypeEnum.Order, documentId);

        public void ReleaseOrderLocks(WorkingContext workingContext, List<IAppLock> locks) => DocumentLocks.Release(locks);

        public DocumentHeader GetById(int documentId)
        {
            return SqlAccess.Query("SELECT id, kod FROM HM.DK WHERE id = @id",
                r => new DocumentHeader { Id = r.Get<int>("id"), DocumentNumber = r.Get<string>("kod") },
                new SqlParameter("@id", documentId)).FirstOrDefault();
        }

        public IAppLock GetOfferDocumentLock(WorkingContext workingContext, int documentId) => DocumentLocks.Get((int)DocumentBaseTypeEnum.Offer, documentId);

        public void ReleaseOfferDocumentLocks(WorkingContext workingContext, List<IAppLock> locks) => DocumentLocks.Release(locks);

        public string GetDocumentNumberById(int documentId) => GetById(documentId)?.DocumentNumber;

        public IAppLock GetPurchaseDocumentLock(WorkingContext workingContext, int documentId) => DocumentLocks.Get((int)DocumentBaseTypeEnum.Purchase, documentId);

        public void ReleasePurchaseDocumentLocks(WorkingContext workingContext, List<IAppLock> locks) => DocumentLocks.Release(locks);
    }
}
