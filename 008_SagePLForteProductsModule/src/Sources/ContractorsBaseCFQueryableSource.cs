/*
 * Lists active contractors together with their additional field columns through a query typed at
 * run time by the dynamic data repository. The repository is first initialized with the view name
 * picked by the card index features switch, the HM schema and the dimension columns of the
 * contractors additional fields classification. Only after that is its queryable requested.
 */
using Sage.PL.App.Interfaces.DynamicDataAccess;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.Handel.Core.Interfaces.DTO.Contractors;
using Sage.PL.Handel.Interfaces.Consts;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace Sage.PL.Forte.Products.Module.Sources
{
    public class ContractorsBaseCFQueryableSource : ContractorsBaseQueryableSource
    {
        private readonly IDynamicDataRepository dynamicDataRepository;

        private const string DataSourceName = "ContractorsBaseCFView";
        private const string DataSourceNameWithoutGUK = "ContractorsBaseCFViewWithoutGUK";
        private const string DataSourceSchema = "HM";
        
        public ContractorsBaseCFQueryableSource(ICardIndexFeaturesSwitch cardIndexFeaturesSwitch, IDynamicDataRepository dynamicDataRepository) : base(cardIndexFeaturesSwitch)
        {
            this.dynamicDataRepository = dynamicDataRepository;
        }

        /// <summary>
        /// Picks the view variant without GUK when the switch's UseAlternativeView is set, the same
        /// choice the base class makes between entity sets.
        /// </summary>
        private string GetDataSourceName()
        {
            return cardIndexFeaturesSwitch.UseAlternativeView ? DataSourceNameWithoutGUK : DataSourceName;
        }

        protected override IQueryable CreateQueryable()
        {
            var dimensions = CardIndexQueryableSource<object>.GetDimensionsColumnDescriptions(Clasifications.ContractorsAdditonalFieldsClasificationDefinitionGuid);
            dynamicDataRepository.Initialize(GetDataSourceName(), DataSourceSchema,
                null, dimensions.ToArray(), typeof(ContractorsBase));
            // Only active contractors are listed, as in the base class; the filter keeps the
            // generated row type, so the additional field columns stay.
            var queryable = dynamicDataRepository.GetDataQueryable();
            // The element type exists only at run time, so both the lambda p => p.Active and the
            // generic Queryable.Where call are built as expressions. Expression.Property throws if
            // the generated type has no Active property.
            var row = Expression.Parameter(queryable.ElementType, "p");
            return queryable.Provider.CreateQuery(Expression.Call(typeof(Queryable), nameof(Queryable.Where), new[] { queryable.ElementType },
                queryable.Expression, Expression.Lambda(Expression.Property(row, nameof(ContractorsBase.Active)), row)));
        }
    }
}
