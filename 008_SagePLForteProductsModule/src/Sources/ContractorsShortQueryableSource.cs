/*
 * Narrows the default short contractor query of TradeDbContext to active contractors for the
 * server-mode grid.
 */
using Sage.PL.Common.Metadata.Infrastructure.Tools;
using Sage.PL.Handel.Core.Interfaces.DTO.Contractors;
using Sage.PL.Handel.Dal;
using System.Linq;

namespace Sage.PL.Forte.Products.Module.Sources
{
    public class ContractorsShortQueryableSource : ServerModeQueryableSource<TradeDbContext, ContractorsShort>
    {
        protected override IQueryable CreateQueryable()
        {
            return CreateDefaultQueryable().Where(p => p.Active);
        }
    }
}
