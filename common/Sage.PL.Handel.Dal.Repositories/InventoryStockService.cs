/*
 * Computes product stock from warehouse deliveries and warehouse-wide reservations with scalar SUM
 * queries, and lists a product's open deliveries as DTOs through InventoryDocumentsRepository.
 * Deliveries flagged as quantitative reservations are left out of every sum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.Handel.Core.Interfaces.Services.Inventories;
using Sage.PL.Handel.Interfaces.DTO.InventoryDocuments;
using Sage.PL.Handel.Interfaces.Services.Orders;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// Stock of products in warehouses, from the deliveries (HM.WarehouseDeliveries) and the
    /// warehouse-wide quantitative reservations (HM.ProductReservations without a delivery).
    /// </summary>
    public class InventoryStockService : IInventorySettlementsService, IForeignOrdersService
    {
        public void GetInventoryState(int productId, int inventoryId, out decimal warehousePositionsQuantity, out decimal inventoryQuantityReservationQuantity)
        {
            // A null from Scalar counts as 0 in each of these sums.
            warehousePositionsQuantity = Convert.ToDecimal(InventorySql.Scalar("SELECT SUM(AvailableQuantity) FROM HM.WarehouseDeliveries WHERE ProductId = @product AND InventoryId = @inventory AND IsQuantitativeReservation = 0", "@product", productId, "@inventory", inventoryId) ?? 0m);
            var reserved = Convert.ToDecimal(InventorySql.Scalar("SELECT SUM(Quantity) FROM HM.ProductReservations WHERE ProductId = @product AND InventoryId = @inventory AND DeliveryId IS NULL", "@product", productId, "@inventory", inventoryId) ?? 0m);
            // Reservations without a delivery are taken off the available quantity, never below
            // zero: 10 available and 4 reserved give 6, while 10 and 12 give 0.
            inventoryQuantityReservationQuantity = Math.Max(0, warehousePositionsQuantity - reserved);
        }

        void IForeignOrdersService.GetInventoryState(int productId, int inventoryId, out decimal stockQuantity, out decimal availableQuantity)
        {
            // The caller's stockQuantity receives the deliveries' available sum, and
            // availableQuantity receives the amount left after reservations.
            GetInventoryState(productId, inventoryId, out stockQuantity, out availableQuantity);
        }

        public void GetTotalInventoryState(int productId, out decimal stockQuantity, out decimal availableQuantity)
        {
            // Summed over all warehouses, with stock and available quantity read by two separate
            // queries.
            stockQuantity = Convert.ToDecimal(InventorySql.Scalar("SELECT SUM(StockQuantity) FROM HM.WarehouseDeliveries WHERE ProductId = @product AND IsQuantitativeReservation = 0", "@product", productId) ?? 0m);
            availableQuantity = Convert.ToDecimal(InventorySql.Scalar("SELECT SUM(AvailableQuantity) FROM HM.WarehouseDeliveries WHERE ProductId = @product AND IsQuantitativeReservation = 0", "@product", productId) ?? 0m);
        }

        public IList<WarehouseDeliveryDTO> LoadProductDeliveriesFromInventory(int productId, int inventoryId)
        {
            // Maps each delivery entity to a WarehouseDeliveryDTO and materializes the list.
            return new InventoryDocumentsRepository().GetProductDeliveriesFromInventory(productId, inventoryId).Select(d => new WarehouseDeliveryDTO(d)).ToList();
        }
    }
}
