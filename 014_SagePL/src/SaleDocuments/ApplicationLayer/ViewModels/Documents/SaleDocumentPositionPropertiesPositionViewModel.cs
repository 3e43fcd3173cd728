/*
 * Holds one delivery or reservation row that can be settled against a sale document line. The
 * quantity taken from it is limited both by the row's own availability and by the shared
 * availability on its master view model. Quantity and IsSettled go through the same limits, while
 * InitQuantityAndValue loads stored figures without them. MasterViewModel must be set, for example
 * by InitializeNewPosition, before Quantity is changed to a different non-negative value, because
 * the limit reads it.
 */
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Handel.Core.Interfaces.DTO.Contractors;
using System;

namespace Sage.PL.SaleDocuments.ApplicationLayer.ViewModels.Documents
{
    public class SaleDocumentPositionPropertiesPositionViewModel : DirtyCheckViewModel
    {
        /// <summary>
        /// A new row starts with a quantity of one.
        /// </summary>
        private decimal quantity = 1m;
        private decimal value;
        private string delivery_Name = "";
        private int? delivery_CoutryOfOriginId;

        #region Properties

        public SaleDocumentPositionPropertiesMasterViewModel MasterViewModel { get; set; }

        public int Id { get; set; }

        public int? SalePositionId { get; set; }

        public DateTime? OperationDate { get; set; }

        public decimal Quantity
        {
            get { return this.quantity; }
            set
            {
                // Negative values are ignored silently: no PropertyChanged is raised and the old
                // quantity stays.
                if (value < 0m)
                {
                    return;
                }

                if (this.quantity != value)
                {
                    // The master's availability plus this row's current quantity is the most this
                    // row may hold. Example: OriginalQuantity 2, Delivery_AvailableQuantity 3,
                    // master available 1, current 2 gives min(5, 3) = 3, so 4 is refused without
                    // notification.
                    if (!this.Delivery_IsQuantitativeReservation && value > Math.Min(this.AvailableQuantity, this.MasterViewModel.AvailableQuantity + this.quantity))
                    {
                        return;
                    }

                    // Reservation rows are bounded only by the master's availability plus their
                    // own current quantity, not by AvailableQuantity.
                    if (this.Delivery_IsQuantitativeReservation && value > this.MasterViewModel.AvailableQuantity + this.quantity)
                    {
                        return;
                    }

                    this.quantity = value;
                    this.OnPropertyChanged("Quantity");
                }
            }
        }

        public decimal Value
        {
            get { return this.value; }
            set
            {
                if (value != this.value)
                {
                    this.value = value;
                    this.OnPropertyChanged("Value");
                }
            }
        }

        public bool IsSettled
        {
            // A row counts as settled whenever it carries any positive quantity.
            get { return this.quantity > 0m; }
            set
            {
                // Settling asks for the largest amount the non-reservation limit allows, which
                // passes the setter's check unless it is negative. Unsettling clears the quantity
                // to zero.
                if (value)
                {
                    this.Quantity = Math.Min(this.AvailableQuantity, this.MasterViewModel.AvailableQuantity + this.Quantity);
                    return;
                }

                this.Quantity = 0m;
            }
        }

        public decimal OriginalQuantity { get; set; }

        public decimal OriginalValue { get; set; }

        public decimal AvailableQuantity
        {
            // The total this row may hold: what it had on the document plus what remains in the
            // delivery.
            get { return this.OriginalQuantity + this.Delivery_AvailableQuantity; }
        }

        public int Delivery_Id { get; set; }

        public decimal Delivery_AvailableQuantity { get; set; }

        public decimal Delivery_AvailableValue { get; set; }

        public DateTime? Delivery_Date { get; set; }

        public object Delivery_DynamicFields { get; set; }

        public bool Delivery_IsQuantitativeReservation { get; internal set; }

        public decimal Delivery_Price { get; set; }

        public string Delivery_Name
        {
            get { return this.delivery_Name; }
            set
            {
                if (this.delivery_Name != value)
                {
                    this.delivery_Name = value;
                    this.OnPropertyChanged("Delivery_Name");
                }
            }
        }

        public int? Delivery_CoutryOfOriginId
        {
            get { return this.delivery_CoutryOfOriginId; }
            set
            {
                if (this.delivery_CoutryOfOriginId != value)
                {
                    this.delivery_CoutryOfOriginId = value;
                    this.OnPropertyChanged("Delivery_CoutryOfOriginId");
                }
            }
        }

        public Guid Delivery_Guid { get; set; }

        public bool Delivery_IsExhausted { get; set; }

        public bool Delivery_IsIssued { get; set; }

        public decimal Delivery_StockQuantity { get; set; }

        public decimal Delivery_StockValue { get; set; }

        public string InventoryDocumentNumber { get; set; }

        public int InventoryId { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Writes the fields directly, skipping the limits and change notifications of Quantity and
        /// Value.
        /// </summary>
        public void InitQuantityAndValue(decimal quantity, decimal value)
        {
            this.quantity = quantity;
            this.value = value;
        }

        /// <summary>
        /// Links the row to its master, copies the master's operation date and price, and picks the
        /// active country named "Polska" as the default country of origin.
        /// </summary>
        public void InitializeNewPosition(SaleDocumentPositionPropertiesMasterViewModel masterViewModel)
        {
            this.MasterViewModel = masterViewModel;
            this.Delivery_Date = masterViewModel.DocumentOperationDate;
            this.Delivery_Price = masterViewModel.Price;
            this.Delivery_CoutryOfOriginId = masterViewModel.ActiveCountriesSource.Find((Country x) => x.Name == "Polska").Id;
        }

        #endregion Methods
    }
}
