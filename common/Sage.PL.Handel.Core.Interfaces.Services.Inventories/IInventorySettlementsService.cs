namespace Sage.PL.Handel.Core.Interfaces.Services.Inventories
{
    /// <summary>Stock of a product in a warehouse as the settlements see it.</summary>
    public interface IInventorySettlementsService
    {
        /// <summary>
        /// Quantity on the warehouse's deliveries and quantity the warehouse-wide quantitative
        /// reservation may still take.
        /// </summary>
        void GetInventoryState(int productId, int inventoryId, out decimal warehousePositionsQuantity, out decimal inventoryQuantityReservationQuantity);
    }
}
