using System.Collections.Generic;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.Handel.Interfaces.DTO.Orders;

namespace Sage.PL.Handel.ApplicationLayer.DAL
{
    /// <summary>
    /// The catalogs of the foreign orders card index (HM.ForeignOrderCatalog); the orders are kept in them.
    /// </summary>
    public class ForeignOrderCatalogsRepository : ICardIndexCatalogRepository<ForeignOrderCardIndexDTO>, IRepositoryWithCatalogs<ForeignOrderCardIndexDTO>
    {
        public IDictionary<int, string> GetCatalogs() => CatalogsReader.Read("HM.ForeignOrderCatalog");
    }
}
