using System;
using System.Linq;

namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>
    /// Source of the rows of a card index of TDto rows.
    /// </summary>
    public interface ICardIndexQueryableSource<TDto>
    {
        /// <summary>The rows, with the filter applied by the grid.</summary>
        IQueryable Query { get; }

        /// <summary>Filter of the grid, in the grid's criteria syntax.</summary>
        string FilterString { get; set; }

        /// <summary>Raised when Query starts reading other data.</summary>
        event EventHandler QueryChanged;
    }
}
