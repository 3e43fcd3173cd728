/*
 * Reads one level of the document catalog tree from HM.DocumentCatalogs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Handel.Interfaces.DTO;
using Sage.PL.Handel.Interfaces.Repositories;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>The catalog trees of documents (HM.DocumentCatalogs).</summary>
    public class CatalogLookupRepository : ICatalogLookupRepository
    {
        public IEnumerable<CatalogLookup> GetCatalogLookupById(int rootId)
        {
            // Returns the root row plus its direct children only, with no deeper levels, sorted by
            // name. ParentId is nullable for rows without a parent.
            return InventorySql.Read("SELECT Id, ParentId, Name FROM HM.DocumentCatalogs WHERE Id = @root OR ParentId = @root ORDER BY Name",
                r => new CatalogLookup { Id = r.Get<int>("Id"), ParentId = r.Get<int?>("ParentId"), Name = r.Get<string>("Name") }, "@root", rootId);
        }
    }
}
