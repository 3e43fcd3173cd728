using System.Collections.Generic;
using Sage.PL.Handel.Interfaces.DTO;

namespace Sage.PL.Handel.Interfaces.Repositories
{
    /// <summary>Catalog trees offered in the lookups of the document screens.</summary>
    public interface ICatalogLookupRepository
    {
        /// <summary>The catalogs under the root catalog <paramref name="rootId"/>.</summary>
        IEnumerable<CatalogLookup> GetCatalogLookupById(int rootId);
    }
}
