using System.Collections.Generic;
using Lorvomex.Common.DAL;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Handel.BusinessLayer.Entities.Documents;

namespace Sage.PL.Handel.ApplicationLayer.DAL
{
    /// <summary>
    /// The kinds of the own orders (dbo.OwnOrderKinds).
    /// </summary>
    public class OwnOrderKindsRepository : ICardIndexKindRepository<OwnDocumentOrderKind>
    {
        public IList<OwnDocumentOrderKind> GetAll()
        {
            // Sorted by Shortcut. A NULL Shortcut or Name becomes null, while a NULL Id makes
            // GetInt32 throw.
            return SqlAccess.Query("SELECT Id, Shortcut, Name FROM dbo.OwnOrderKinds ORDER BY Shortcut",
                reader => new OwnDocumentOrderKind { Id = reader.GetInt32(0), Shortcut = reader[1] as string, Name = reader[2] as string });
        }
    }
}
