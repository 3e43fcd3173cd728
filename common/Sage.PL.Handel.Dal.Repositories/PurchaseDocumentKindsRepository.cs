/*
 * Lists every purchase document kind from dbo.PurchaseDocumentKinds, in no fixed order.
 */
using System.Collections.Generic;
using Lorvomex.Common.DAL;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Handel.BusinessLayer.Entities.Documents;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>Reads the kinds of purchase documents from dbo.PurchaseDocumentKinds.</summary>
    public class PurchaseDocumentKindsRepository : ICardIndexKindRepository<PurchaseDocumentKind>
    {
        public IList<PurchaseDocumentKind> GetAll()
        {
            // Code and CardName use ToString, so a NULL column gives an empty string rather than
            // null.
            return SqlAccess.Query("SELECT Id, Code, CardName FROM dbo.PurchaseDocumentKinds",
                reader => new PurchaseDocumentKind { Id = reader.GetInt32(0), Code = reader[1].ToString(), CardName = reader[2].ToString() });
        }
    }
}
