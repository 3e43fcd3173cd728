/*
 * Lists products with their summed warehouse stock from one raw SQL query run on the working
 * context's TradeDbContext, filtered by warehouse, by service types and by an empty-stock switch.
 */
using System.Data.SqlClient;
using System.Linq;
using Sage.PL.Common.Application;
using Sage.PL.Handel.Core.Interfaces.Repositories.Inventories;
using Sage.PL.Handel.Interfaces.DTO.Products;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// Stock of the products (dbo.Products) per warehouse (dbo.InventoryStates), summed over all
    /// warehouses when none is given.
    /// </summary>
    public class InventoryStateRepository : IInventoryStateRepository
    {
        private const string Query =
            "SELECT p.Id, p.Shortcut, p.Name, CAST(NULL AS NVARCHAR(50)) AS BarCode, CAST(p.Type AS NVARCHAR(10)) AS ItemType, p.IsActive, " +
            "CAST(ISNULL(SUM(s.AmountInStore), 0) AS FLOAT) AS AmountInStore, CAST(ISNULL(SUM(s.AmountToSale), 0) AS FLOAT) AS AmountToSale " +
            "FROM dbo.Products p LEFT JOIN dbo.InventoryStates s ON s.ProductId = p.Id AND (@inventoryId = 0 OR s.InventoryId = @inventoryId) " +
            "WHERE (@ignoreServices = 0 OR p.Type NOT IN (1, 6)) " +
            "GROUP BY p.Id, p.Shortcut, p.Name, p.Type, p.IsActive " +
            "HAVING @showEmptyState = 1 OR ISNULL(SUM(s.AmountInStore), 0) <> 0";

        public IQueryable<ProductInventoryStateInfo> GetProductInventoryStateInfo(int inventoryId, WorkingContext workingContext,
            bool showProductsWithEmptyState, bool ignoreServices)
        {
            // ToList runs the query at once; the returned IQueryable works over that list in
            // memory.
            return workingContext.GetDbContext<TradeDbContext>().Database.SqlQuery<ProductInventoryStateInfo>(Query,
                new SqlParameter("@inventoryId", inventoryId),
                new SqlParameter("@showEmptyState", showProductsWithEmptyState),
                new SqlParameter("@ignoreServices", ignoreServices)).ToList().AsQueryable();
        }
    }
}
