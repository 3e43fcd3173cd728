/*
 * Replaces the inventory state query of its base class with one read from the HM
 * ft_ProductsShortCFInventoryState source through the dynamic data repository, so product
 * additional field columns appear next to the stock amounts. It reads the same three filter
 * parameters and uses the inherited Queryable cache and CheckAndSetFilters. The query is rebuilt
 * only when nothing is cached or a filter value differs from the last recorded one.
 */
using Sage.PL.Common.SQL.DAL;
using Sage.PL.Handel.Core.Interfaces.Repositories.Inventories;
using Sage.PL.Handel.Interfaces.Consts;
using Sage.PL.Handel.Interfaces.DTO.Products;
using System.Linq;
using Sage.PL.App.Interfaces.DynamicDataAccess;
using Sage.PL.Users.Interfaces.Services;
using Sage.PL.Common.Metadata.API.Services;
using System.Data.Entity.Core.Objects;

namespace Sage.PL.Forte.Products.Module.Sources
{
    public class ProductsCFInventoryStateQueryableSource : ProductsInventoryStateQueryableSource
    {
        private readonly IDynamicDataRepository dynamicDataRepository;
        private readonly ILoginService loginService;
        private const string DataSourceName = "ft_ProductsShortCFInventoryState";
        private const string DataSourceSchema = "HM";

        public ProductsCFInventoryStateQueryableSource(IInventoryStateRepository inventoryStateRepository,
            IDynamicDataRepository dynamicDataRepository, ILoginService loginService) : base(inventoryStateRepository)
        {
            this.dynamicDataRepository = dynamicDataRepository;
            this.loginService = loginService;
        }

        protected override IQueryable CreateQueryable()
        {
            var showProductsWithEmptyState = GetFilterParameter(ShowProductsWithEmptyStateName, false);
            var inventoryId = GetFilterParameter(InventoryIdName, default(int));
            var ignoreServices = GetFilterParameter(IgnoreServicesName, false);

            if (Queryable == null || !CheckAndSetFilters(showProductsWithEmptyState, inventoryId, ignoreServices))
            {
                var dimensions = CardIndexQueryableSource<object>.GetDimensionsColumnDescriptions(Clasifications.ProductsAdditonalFieldsClasificationDefinitionGuid);

                // The source takes its parameters as ObjectParameters. An inventoryId of zero or
                // below becomes a typed null, so 0 gives null and 7 gives 7. The booleans are
                // passed as 1 or 0.
                ObjectParameter[] queryParams = 
                {
                    new ObjectParameter("userId", loginService.CurrentUser.Id),
                    new ObjectParameter("inventoryId", typeof(int?)) { Value = inventoryId > 0 ? inventoryId : default(int?)},
                    new ObjectParameter("showEmptyState", showProductsWithEmptyState ? 1 : 0),
                    new ObjectParameter("ignoreServices", ignoreServices ? 1 : 0)
                };
                // Initialize is called before GetDataQueryable, the same order the contractors
                // source uses, and the row type is ProductsShortEx widened by the dimension
                // columns.
                dynamicDataRepository.Initialize(DataSourceName, DataSourceSchema, 
                    queryParams, dimensions.ToArray(), typeof(ProductsShortEx));
                Queryable = dynamicDataRepository.GetDataQueryable();
            }

            return Queryable;
        }

    }
}
