/*
 * Models one delivery line allocated to an inventory document position: its quantity and value,
 * its delivery attributes, and a link to the master view model whose document type and available
 * quantity drive the rules. The Quantity setter ignores negative values. For WZ documents it also
 * caps the quantity against this line's own availability and the master's remaining availability.
 * For PWM documents it recomputes Value from the delivery price. InitializeNewPosition (or setting
 * MasterViewModel) must happen before Quantity or IsSettled is assigned, because both dereference
 * MasterViewModel.
 */
using System;
using System.Dynamic;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.InventoryDocuments.ApplicationLayer.ViewModels.Documents
{
    public class InventoryDocumentPositionPropertiesPositionViewModel : DirtyCheckViewModel
    {
        /// <summary>
        /// Starts at one, so a freshly created line counts as settled (IsSettled is true) before
        /// any input.
        /// </summary>
        private decimal quantity = decimal.One;
        private decimal value;
        private string delivery_Name = "";
        private int? delivery_CoutryOfOriginId;

        public InventoryDocumentPositionPropertiesMasterViewModel MasterViewModel { get; set; }
        public int Id { get; set; }
        public int? InventoryPositionId { get; set; }
        public DateTime OperationDate { get; set; }

        public decimal Quantity
        {
            get
            {
                return quantity;
            }

            set
            {
                // A negative input is dropped, and the previous quantity stays with no change
                // notification.
                if (value < decimal.Zero)
                {
                    return;
                }

                if (quantity != value)
                {
                    // Worked example: AvailableQuantity 5, master available 2, current quantity 3
                    // gives a limit of min(5, 2+3) = 5, so 6 is rejected. With a quantitative
                    // reservation only the master bound 2+3 = 5 applies.
                    if (MasterViewModel.DocumentType == DocumentTypeEnum.WZ)
                    {
                        if (!Delivery_IsQuantitativeReservation && value > Math.Min(AvailableQuantity, MasterViewModel.AvailableQuantity + quantity))
                        {
                            return;
                        }

                        if (Delivery_IsQuantitativeReservation && value > MasterViewModel.AvailableQuantity + quantity)
                        {
                            return;
                        }
                    }

                    quantity = value;
                    base.OnPropertyChanged("Quantity");

                    // Example: quantity 3 at price 1.255 gives 3.765, which rounds away from zero
                    // to 3.77; assigning through Value raises its notification.
                    if (MasterViewModel.DocumentType == DocumentTypeEnum.PWM)
                    {
                        Value = Math.Round(quantity * Delivery_Price, 2, MidpointRounding.AwayFromZero);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the backing fields directly, so no validation, no PropertyChanged and no PWM
        /// value recalculation happen; suited to loading stored figures.
        /// </summary>
        public void InitQuantityAndValue(decimal quantity, decimal value)
        {
            this.quantity = quantity;
            this.value = value;
        }

        /// <summary>
        /// Setting true routes through the Quantity setter, so the WZ caps still apply; setting
        /// false clears the quantity to zero.
        /// </summary>
        public bool IsSettled
        {
            get
            {
                return quantity > decimal.Zero;
            }

            set
            {
                if (value)
                {
                    Quantity = Math.Min(AvailableQuantity, MasterViewModel.AvailableQuantity + Quantity);
                }
                else
                {
                    Quantity = decimal.Zero;
                }
            }
        }

        /// <summary>
        /// When Delivery_Date is null the lifted comparison yields false, so the delivery counts as
        /// invalid.
        /// </summary>
        public bool IsDeliveryValid
        {
            get
            {
                return Delivery_Date <= MasterViewModel.DocumentOperationDate;
            }
        }

        public decimal Value
        {
            get
            {
                return value;
            }

            set
            {
                if (value != this.value)
                {
                    this.value = value;
                    base.OnPropertyChanged("Value");
                }
            }
        }

        public decimal OriginalQuantity { get; set; }
        public decimal OriginalValue { get; set; }
        /// <summary>
        /// What this line already holds plus what remains in the delivery, e.g. original 2 plus
        /// delivery available 3 gives 5.
        /// </summary>
        public decimal AvailableQuantity { get { return OriginalQuantity + Delivery_AvailableQuantity; } }
        public decimal AvailableValue { get { return OriginalValue + Delivery_AvailableValue; } }

        public int Delivery_Id { get; set; }
        public Guid Delivery_Guid { get; set; }

        public string Delivery_Name
        {
            get
            {
                return delivery_Name;
            }

            set
            {
                if (delivery_Name != value)
                {
                    delivery_Name = value;
                    base.OnPropertyChanged("Delivery_Name");
                }
            }
        }

        public int? Delivery_CoutryOfOriginId
        {
            get
            {
                return this.delivery_CoutryOfOriginId;
            }

            set
            {
                if (this.delivery_CoutryOfOriginId != value)
                {
                    this.delivery_CoutryOfOriginId = value;
                    base.OnPropertyChanged("Delivery_CoutryOfOriginId");
                }
            }
        }

        public DateTime? Delivery_Date { get; set; }
        public bool Delivery_IsExhausted { get; set; }
        public bool Delivery_IsIssued { get; set; }
        public decimal Delivery_Price { get; set; }
        public decimal Delivery_StockQuantity { get; set; }
        public decimal Delivery_StockValue { get; set; }
        public decimal Delivery_AvailableQuantity { get; set; }
        public decimal Delivery_AvailableValue { get; set; }

        public object Delivery_DynamicFields { get; set; }
        public bool Delivery_IsQuantitativeReservation { get; internal set; }

        /// <summary>
        /// Binds the line to its master and defaults the delivery date and price from the document,
        /// with a fresh Guid identifying the new delivery.
        /// </summary>
        public void InitializeNewPosition(InventoryDocumentPositionPropertiesMasterViewModel masterViewModel)
        {
            MasterViewModel = masterViewModel;
            Delivery_Date = masterViewModel.DocumentOperationDate;
            Delivery_Price = masterViewModel.EvidencePrice;
            Delivery_Guid = Guid.NewGuid();
            Delivery_CoutryOfOriginId = null;
        }

        #region Support for Memory Leak

        private bool disposedValue;

        /// <summary>
        /// The base disposal always runs; the flag makes releasing the master reference happen
        /// once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                MasterViewModel = null;

                disposedValue = true;
            }
        }
        #endregion
    }
}
