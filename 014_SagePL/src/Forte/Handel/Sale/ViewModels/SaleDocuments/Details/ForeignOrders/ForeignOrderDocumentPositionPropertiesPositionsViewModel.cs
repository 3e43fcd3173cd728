/*
 * Holds three position collections for a foreign-order position's properties view and a dictionary
 * of additional fields, keyed by dimension symbol, loaded from the repository for one fixed
 * classification. Initialize must run after the repository dependency is injected: it stores the
 * master view model and loads the dictionary. InitializePosition and
 * AssignAdditionalValuesToPosition then read that dictionary to give a position one dynamic entry
 * per field. Each reload of the dictionary raises events listing the fields added or removed since
 * the previous load. PositionsReservedAndAvailable is rebuilt from the master on every read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;
using Unity;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.Handel.Interfaces.DTO.AdditionalFields;
using Sage.PL.Common.Interfaces;
using Sage.PL.Handel.Interfaces.Consts;
using Sage.PL.HandelBusinessLayer.Enums;


namespace Sage.PL.Forte.Handel.Sale.ViewModels.SaleDocuments.Details.ForeignOrders
{
  public class ForeignOrderDocumentPositionPropertiesPositionsViewModel : DirtyCheckViewModel
  {

    #region Konstruktor

    /// <summary>
    /// Only commands are set up here, because the injected repository is not yet available; the
    /// field dictionary is loaded later by Initialize.
    /// </summary>
    public ForeignOrderDocumentPositionPropertiesPositionsViewModel()
    {
      InitializeCommands();
    }

    #endregion


    #region Zmienne

    /// <summary>
    /// Null until Initialize; while it is null, PositionsReservedAndAvailable returns an empty
    /// collection.
    /// </summary>
    private ForeignOrderDocumentPositionPropertiesMasterViewModel masterViewModel  = null;
    private ObservableCollection<ForeignOrderDocumentPositionPropertiesPositionViewModel> positions = new ObservableCollection<ForeignOrderDocumentPositionPropertiesPositionViewModel>();
    private ObservableCollection<ForeignOrderDocumentPositionPropertiesPositionViewModel> positionsDeliveries = new ObservableCollection<ForeignOrderDocumentPositionPropertiesPositionViewModel>();
    private ObservableCollection<ForeignOrderDocumentPositionPropertiesPositionViewModel> positionsInventoryDocuments = new ObservableCollection<ForeignOrderDocumentPositionPropertiesPositionViewModel>();
    /// <summary>
    /// Null until UpdatePositionsAdditionalFields loads it; both methods that fill dynamic fields
    /// enumerate it, so they need Initialize to have run first.
    /// </summary>
    private IDictionary<string, AdditionalField> positionsAdditionalFieldsDictionary = null;

    /// <summary>
    /// If this has no value, UpdatePositionsAdditionalFields returns at once and the dictionary
    /// stays null.
    /// </summary>
    public readonly Guid? PositionsAdditionalFieldsClasificationGuid = Clasifications.WarehouseDeliveryAdditonalFieldsClasificationGuid;

    #endregion



    #region Metody

    public void Initialize(ForeignOrderDocumentPositionPropertiesMasterViewModel masterViewModel)
    {
      // The master is stored before the fields are loaded, so everything set up by Initialize is
      // in place together.
      this.masterViewModel = masterViewModel;

      UpdatePositionsAdditionalFields();
    }

    #endregion


    #region Właściwości

    public ObservableCollection<ForeignOrderDocumentPositionPropertiesPositionViewModel> Positions
    {
      get
      {
        return positions;
      }

      set
      {
        // The comparison is by reference, so assigning the same instance does nothing. Otherwise
        // untracking the old collection before tracking the new one leaves only the current
        // collection watched.
        if (positions != value)
        {
          UntrackIsObservableCollectionDirty(positions);
          positions = value;
          TrackIsObservableCollectionDirty(positions);

          OnPropertyChanged("Positions");
        }
      }
    }

    public ObservableCollection<ForeignOrderDocumentPositionPropertiesPositionViewModel> PositionsDeliveries
    {
      get
      {
        return positionsDeliveries;
      }

      set
      {
        // Same swap as in Positions.
        if (positionsDeliveries != value)
        {
          UntrackIsObservableCollectionDirty(positionsDeliveries);
          positionsDeliveries = value;
          TrackIsObservableCollectionDirty(positionsDeliveries);

          OnPropertyChanged("PositionsDeliveries");
        }
      }
    }

    public ObservableCollection<ForeignOrderDocumentPositionPropertiesPositionViewModel> PositionsInventoryDocuments
    {
      get
      {
        return positionsInventoryDocuments;
      }

      set
      {
        // Same swap as in Positions.
        if (positionsInventoryDocuments != value)
        {
          UntrackIsObservableCollectionDirty(positionsInventoryDocuments);
          positionsInventoryDocuments = value;
          TrackIsObservableCollectionDirty(positionsInventoryDocuments);

          OnPropertyChanged("PositionsInventoryDocuments");
        }
      }
    }

    public ObservableCollection<ForeignOrderDocumentPositionPropertiesPositionViewModel> PositionsReservedAndAvailable
    {
      get
      {
        // A new collection is built on each read, so items added to the returned collection are
        // not kept. It holds two rows when the master and its reservation settlement are set, and
        // none otherwise.
        var result = new ObservableCollection<ForeignOrderDocumentPositionPropertiesPositionViewModel>();

        if (masterViewModel != null && masterViewModel.QuantityReservationSettlement != null)
        {
          result.Add(masterViewModel.QuantityReservationSettlement);
          // Example: with 50 available in all inventories and 20 available in the settlement row,
          // this row shows 30 available.
          var otherInventories = new ForeignOrderDocumentPositionPropertiesPositionViewModel
          {
            MasterViewModel = masterViewModel,
            Delivery_IsQuantitativeReservation = true,
            OriginalQuantity = masterViewModel.ReservationsInOtherInventoriesQuantity,
            Delivery_AvailableQuantity = masterViewModel.AvaliableQuantityInAllInventories - masterViewModel.QuantityReservationSettlement.Delivery_AvailableQuantity,
            Delivery_Name = "Suma w pozostałych magazynach",
          };
          // The total is shown as stored, as loaded rows are, since the edit limits of Quantity
          // would refuse a total above the line's open quantity.
          otherInventories.InitQuantityAndValue(masterViewModel.ReservationsInOtherInventoriesQuantity, 0);
          result.Add(otherInventories);
        }
        return result;
      }
    }


    #endregion


    #region Zależności

    [Dependency]
    public IAdditionalFieldsRepository AdditionalFieldsRepository { get; set; }

    #endregion

    /// <summary>
    /// Empty dynamic entries are created first, so the position has a key for every field before
    /// InitializeNewPosition runs with the master.
    /// </summary>
    public void InitializePosition(ForeignOrderDocumentPositionPropertiesMasterViewModel masterVieModel, ForeignOrderDocumentPositionPropertiesPositionViewModel positionViewModel)
    {
      AssignEmptyValuesToDynamicPositions(positionViewModel);
      positionViewModel.InitializeNewPosition(masterVieModel);
    }

    public void InitializeCommands()
    {

    }


    public IDictionary<string, AdditionalField> PositionsAdditionalFieldsDictionary { get { return positionsAdditionalFieldsDictionary; } }
    public event Action<ICollection<AdditionalField>> PositionsAdditionalFieldsAdded;
    public event Action<ICollection<AdditionalField>> PositionsAdditionalFieldsRemoved;

    public void UpdatePositionsAdditionalFields()
    {
      if (!PositionsAdditionalFieldsClasificationGuid.HasValue)
        return;

      var oldDictionary = PositionsAdditionalFieldsDictionary;
      // ToDictionary throws if two fields share a DimensionSymbol or one has a null symbol. If it
      // throws, the stored dictionary is not replaced.
      var newDictionary = AdditionalFieldsRepository.GetFields(PositionsAdditionalFieldsClasificationGuid.Value, true).ToDictionary(af => af.DimensionSymbol);

      positionsAdditionalFieldsDictionary = newDictionary;

      if (oldDictionary == null)
        oldDictionary = new Dictionary<string, AdditionalField>();

      if (newDictionary == null)
        newDictionary = new Dictionary<string, AdditionalField>();

      // Example: old keys {A, B} and new keys {B, C} give added [C] and removed [A]. On the first
      // load the old dictionary is empty, so every field is reported as added. Each event fires
      // only when its list is non-empty and it has a subscriber.
      var addedFields = newDictionary.Where(kvp => !oldDictionary.ContainsKey(kvp.Key)).Select(kvp => kvp.Value).ToList();
      if (addedFields != null
        && addedFields.Count > 0
        && PositionsAdditionalFieldsAdded != null)
        PositionsAdditionalFieldsAdded(addedFields);

      var removedFields = oldDictionary.Where(kvp => !newDictionary.ContainsKey(kvp.Key)).Select(kvp => kvp.Value).ToList();
      if (removedFields != null
        && removedFields.Count > 0
        && PositionsAdditionalFieldsRemoved != null)
        PositionsAdditionalFieldsRemoved(removedFields);
    }

    protected void AssignEmptyValuesToDynamicPositions(ForeignOrderDocumentPositionPropertiesPositionViewModel positionViewModel)
    {
      // Any earlier dynamic values are discarded. ExpandoObject implements IDictionary<string,
      // object>, so the cast below yields its key/value view.
      positionViewModel.Delivery_DynamicFields = new ExpandoObject();
      var positionDynamicDictionary = positionViewModel.Delivery_DynamicFields as IDictionary<String, Object>;

      foreach (var positionAdditionalFieldKVP in positionsAdditionalFieldsDictionary)
      {
        if (!positionDynamicDictionary.ContainsKey(positionAdditionalFieldKVP.Key))
          positionDynamicDictionary.Add(positionAdditionalFieldKVP.Key, null);
      }
    }

    /// <summary>
    /// Builds a fresh set of dynamic values with one key per known field. A field missing from the
    /// input, or a null input, gives null. Input keys that are not known fields are dropped; for
    /// example, input {A: 1, X: 2} with fields {A, B} gives {A: 1, B: null}.
    /// </summary>
    public void AssignAdditionalValuesToPosition(IDictionary<string, Object> positionAdditionalFieldsValues, ForeignOrderDocumentPositionPropertiesPositionViewModel position)
    {
      position.Delivery_DynamicFields = new ExpandoObject();
      var positionDynamicDictionary = position.Delivery_DynamicFields as IDictionary<String, Object>;

      foreach (var positionAdditionalFieldKVP in PositionsAdditionalFieldsDictionary)
      {
        string positionAdditionalFieldKey = positionAdditionalFieldKVP.Key;
        Object positionAdditionalFieldValue = null;
        if (positionAdditionalFieldsValues != null && positionAdditionalFieldsValues.ContainsKey(positionAdditionalFieldKey))
          positionAdditionalFieldValue = positionAdditionalFieldsValues[positionAdditionalFieldKey];

        positionDynamicDictionary.Add(positionAdditionalFieldKey, positionAdditionalFieldValue);
      }
    }
  }
}
