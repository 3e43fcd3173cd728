/*
 * Holds original, requested and available quantities for a quantity reservation; setting these
 * plain auto-properties runs no extra code.
 */
using Sage.PL.Common.Wpf.ViewModel;

namespace Sage.PL.InventoryDocuments.ApplicationLayer.ViewModels.Documents
{
    public class QuantityReservationViewModel : DirtyCheckViewModel
    {
        public decimal OriginalQuantity { get; set; }

        public decimal Quantity { get; set; }

        public decimal AvailableQuantity { get; set; }

        /// <summary>
        /// Fixed Polish display name, identical for every instance.
        /// </summary>
        public string Name => "Rezerwacja ilościowa";
    }
}
