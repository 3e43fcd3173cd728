using System.Linq;
using Sage.PL.Common.Application;
using Sage.PL.Handel.Interfaces.DTO.Products;

namespace Sage.PL.Handel.Core.Interfaces.Repositories.Inventories
{
    /// <summary>
    /// Stock of the products per inventory (warehouse).
    /// </summary>
    public interface IInventoryStateRepository
    {
        /// <param name="inventoryId">The inventory; 0 for all inventories of the user.</param>
        /// <param name="workingContext">Unit of work to read in.</param>
        /// <param name="showProductsWithEmptyState">Whether products with no stock are listed.</param>
        /// <param name="ignoreServices">Whether services are left out.</param>
        IQueryable<ProductInventoryStateInfo> GetProductInventoryStateInfo(int inventoryId, WorkingContext workingContext,
            bool showProductsWithEmptyState, bool ignoreServices);
    }
}
