using System.Collections.Generic;

namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>
    /// The kinds (rodzaje) of a card index, for its kinds side bar.
    /// </summary>
    public interface ICardIndexKindRepository<TKind>
    {
        IList<TKind> GetAll();
    }
}
