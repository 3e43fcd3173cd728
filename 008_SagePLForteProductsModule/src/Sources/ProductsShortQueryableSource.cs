using Sage.PL.Common.Metadata.Infrastructure.Tools;
using Sage.PL.Handel.Core.Interfaces.DTO.Products;
using Sage.PL.Handel.Dal;
using System.Linq;

namespace Sage.PL.Forte.Products.Module.Sources
{
    public class ProductsShortQueryableSource : ServerModeQueryableSource<TradeDbContext, ProductsShort>
    {
        /// <summary>
        /// Inactive products are filtered out, matching the inventory state source.
        /// </summary>
        protected override IQueryable CreateQueryable()
        {
            return CreateDefaultQueryable().Where(p => p.IsActive);
        }
    }
}
