/*
 * Supplies the server-mode grid with active contractors from TradeDbContext, reading one of two
 * entity sets chosen by the card index features switch.
 */
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Metadata.Infrastructure.Tools;
using Sage.PL.Handel.Core.Interfaces.DTO.Contractors;
using Sage.PL.Handel.Dal;
using System.Data.Entity;
using System.Linq;

namespace Sage.PL.Forte.Products.Module.Sources
{
    public class ContractorsBaseQueryableSource : ServerModeQueryableSource<TradeDbContext, ContractorsBaseWithoutGUK>
    {
        protected readonly ICardIndexFeaturesSwitch cardIndexFeaturesSwitch;

        public ContractorsBaseQueryableSource(ICardIndexFeaturesSwitch cardIndexFeaturesSwitch)
        {
            this.cardIndexFeaturesSwitch = cardIndexFeaturesSwitch;
        }

        /// <summary>
        /// Both sets are read without change tracking. The ContractorsBase branch fits the declared
        /// element type only because the conditional requires it to convert to
        /// ContractorsBaseWithoutGUK.
        /// </summary>
        protected IQueryable<ContractorsBaseWithoutGUK> GetDataSource()
        {
            return cardIndexFeaturesSwitch.UseAlternativeView ? GetDbContext().Set<ContractorsBaseWithoutGUK>().AsNoTracking().AsQueryable() :
                GetDbContext().Set<ContractorsBase>().AsNoTracking().AsQueryable();
        }

        protected override IQueryable CreateQueryable()
        {
            return GetDataSource().Where(p => p.Active);
        }
    }
}
