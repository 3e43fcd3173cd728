using System.Collections.Generic;
using Sage.PL.Handel.Interfaces.DTO.InventoryDocuments;

namespace Sage.PL.Handel.Interfaces.Services.Orders
{
    /// <summary>Stock data a foreign-order line is settled with.</summary>
    public interface IForeignOrdersService
    {
        /// <summary>Stock and available quantity of a product in one warehouse.</summary>
        void GetInventoryState(int productId, int inventoryId, out decimal stockQuantity, out decimal availableQuantity);

        /// <summary>Stock and available quantity of a product in all warehouses.</summary>
        void GetTotalInventoryState(int productId, out decimal stockQuantity, out decimal availableQuantity);

        IList<WarehouseDeliveryDTO> LoadProductDeliveriesFromInventory(int productId, int inventoryId);
    }
}
