using System.Collections.Generic;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.Handel.Interfaces.DTO.Orders;

namespace Sage.PL.Handel.ApplicationLayer.DAL
{
    /// <summary>
    /// The catalogs of the own orders card index (HM.OwnOrderCatalog); the orders are kept in them.
    /// </summary>
    public class OwnOrderCatalogsRepository : ICardIndexCatalogRepository<OwnOrderCardIndexDTO>, IRepositoryWithCatalogs<OwnOrderCardIndexDTO>
    {
        public IDictionary<int, string> GetCatalogs() => CatalogsReader.Read("HM.OwnOrderCatalog");
    }
}
