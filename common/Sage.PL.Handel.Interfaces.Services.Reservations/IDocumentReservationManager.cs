using System.Collections.Generic;

namespace Sage.PL.Handel.Interfaces.Services.Reservations
{
    /// <summary>Makes, changes and releases the stock reservations of a document's lines.</summary>
    public interface IDocumentReservationManager
    {
        /// <summary>Checks the stock for the line; <paramref name="available"/> is the quantity free beside <paramref name="reservedQuantity"/>.</summary>
        object CheckInventoryState(IProductReservationContext context, decimal reservedQuantity, out decimal available);

        object CreateReservationFromDelivery(IProductReservationContext context, int warehouseDeliveryId, decimal quantity);

        object CreateQuantitativeReservation(IProductReservationContext context, decimal? evidenceQuantity);

        /// <summary>Reserves the line's evidence quantity, or <paramref name="evidenceQuantity"/> when given (0 releases).</summary>
        object UpdateReservation(IProductReservationContext context, decimal? evidenceQuantity);

        void RemoveReservations(IEnumerable<IProductReservationContext> contexts);

        void CleanupReservationCart(object document);

        void CleanupLostReservationsAsync();
    }
}
