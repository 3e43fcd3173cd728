using System.Collections.Generic;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.Forte.Handel.Products.Interfaces.DTO;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// The catalogs of the products card index (HM.ProductCatalog).
    /// </summary>
    public class ProductCatalogsRepository : ICardIndexCatalogRepository<ProductCardIndexDTO>
    {
        public IDictionary<int, string> GetCatalogs() => CatalogsReader.Read("HM.ProductCatalog");
    }
}
