/*
 * Models one delivery-linked row whose quantity is bounded by this delivery's availability and by
 * the master view model's shared free pool. Quantity and IsSettled go through the same bounded
 * setter. InitQuantityAndValue loads stored values with no checks. MasterViewModel must be set,
 * for example by InitializeNewPosition, before Quantity changes, because the setter reads it.
 */
using Sage.PL.Common.Wpf.ViewModel;
using System;

namespace Sage.PL.Forte.Handel.Sale.ViewModels.SaleDocuments.Details.ForeignOrders {
    public class ForeignOrderDocumentPositionPropertiesPositionViewModel : DirtyCheckViewModel {
        private decimal value;
        public ForeignOrderDocumentPositionPropertiesMasterViewModel MasterViewModel { get; set; }

        public Int32 Id { get; set; }
        public Int32? OrderPositionId { get; set; }

        public DateTime? OperationDate { get; set; }

        public decimal Quantity {
            get => quantity;
            set {
                // Negative input is ignored, and no rejected value raises PropertyChanged.
                if (value < decimal.Zero) {
                    return;
                }

                if (quantity != value) {
                    // The cap is the master's free pool plus what this row already holds, and also
                    // this delivery's AvailableQuantity. For example, OriginalQuantity 2,
                    // Delivery_AvailableQuantity 3, master pool 1 and current quantity 2 give
                    // min(5, 3) = 3, so 4 is ignored.
                    if (!Delivery_IsQuantitativeReservation && value > Math.Min(AvailableQuantity, MasterViewModel.AvailableQuantity + quantity)) {
                        return;
                    }

                    // Quantitative reservations are capped only by the master pool.
                    if (Delivery_IsQuantitativeReservation && value > MasterViewModel.AvailableQuantity + quantity) {
                        return;
                    }

                    quantity = value;

                    OnPropertyChanged(nameof(Quantity));
                }
            }
        }

        public decimal Value {
            get => value;
            set {
                if (value != this.value) {
                    this.value = value;

                    OnPropertyChanged(nameof(Value));
                }
            }
        }

        public void InitQuantityAndValue(decimal quantity, decimal value) {
            // Writes the fields directly, skipping limits and notifications, so loading works
            // before MasterViewModel is set.
            this.quantity = quantity;
            this.value = value;
        }

        public bool IsSettled {
            get => quantity > decimal.Zero;
            set {
                if (value) {
                    // Passes through the Quantity setter, so its limits still apply.
                    Quantity = Math.Min(AvailableQuantity, MasterViewModel.AvailableQuantity + Quantity);
                } else {
                    Quantity = decimal.Zero;
                }
            }
        }

        public decimal OriginalQuantity { get; set; }
        public decimal OriginalValue { get; set; }

        /// <summary>
        /// Counts quantity the position held at load as available to this row.
        /// </summary>
        public decimal AvailableQuantity { get => OriginalQuantity + Delivery_AvailableQuantity; }

        public Int32 Delivery_Id { get; set; }

        public decimal Delivery_AvailableQuantity { get; set; }
        public decimal Delivery_AvailableValue { get; set; }
        public DateTime? Delivery_Date { get; set; }
        public Object Delivery_DynamicFields { get; set; }
        public bool Delivery_IsQuantitativeReservation { get; internal set; }
        public decimal Delivery_Price { get; set; }
        public String Delivery_Name {
            get => delivery_Name;
            set {
                if (delivery_Name != value) {
                    delivery_Name = value;

                    OnPropertyChanged(nameof(Delivery_Name));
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
        /// <summary>
        /// A new row starts at one, so it reads as settled.
        /// </summary>
        private decimal quantity = decimal.One;
        private string delivery_Name = "";

        public void InitializeNewPosition(ForeignOrderDocumentPositionPropertiesMasterViewModel masterViewModel) {
            MasterViewModel = masterViewModel;

            Delivery_Date = masterViewModel.DocumentOperationDate;
            Delivery_Price = masterViewModel.Price;
        }
    }
}
