/*
 * Reserves stock for document lines as rows in HM.ProductReservations, keyed by each line's
 * PositionGuid. A reservation is either tied to one delivery or warehouse-wide, with no delivery.
 * Free stock is the available quantity minus reservations made by other lines. Requests are cut to
 * that free amount, and Status reports any cut as a warning. Every row is inserted as temporary,
 * and two cleanup methods delete temporary rows by document or by age.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sage.PL.App.Interfaces.Enums;
using Sage.PL.Forte.Handel.Reservations.Services;
using Sage.PL.Handel.Interfaces.Services.Reservations;

namespace Sage.PL.Handel.Dal.Repositories
{
    /// <summary>
    /// Reserves stock for document lines in HM.ProductReservations: a line's reservations stay
    /// temporary (in the cart) until the document is saved; the free stock of a warehouse is its
    /// deliveries' available quantity less the other lines' reservations.
    /// </summary>
    public class DocumentReservationManager : IDocumentReservationManager
    {
        /// <summary>
        /// Every status returned reports this one cart.
        /// </summary>
        private const int CartId = 1;

        public object CheckInventoryState(IProductReservationContext context, decimal reservedQuantity, out decimal available)
        {
            // Only reads the free stock; it writes nothing and reports the passed reserved amount
            // back.
            available = Free(context);
            return new ProductReservationStatus { Category = StatusCategory.Info, Quantity = context.EvidenceQuantity, Reserved = reservedQuantity };
        }

        public object CreateReservationFromDelivery(IProductReservationContext context, int warehouseDeliveryId, decimal quantity)
        {
            // The delivery's own free quantity excludes this line's reservations on it. A missing
            // delivery gives 0.
            var free = Convert.ToDecimal(InventorySql.Scalar("SELECT d.AvailableQuantity - ISNULL((SELECT SUM(Quantity) FROM HM.ProductReservations WHERE DeliveryId = d.Id AND PositionGuid <> @position), 0) FROM HM.WarehouseDeliveries d WHERE d.Id = @delivery",
                "@delivery", warehouseDeliveryId, "@position", context.PositionGuid) ?? 0m);
            // For example, 10 asked with 6 free on the delivery reserves 6, and Status marks it as
            // cut.
            var reserved = Math.Min(quantity, free);
            Insert(context, warehouseDeliveryId, reserved);
            return Status(context, quantity, reserved);
        }

        public object CreateQuantitativeReservation(IProductReservationContext context, decimal? evidenceQuantity)
        {
            return UpdateReservation(context, evidenceQuantity);
        }

        /// <summary>The line's warehouse-wide reservation becomes the asked quantity, as far as the free stock allows.</summary>
        public object UpdateReservation(IProductReservationContext context, decimal? evidenceQuantity)
        {
            // A null evidenceQuantity falls back to the line's evidence quantity.
            var asked = evidenceQuantity ?? context.EvidenceQuantity;
            // Only the line's warehouse-wide rows are replaced; rows tied to deliveries stay.
            InventorySql.Execute("DELETE FROM HM.ProductReservations WHERE PositionGuid = @position AND DeliveryId IS NULL", "@position", context.PositionGuid);
            // Free already leaves out all of this line's rows. For example, asking 5 with 8 free
            // reserves 5, while asking 10 with 6 free reserves 6.
            var reserved = Math.Min(asked, Free(context));
            // With no free stock, no row is written and the status shows the shortfall.
            if (reserved > 0)
            {
                Insert(context, null, reserved);
            }
            return Status(context, asked, reserved);
        }

        public void RemoveReservations(IEnumerable<IProductReservationContext> contexts)
        {
            foreach (var context in contexts)
            {
                InventorySql.Execute("DELETE FROM HM.ProductReservations WHERE PositionGuid = @position", "@position", context.PositionGuid);
            }
        }

        /// <summary>Drops the temporary reservations of the document (its Guid).</summary>
        public void CleanupReservationCart(object document)
        {
            // Reflection reads a property named Guid. A null document, or one without a Guid
            // property, deletes nothing.
            var guid = document?.GetType().GetProperty("Guid")?.GetValue(document, null);
            if (guid is Guid)
            {
                InventorySql.Execute("DELETE FROM HM.ProductReservations WHERE DocumentGuid = @guid AND IsTemporary = 1", "@guid", guid);
            }
        }

        /// <summary>Drops temporary reservations left by documents that were not saved (older than a day).</summary>
        public void CleanupLostReservationsAsync()
        {
            // Runs without being awaited, so the caller returns at once and a failure is not
            // reported back. The day limit is taken when the task runs.
            System.Threading.Tasks.Task.Run(() => InventorySql.Execute("DELETE FROM HM.ProductReservations WHERE IsTemporary = 1 AND ReservationDate < @limit", "@limit", DateTime.Now.AddDays(-1)));
        }

        private static decimal Free(IProductReservationContext context)
        {
            // This is the sum of available quantities of the product's non-quantitative deliveries
            // in the inventory, minus all reservations of other lines there. Each part counts as 0
            // when it has no rows.
            return Convert.ToDecimal(InventorySql.Scalar(
                "SELECT ISNULL((SELECT SUM(AvailableQuantity) FROM HM.WarehouseDeliveries WHERE ProductId = @product AND InventoryId = @inventory AND IsQuantitativeReservation = 0), 0) - ISNULL((SELECT SUM(Quantity) FROM HM.ProductReservations WHERE ProductId = @product AND InventoryId = @inventory AND PositionGuid <> @position), 0)",
                "@product", context.ProductId, "@inventory", context.InventoryId, "@position", context.PositionGuid) ?? 0m);
        }

        private static void Insert(IProductReservationContext context, int? deliveryId, decimal quantity)
        {
            // ReservationDate is the document's issue date when set, so the day-old cleanup
            // measures age from that date.
            InventorySql.Execute("INSERT INTO HM.ProductReservations (TableId, DocumentId, DocumentGuid, PositionId, PositionGuid, ProductId, InventoryId, DeliveryId, ContractorId, Quantity, ReservationDate, IsTemporary) VALUES (33, @document, @documentGuid, @positionId, @position, @product, @inventory, @delivery, @contractor, @quantity, @date, 1)",
                "@document", context.DocumentId, "@documentGuid", context.DocumentGuid, "@positionId", context.PositionId, "@position", context.PositionGuid, "@product", context.ProductId,
                "@inventory", context.InventoryId, "@delivery", deliveryId, "@contractor", context.ContractorId, "@quantity", quantity, "@date", context.DocumentIssueDate ?? DateTime.Now);
        }

        /// <summary>Code -3 marks a reservation cut to the free stock.</summary>
        private static ProductReservationStatus Status(IProductReservationContext context, decimal asked, decimal reserved)
        {
            // A cut gives code -3 and a warning whose message shows the reserved and asked amounts
            // in the reservation units.
            var cut = reserved < asked;
            return new ProductReservationStatus
            {
                Updated = true,
                CartId = CartId,
                Quantity = asked,
                Reserved = reserved,
                Code = cut ? -3 : 0,
                Category = cut ? StatusCategory.Warning : StatusCategory.Info,
                Message = cut ? string.Format("Zarezerwowano {0:#,0.####} {1} z {2:#,0.####} {1}.", context.ReservationQuantity(reserved), context.ReservationUnits, context.ReservationQuantity(asked)) : null
            };
        }
    }
}
