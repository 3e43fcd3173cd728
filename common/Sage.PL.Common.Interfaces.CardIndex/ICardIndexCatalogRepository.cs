using System.Collections.Generic;

namespace Sage.PL.Common.Interfaces.CardIndex
{
    /// <summary>
    /// The catalogs of a card index, for its catalogs side bar.
    /// </summary>
    public interface ICardIndexCatalogRepository<TDto>
    {
        /// <summary>Id and name of every catalog of the card index.</summary>
        IDictionary<int, string> GetCatalogs();
    }
}
