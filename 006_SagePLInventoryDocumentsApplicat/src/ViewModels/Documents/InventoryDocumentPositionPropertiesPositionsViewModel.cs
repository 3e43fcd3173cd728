/*
 * Manages the delivery lines of a position properties view, a list of quantity reservations, and
 * the additional fields, keyed by DimensionSymbol, that those lines carry. Initialize stores the
 * master and loads the field definitions from AdditionalFieldsRepository. Unity injects that
 * repository as a property, so it has to be in place before Initialize runs. Replacing or
 * reordering the lines moves dirty tracking onto the new collection. The delete command is enabled
 * only for editable PWM documents. Dispose disposes the child view models and clears every
 * reference and event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Unity;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Handel.Interfaces.Consts;
using Sage.PL.Handel.Core.Interfaces.Repositories.Contractors;
using Sage.PL.Handel.Interfaces.DTO.AdditionalFields;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.InventoryDocuments.ApplicationLayer.ViewModels.Documents
{
    public class InventoryDocumentPositionPropertiesPositionsViewModel : DirtyCheckViewModel
    {
        /// <summary>
        /// Raised with the field definitions that appear after a reload of the additional fields
        /// and were absent before it.
        /// </summary>
        public event Action<ICollection<AdditionalField>> PositionsAdditionalFieldsAdded;
        private event Action<ICollection<AdditionalField>> PositionsAdditionalFieldsRemoved;

        private readonly Handel.Core.Interfaces.Repositories.Contractors.ICountryRepository countryRepository;

        private InventoryDocumentPositionPropertiesMasterViewModel masterViewModel;

        private IDictionary<string, AdditionalField> positionsAdditionalFieldsDictionary;

        private ObservableCollection<InventoryDocumentPositionPropertiesPositionViewModel> positions = new ObservableCollection<InventoryDocumentPositionPropertiesPositionViewModel>();
        
        private ObservableCollection<QuantityReservationViewModel> quantityReservations = new ObservableCollection<QuantityReservationViewModel>();
        
        /// <summary>
        /// When this classification is null, UpdatePositionsAdditionalFields returns at once and
        /// the field dictionary stays unset.
        /// </summary>
        public readonly Guid? PositionsAdditionalFieldsClasificationGuid = Clasifications.WarehouseDeliveryAdditonalFieldsClasificationGuid;

        private ICommand deleteDeliveryItemCommand;
        private bool disposedValue;

        /// <summary>
        /// The command is built here so DeleteDeliveryItemCommand is non-null before any binding
        /// reads it.
        /// </summary>
        public InventoryDocumentPositionPropertiesPositionsViewModel()
        {
            InitializeCommands();
        }

        /// <summary>
        /// The master is stored first; the field load that follows depends on the injected
        /// AdditionalFieldsRepository.
        /// </summary>
        public void Initialize(InventoryDocumentPositionPropertiesMasterViewModel masterViewModel)
        {
            this.masterViewModel = masterViewModel;
            UpdatePositionsAdditionalFields();
        }

        [Dependency]
        public IAdditionalFieldsRepository AdditionalFieldsRepository { get; set; }

        public ObservableCollection<InventoryDocumentPositionPropertiesPositionViewModel> Positions
        {
            get { return positions; }
        }

        /// <summary>
        /// Passing the current instance does nothing. Otherwise the old collection stops being
        /// tracked for dirtiness, and its items are disposed unless dispose is false. Pass false
        /// when the same items move into positions_.
        /// </summary>
        public void ReplacePositions(ObservableCollection<InventoryDocumentPositionPropertiesPositionViewModel> positions_, bool dispose = true)
        {
            if (this.positions != positions_)
            {
                UntrackIsObservableCollectionDirty(this.positions);
                if (this.positions != null && dispose)
                {
                    foreach (var p in this.positions)
                    {
                        p.Dispose();
                    }
                }

                this.positions = positions_;
                TrackIsObservableCollectionDirty(this.positions);
                base.OnPropertyChanged("Positions");
            }
        }

        /// <summary>
        /// Rebuilds the collection in the given order without disposing anything, because the items
        /// are the same objects in a new sequence.
        /// </summary>
        public void ReorderPositions(IEnumerable<InventoryDocumentPositionPropertiesPositionViewModel> reorderedPositions)
        {
            UntrackIsObservableCollectionDirty(this.positions);
            this.positions = new ObservableCollection<InventoryDocumentPositionPropertiesPositionViewModel>(reorderedPositions);
            TrackIsObservableCollectionDirty(this.positions);
            base.OnPropertyChanged("Positions");
        }

        public ObservableCollection<QuantityReservationViewModel> QuantityReservations
        {
            get { return quantityReservations; }
            // Swaps the reference without raising PropertyChanged.
            set
            {
                if (quantityReservations != value) quantityReservations = value;
            }
        }

        public IDictionary<string, AdditionalField> PositionsAdditionalFieldsDictionary
        {
            get { return positionsAdditionalFieldsDictionary; }
        }

        /// <summary>
        /// Reloads field definitions and raises the added and removed events for the difference
        /// from the previous set. On the first call every field counts as added.
        /// </summary>
        public void UpdatePositionsAdditionalFields()
        {
            if (!PositionsAdditionalFieldsClasificationGuid.HasValue)
            {
                return;
            }

            var oldDictionary = this.positionsAdditionalFieldsDictionary;
            var positionsPropeties = this.AdditionalFieldsRepository.GetFields(this.PositionsAdditionalFieldsClasificationGuid.Value, true);
            // ToDictionary throws if two fields share a DimensionSymbol or one has a null symbol.
            var newDictionary = this.positionsAdditionalFieldsDictionary = positionsPropeties.ToDictionary(af => af.DimensionSymbol);

            if (oldDictionary == null)
            {
                oldDictionary = new Dictionary<string, AdditionalField>(); // Jeżeli poprzedni dokument nie miał wartości w polu dodatkowym
            }

            if (newDictionary == null)
            {
                newDictionary = new Dictionary<string, AdditionalField>(); // Jeżeli nowy dokument nie ma wartości w polu dodatkowym
            }

            // Example: old keys {A, B} and new keys {B, C} give added [C] here and removed [A]
            // below.
            var addedAdditionalFields = newDictionary.Where(kvp => !oldDictionary.ContainsKey(kvp.Key)).Select(kvp => kvp.Value).ToList();
            if (addedAdditionalFields != null && addedAdditionalFields.Count > 0)
            {
                if (this.PositionsAdditionalFieldsAdded != null)
                {
                    this.PositionsAdditionalFieldsAdded(addedAdditionalFields);
                }
            }

            var removedAdditionalFields = oldDictionary.Where(kvp => !newDictionary.ContainsKey(kvp.Key)).Select(kvp => kvp.Value).ToList();
            if (removedAdditionalFields != null && removedAdditionalFields.Count > 0)
            {
                if (this.PositionsAdditionalFieldsRemoved != null)
                {
                    this.PositionsAdditionalFieldsRemoved(removedAdditionalFields);
                }
            }
        }

        /// <summary>
        /// The target is a brand-new ExpandoObject, so every known field key is added with a null
        /// value. This expects the field dictionary to have been loaded already.
        /// </summary>
        protected void AssignEmptyValuesToDynamicPositions(InventoryDocumentPositionPropertiesPositionViewModel positionViewModel)
        {
            positionViewModel.Delivery_DynamicFields = new ExpandoObject();
            var dynamicFields = positionViewModel.Delivery_DynamicFields as IDictionary<string, object>;
            foreach (var kvp in positionsAdditionalFieldsDictionary)
            {
                if (!dynamicFields.ContainsKey(kvp.Key))
                {
                    dynamicFields.Add(kvp.Key, null);
                }
            }
        }

        /// <summary>
        /// Only keys from the field dictionary are copied. Input keys it lacks are dropped, and
        /// known keys absent from the input (or a null input) get null.
        /// </summary>
        public void AssignAdditionalValuesToPosition(IDictionary<string, object> positionAdditionalFieldsValues, InventoryDocumentPositionPropertiesPositionViewModel position)
        {
            position.Delivery_DynamicFields = new ExpandoObject();
            var dynamicFields = position.Delivery_DynamicFields as IDictionary<string, object>;
            foreach (var kvp in PositionsAdditionalFieldsDictionary)
            {
                var key = kvp.Key;
                object value = null;
                if (positionAdditionalFieldsValues != null && positionAdditionalFieldsValues.ContainsKey(key))
                {
                    value = positionAdditionalFieldsValues[key];
                }

                dynamicFields.Add(key, value);
            }
        }

        /// <summary>
        /// Dynamic fields are reset before the new-position defaults and the master link are
        /// applied.
        /// </summary>
        public void InitializePosition(InventoryDocumentPositionPropertiesMasterViewModel masterVieModel, InventoryDocumentPositionPropertiesPositionViewModel positionViewModel)
        {
            AssignEmptyValuesToDynamicPositions(positionViewModel);
            positionViewModel.InitializeNewPosition(masterVieModel);
        }

        public ICommand DeleteDeliveryItemCommand
        {
            get
            {
                return this.deleteDeliveryItemCommand;
            }
        }

        public void InitializeCommands()
        {
            this.deleteDeliveryItemCommand = new DelegateCommand<InventoryDocumentPositionPropertiesPositionViewModel>(this.DeleteDeliveryItem, this.CanDeleteDeliveryItem);
        }

        /// <summary>
        /// A position that is not in the list is ignored.
        /// </summary>
        private void DeleteDeliveryItem(InventoryDocumentPositionPropertiesPositionViewModel position)
        {
            int foundIndex = Positions.IndexOf(position);

            if (foundIndex >= 0)
            {
                Positions.RemoveAt(foundIndex);
            }
        }

        private bool CanDeleteDeliveryItem(InventoryDocumentPositionPropertiesPositionViewModel position)
        {
            // Deletion is allowed only when the master is not read-only and the document is a PWM.
            return !(this.masterViewModel.IsReadOnly || this.masterViewModel.DocumentType != DocumentTypeEnum.PWM);
        }

        #region Support for Memory Leak
        /// <summary>
        /// Propagates the frame closing to every line and reservation held here.
        /// </summary>
        public override void ClosingFrame()
        {
            base.ClosingFrame();

            if (positions != null)
            {
                foreach (var item in positions)
                {
                    item.ClosingFrame();
                }
            }

            if (quantityReservations != null)
            {
                foreach (var qr in quantityReservations)
                {
                    qr.ClosingFrame();
                }
            }
        }

        /// <summary>
        /// Stops dirty tracking of the current lines, matching the TrackIsObservableCollectionDirty
        /// calls made when collections are swapped.
        /// </summary>
        protected override void UnregisterEventHandlers()
        {
            base.UnregisterEventHandlers();
            UntrackIsObservableCollectionDirty(this.positions);
        }

        /// <summary>
        /// Children are disposed only on an explicit dispose. References, events and the command
        /// are cleared in both cases, once, guarded by disposedValue.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposedValue)
            {
                if (disposing)
                {
                    if (positions != null)
                    {
                        foreach (var item in positions)
                        {
                            item.Dispose();
                        }
                    }

                    if (quantityReservations != null)
                    {
                        foreach (var qr in quantityReservations)
                        {
                            qr.Dispose();
                        }
                    }
                }

                masterViewModel = null;
                AdditionalFieldsRepository = null;
                positions = null;
                quantityReservations = null;
                PositionsAdditionalFieldsAdded = null;
                PositionsAdditionalFieldsRemoved = null;
                deleteDeliveryItemCommand = null;

                disposedValue = true;
            }
        }
        #endregion
    }
}
