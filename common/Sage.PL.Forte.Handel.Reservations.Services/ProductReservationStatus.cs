using Sage.PL.App.Interfaces.Enums;
using Sage.PL.Handel.Interfaces.Services.Reservations;

namespace Sage.PL.Forte.Handel.Reservations.Services
{
    /// <summary>Result of a reservation request for a document line.</summary>
    public class ProductReservationStatus
    {
        public bool Error { get; set; }

        /// <summary>True when the reservation was changed.</summary>
        public bool Updated { get; set; }

        public int Code { get; set; }

        public string Message { get; set; }

        public StatusCategory Category { get; set; }

        /// <summary>Quantity asked for.</summary>
        public decimal Quantity { get; set; }

        /// <summary>Quantity reserved.</summary>
        public decimal Reserved { get; set; }

        public int? CartId { get; set; }

        /// <summary>The status of a request that could not be made at all.</summary>
        public static ProductReservationStatus InternalError(IProductReservationContext context)
        {
            return new ProductReservationStatus
            {
                Error = true,
                Category = StatusCategory.Error,
                Code = -1,
                Message = "Nie można wykonać rezerwacji towaru: brak obsługi rezerwacji."
            };
        }
    }
}
