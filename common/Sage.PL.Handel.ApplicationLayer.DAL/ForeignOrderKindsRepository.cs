using System.Collections.Generic;
using Lorvomex.Common.DAL;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Handel.BusinessLayer.Entities.Documents;

namespace Sage.PL.Handel.ApplicationLayer.DAL
{
    /// <summary>
    /// The kinds of the foreign orders (dbo.ForeignOrderKinds).
    /// </summary>
    public class ForeignOrderKindsRepository : ICardIndexKindRepository<ForeignOrderKind>
    {
        public IList<ForeignOrderKind> GetAll()
        {
            // Sorted by Shortcut. A NULL Shortcut or Name becomes null, while a NULL Id makes
            // GetInt32 throw.
            return SqlAccess.Query("SELECT Id, Shortcut, Name FROM dbo.ForeignOrderKinds ORDER BY Shortcut",
                reader => new ForeignOrderKind { Id = reader.GetInt32(0), Shortcut = reader[1] as string, Name = reader[2] as string });
        }
    }
}
