/*
 * Supplies products with their stock amounts for the server-mode grid, built from the inventory
 * state repository for one inventory and filtered to active items. The query is cached in
 * Queryable. It is rebuilt only when no query exists or when one of the three filter parameters
 * differs from the values last stored in Filters: empty states shown, inventory id or ignored
 * services. The constants, the cache and CheckAndSetFilters are protected, so a derived source can
 * swap the query while keeping the same caching.
 */
using Sage.PL.Common.Metadata.Infrastructure.Tools;
using Sage.PL.Handel.Core.Interfaces.DTO.Products;
using Sage.PL.Handel.Core.Interfaces.Repositories.Inventories;
using Sage.PL.Handel.Dal;
using Sage.PL.Handel.Interfaces.DTO;
using Sage.PL.Handel.Interfaces.DTO.Products;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Sage.PL.Forte.Products.Module.Sources
{
    public class ProductsInventoryStateQueryableSource : ServerModeQueryableSource<TradeDbContext, ProductsShort>
    {
        private readonly IInventoryStateRepository inventoryStateRepository;
        protected const string ShowProductsWithEmptyStateName = "ShowProductsWithEmptyState";
        protected const string InventoryIdName = "InventoryId";
        protected const string IgnoreServicesName = "IgnoreServices";
        protected IQueryable Queryable;
        protected Dictionary<string, object> Filters = new Dictionary<string, object>();

        public ProductsInventoryStateQueryableSource(IInventoryStateRepository inventoryStateRepository)
        {
            this.inventoryStateRepository = inventoryStateRepository;
        }

        /// <summary>
        /// The finally block stores the new values on every call, even when a key was missing, so
        /// the next call compares against them. Any missing key returns false, which makes the
        /// caller rebuild.
        /// </summary>
        protected bool CheckAndSetFilters(bool showProductsWithEmptyState, int inventoryId, bool ignoreServices)
        {
            try
            {
                if (!Filters.TryGetValue(ShowProductsWithEmptyStateName, out object oldShowProductsWithEmptyState))
                    return false;
                if (!Filters.TryGetValue(InventoryIdName, out object oldInventoryId))
                    return false;
                if (!Filters.TryGetValue(IgnoreServicesName, out object oldIgnoreServicesState))
                    return false;

                // object.Equals compares the boxed values by value, so an inventory id of 5
                // matches a stored 5 even though each sits in a separate box.
                return object.Equals(showProductsWithEmptyState, oldShowProductsWithEmptyState) && object.Equals(inventoryId, oldInventoryId) &&
                    object.Equals(ignoreServices, oldIgnoreServicesState);
            }
            finally
            {
                Filters[ShowProductsWithEmptyStateName] = showProductsWithEmptyState;
                Filters[InventoryIdName] = inventoryId;
                Filters[IgnoreServicesName] = ignoreServices;
            }
        }

        /// <summary>
        /// Adds the two stock amounts to the short product row, and the projection in
        /// CreateQueryable fills them from the repository result.
        /// </summary>
        public class ProductsShortEx : ProductsShort
        {
            public double AmountInStore { get; set; }
            public double AmountToSale { get; set; }
        }

        protected override IQueryable CreateQueryable()
        {
            var showProductsWithEmptyState = GetFilterParameter(ShowProductsWithEmptyStateName, false);
            var inventoryId = GetFilterParameter(InventoryIdName, default(int));
            var ignoreServices = GetFilterParameter(IgnoreServicesName, false);

            // Only active products are kept. Each is projected to ProductsShortEx, so the query
            // carries both amounts along with the short product fields.
            if (Queryable == null || !CheckAndSetFilters(showProductsWithEmptyState, inventoryId, ignoreServices))
                Queryable = inventoryStateRepository.GetProductInventoryStateInfo(inventoryId, WorkingContext, showProductsWithEmptyState, ignoreServices)
                    .Where(p => p.IsActive).Select(p => new ProductsShortEx()
                    {
                        Id = p.Id,
                        Shortcut = p.Shortcut,
                        Name = p.Name,
                        BarCode = p.BarCode,
                        ItemType = p.ItemType,
                        IsActive = p.IsActive,
                        AmountInStore = p.AmountInStore,
                        AmountToSale = p.AmountToSale
                    });

            return Queryable;
        }
    }
}
