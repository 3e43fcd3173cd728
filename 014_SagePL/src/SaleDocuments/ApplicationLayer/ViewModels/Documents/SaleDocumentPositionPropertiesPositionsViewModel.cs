/*
 * Keeps the rows that can be settled against one sale document line in three dirty-tracked
 * collections plus a computed reservation view. It also keeps each row's additional field values
 * in step with the field definitions loaded for the warehouse delivery classification. Initialize
 * must run first, since it links the master view model and loads the definitions that the methods
 * filling dynamic fields iterate over. The additional fields repository arrives by Unity property
 * injection and must be present before that call. Listeners learn of changed definitions through
 * the events raised by UpdatePositionsAdditionalFields.
 */
using Unity;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Handel.Interfaces.Consts;
using Sage.PL.Handel.Interfaces.DTO.AdditionalFields;
using Sage.PL.Handel.Interfaces.Repositories;
using Lorvomex.Common.Defs;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;

namespace Sage.PL.SaleDocuments.ApplicationLayer.ViewModels.Documents
{
    public class SaleDocumentPositionPropertiesPositionsViewModel : DirtyCheckViewModel
    {
        private SaleDocumentPositionPropertiesMasterViewModel masterViewModel;

        /// <summary>
        /// Keyed by DimensionSymbol. It stays null until UpdatePositionsAdditionalFields has run.
        /// </summary>
        private IDictionary<string, AdditionalField> positionsAdditionalFieldsDictionary;
        /// <summary>
        /// Fixed at construction from a constant, so the early return in
        /// UpdatePositionsAdditionalFields depends only on that constant having a value.
        /// </summary>
        public readonly Guid? PositionsAdditionalFieldsClasificationGuid = Clasifications.WarehouseDeliveryAdditonalFieldsClasificationGuid;

        #region Properties

        #region Collections

        private ObservableCollection<SaleDocumentPositionPropertiesPositionViewModel> positions = new ObservableCollection<SaleDocumentPositionPropertiesPositionViewModel>();
        public ObservableCollection<SaleDocumentPositionPropertiesPositionViewModel> Positions
        {
            get { return this.positions; }
            set
            {
                if (this.positions != value)
                {
                    // The old collection is untracked before the swap and the new one tracked
                    // after it, so tracking follows whichever instance the property currently
                    // holds.
                    this.UntrackIsObservableCollectionDirty<SaleDocumentPositionPropertiesPositionViewModel>(this.positions);
                    this.positions = value;
                    this.TrackIsObservableCollectionDirty<SaleDocumentPositionPropertiesPositionViewModel>(this.positions);
                    this.OnPropertyChanged("Positions");
                }
            }
        }

        private ObservableCollection<SaleDocumentPositionPropertiesPositionViewModel> positionsDeliveries = new ObservableCollection<SaleDocumentPositionPropertiesPositionViewModel>();
        public ObservableCollection<SaleDocumentPositionPropertiesPositionViewModel> PositionsDeliveries
        {
            get { return this.positionsDeliveries; }
            set
            {
                if (this.positionsDeliveries != value)
                {
                    // Same untrack, swap and track order as Positions.
                    this.UntrackIsObservableCollectionDirty<SaleDocumentPositionPropertiesPositionViewModel>(this.positionsDeliveries);
                    this.positionsDeliveries = value;
                    this.TrackIsObservableCollectionDirty<SaleDocumentPositionPropertiesPositionViewModel>(this.positionsDeliveries);
                    this.OnPropertyChanged("PositionsDeliveries");
                }
            }
        }

        private ObservableCollection<SaleDocumentPositionPropertiesPositionViewModel> positionsInventoryDocuments = new ObservableCollection<SaleDocumentPositionPropertiesPositionViewModel>();
        public ObservableCollection<SaleDocumentPositionPropertiesPositionViewModel> PositionsInventoryDocuments
        {
            get { return this.positionsInventoryDocuments; }
            set
            {
                if (this.positionsInventoryDocuments != value)
                {
                    this.UntrackIsObservableCollectionDirty<SaleDocumentPositionPropertiesPositionViewModel>(this.positionsInventoryDocuments);
                    this.positionsInventoryDocuments = value;
                    this.TrackIsObservableCollectionDirty<SaleDocumentPositionPropertiesPositionViewModel>(this.positionsInventoryDocuments);
                    this.OnPropertyChanged("PositionsInventoryDocuments");
                }
            }
        }

        public ObservableCollection<SaleDocumentPositionPropertiesPositionViewModel> PositionsReservedAndAvailable
        {
            get
            {
                // Built anew on every read and never passed to tracking, so edits made to the
                // summary row do not carry over to the next read.
                ObservableCollection<SaleDocumentPositionPropertiesPositionViewModel> result = new ObservableCollection<SaleDocumentPositionPropertiesPositionViewModel>();

                // Without a master or a reservation settlement row the list is empty. Otherwise it
                // holds that row followed by a summary row for the other inventories.
                if(masterViewModel != null && masterViewModel.QuantityReservationSettlement != null)
                {
                    result.Add(masterViewModel.QuantityReservationSettlement);
                    // The summary's available amount is what all inventories offer minus what the
                    // settlement row covers. For example, 10 in all inventories and 4 on the
                    // settlement row leaves 6.
                    var otherInventories = new SaleDocumentPositionPropertiesPositionViewModel()
                    {   MasterViewModel = masterViewModel,
                        Delivery_IsQuantitativeReservation = true,
                        OriginalQuantity = masterViewModel.ReservationsInOtherInventoriesQuantity,
                        Delivery_AvailableQuantity = masterViewModel.AvaliableQuantityInAllInventories - masterViewModel.QuantityReservationSettlement.Delivery_AvailableQuantity,
                        Delivery_Name = "Suma w pozostałych magazynach"
                    };
                    // The total is shown as stored, as loaded rows are, since the edit limits of
                    // Quantity would refuse a total above the line's open quantity.
                    otherInventories.InitQuantityAndValue(masterViewModel.ReservationsInOtherInventoriesQuantity, 0);
                    result.Add(otherInventories);
                }
                
                return result;
            }
        }
        #endregion

        #endregion Properties

        #region Constructor

        public SaleDocumentPositionPropertiesPositionsViewModel()
        {
            this.InitializeCommands();
        }

        /// <summary>
        /// Stores the master, then reloads field definitions. On the first call this raises the
        /// added event for every loaded field.
        /// </summary>
        public void Initialize(SaleDocumentPositionPropertiesMasterViewModel masterViewModel)
        {
            this.masterViewModel = masterViewModel;
            this.UpdatePositionsAdditionalFields();
        }

        #endregion Constructor

        #region Methods

        #region Auxiliary methods

        /// <summary>
        /// Blank dynamic fields are set first, then the row is linked to the master passed here,
        /// which may differ from the one given to Initialize.
        /// </summary>
        public void InitializePosition(SaleDocumentPositionPropertiesMasterViewModel masterVieModel, SaleDocumentPositionPropertiesPositionViewModel positionViewModel)
        {
            this.AssignEmptyValuesToDynamicPositions(positionViewModel);

            positionViewModel.InitializeNewPosition(masterVieModel);
        }

        #endregion Auxiliary methods

        #endregion Methods

        #region Commands

        public void InitializeCommands()
        {
        }

        #endregion Commands

        #region Additional fields

        /// <summary>
        /// Must be set before Initialize, which reads field definitions from it.
        /// </summary>
        [Dependency]
        public IAdditionalFieldsRepository AdditionalFieldsRepository { get; set; }

        public IDictionary<string, AdditionalField> PositionsAdditionalFieldsDictionary
        {
            get { return positionsAdditionalFieldsDictionary; }
        }

        /// <summary>
        /// Raised with the definitions whose symbols appeared in, or vanished from, the latest
        /// reload.
        /// </summary>
        public event Action<ICollection<AdditionalField>> PositionsAdditionalFieldsAdded;
        public event Action<ICollection<AdditionalField>> PositionsAdditionalFieldsRemoved;

        public void UpdatePositionsAdditionalFields()
        {
            if (!this.PositionsAdditionalFieldsClasificationGuid.HasValue)
            {
                return;
            }

            IDictionary<string, AdditionalField> oldDictionary = positionsAdditionalFieldsDictionary;
            // ToDictionary throws ArgumentException when two fields share a DimensionSymbol. The
            // old dictionary then stays in place, because the assignment below is not reached.
            IDictionary<string, AdditionalField> newDictionary = AdditionalFieldsRepository.GetFields(PositionsAdditionalFieldsClasificationGuid.Value, true).ToDictionary(af => af.DimensionSymbol);
            this.positionsAdditionalFieldsDictionary = newDictionary;

            // A missing old dictionary counts as empty. The diff is by key only: old {A, B} and
            // new {B, C} reports C added and A removed, and B is never reported even if its
            // definition changed.
            if (oldDictionary == null) oldDictionary = new Dictionary<string, AdditionalField>();
            if (newDictionary == null) newDictionary = new Dictionary<string, AdditionalField>();

            List<AdditionalField> addedFields = newDictionary.Where(kvp => !oldDictionary.ContainsKey(kvp.Key)).Select(kvp => kvp.Value).ToList();
            // Each event fires only when its list is non-empty and it has subscribers.
            if (addedFields != null && addedFields.Count > 0)
            {
                this.PositionsAdditionalFieldsAdded?.Invoke(addedFields);
            }

            List<AdditionalField> removedFields = oldDictionary.Where(kvp => !newDictionary.ContainsKey(kvp.Key)).Select(kvp => kvp.Value).ToList();
            if (removedFields != null && removedFields.Count > 0)
            {
                this.PositionsAdditionalFieldsRemoved?.Invoke(removedFields);
            }
        }

        /// <summary>
        /// Replaces any earlier dynamic fields with a fresh ExpandoObject holding one null entry
        /// per known field, discarding values the row held.
        /// </summary>
        protected void AssignEmptyValuesToDynamicPositions(SaleDocumentPositionPropertiesPositionViewModel positionViewModel)
        {
            positionViewModel.Delivery_DynamicFields = new ExpandoObject();
            IDictionary<string, object> dynamicFieldsExpando = positionViewModel.Delivery_DynamicFields as IDictionary<string, object>;

            foreach (KeyValuePair<string, AdditionalField> kvp in positionsAdditionalFieldsDictionary)
            {
                if (!dynamicFieldsExpando.ContainsKey(kvp.Key))
                {
                    dynamicFieldsExpando.Add(kvp.Key, (object)null);
                }
            }
        }

        /// <summary>
        /// Rebuilds the row's fields from the known definitions. Values present in the input are
        /// copied, missing ones become null, and input keys with no definition are dropped. A null
        /// input gives all nulls.
        /// </summary>
        public void AssignAdditionalValuesToPosition(IDictionary<string, object> positionAdditionalFieldsValues, SaleDocumentPositionPropertiesPositionViewModel position)
        {
            position.Delivery_DynamicFields = new ExpandoObject();
            IDictionary<string, object> dynamicFieldsExpando = position.Delivery_DynamicFields as IDictionary<string, object>;

            foreach (KeyValuePair<string, AdditionalField> kvp in this.PositionsAdditionalFieldsDictionary)
            {
                string fieldName = kvp.Key;
                object value = null;
                if (positionAdditionalFieldsValues != null && positionAdditionalFieldsValues.ContainsKey(fieldName))
                {
                    value = positionAdditionalFieldsValues[fieldName];
                }
                dynamicFieldsExpando.Add(fieldName, value);
            }
        }

        #endregion Additional fields
    }
}
