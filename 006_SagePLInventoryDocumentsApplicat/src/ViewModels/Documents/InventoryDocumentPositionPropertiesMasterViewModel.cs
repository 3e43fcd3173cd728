/*
 * Backs the properties screen of one inventory document position, where the position's quantity is
 * split across warehouse deliveries or held as a quantity reservation. LoadViewModelDataFromDTO
 * copies the position DTO into properties and turns its saved settlements into rows of the
 * injected positions view model. For editable internal releases it also adds the other deliveries
 * that have stock, sorts all rows FIFO or newest first, and pre-fills their quantities. The user
 * then edits the rows, Validate checks their total against the evidence quantity, and
 * SaveViewModelDataToDTO writes the used rows back. Dispose clears every dependency, so the object
 * cannot be used afterwards.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Sage.PL.Common.Application;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Wpf.ViewModel;

using Sage.PL.Handel.BusinessLayer.Entities;
using Sage.PL.Handel.BusinessLayer.Enums;
using Sage.PL.Handel.Core.Interfaces.Repositories.Contractors;
using Sage.PL.Handel.Core.Interfaces.Services.Inventories;
using Sage.PL.Handel.Interfaces.DTO;
using Sage.PL.Handel.Core.Interfaces.DTO.Contractors;
using Sage.PL.Handel.Interfaces.DTO.InventoryDocuments;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.Handel.Interfaces.Services.InventoryDocuments;
using Sage.PL.Handel.Interfaces.Services.Reservations;

using Sage.PL.Users.Interfaces;
using Sage.PL.Users.Interfaces.Services;

using Sage.PL.HandelBusinessLayer.Enums;

using Lorvomex.Common.Defs;

using Unity;

namespace Sage.PL.InventoryDocuments.ApplicationLayer.ViewModels.Documents
{
    /// <summary>
    /// Główny ViewModel ekranu dotyczącego właściwości pozycji dokumentu magazynowego.
    /// </summary>
    public class InventoryDocumentPositionPropertiesMasterViewModel : DirtyCheckViewModel
    {
        #region Zmienne prywatne

        /// <summary>
        /// Owned by this view model: created here, exposed read-only through WorkingContext, and
        /// disposed and nulled in Dispose.
        /// </summary>
        private WorkingContext workingContext = new WorkingContext();

        /// <summary>
        /// Repozytorium słowników pól.
        /// </summary>
        private IFieldLookupRepository fieldLookupRepository;

        /// <summary>
        /// Repozytorium krajów.
        /// </summary>
        private readonly ICountryRepository countryRepository;

        /// <summary>
        /// Schemat ewidencji dla pozycji dokumentu magazynowego.
        /// </summary>
        private string accountingPattern;

        /// <summary>
        /// Tryb rezerwacji dla pozycji dokumentu magazynowego.
        /// </summary>
        private ReservationType reservationType;

        /// <summary>
        /// Starts true, so the screen stays read-only until LoadViewModelDataFromDTO copies the
        /// DTO's flag. While it is read-only, Load skips adding the extra deliveries and
        /// pre-filling quantities.
        /// </summary>
        private bool isReadOnly = true;

        private bool disposedValue;

        /// <summary>
        /// Fixed choices for the reservation mode picker, one item per listed ReservationType
        /// value, each labelled with the text GetDescription returns for it. They are exposed as
        /// ReservationTypesSource.
        /// </summary>
        private readonly List<ReservationTypeItem> reservationTypesSource = new List<ReservationTypeItem>()
                {
                    new ReservationTypeItem { Type = ReservationType.None, Name = ReservationType.None.GetDescription() },
                    new ReservationTypeItem { Type = ReservationType.Quantitative, Name = ReservationType.Quantitative.GetDescription() },
                    new ReservationTypeItem { Type = ReservationType.Settlements, Name = ReservationType.Settlements.GetDescription() }
                };

        /// <summary>
        /// Set only in LoadViewModelDataFromDTO. FIFO sorts deliveries oldest date first, and any
        /// other value sorts them newest first, which also decides the order in which
        /// UpdatePositionsQuantitites fills rows.
        /// </summary>
        private ProductSaleMethod settlementMethod;

        /// <summary>
        /// Rezerwacje ilościowe aktualnego dokumentu występujące we wszystkich dostawach magazynowych.
        /// </summary>
        public InventoryDocumentPositionPropertiesPositionViewModel QuantityReservationInTheWholeInventory;

        /// <summary>
        /// Tracks the reserved quantity of this position. Load seeds its AvailableQuantity from the
        /// inventory state, adds the quantity of any saved reservation settlement, and registers it
        /// in the positions view model's QuantityReservations list.
        /// </summary>
        public QuantityReservationViewModel QuantityReservation = new QuantityReservationViewModel();

        #endregion

        #region Konstruktor

        /// <summary>
        /// Keeps the two repositories and creates a zero-quantity placeholder for the
        /// whole-inventory reservation row. This lets AvailableQuantity and
        /// SummaryAvailableQuantityWithQuantityReservation read that row even when Load finds no
        /// reservation delivery.
        /// </summary>
        public InventoryDocumentPositionPropertiesMasterViewModel(
            IFieldLookupRepository fieldLookupRepository,
            ICountryRepository countryRepository)
        {
            this.fieldLookupRepository = fieldLookupRepository;
            this.countryRepository = countryRepository;
            QuantityReservationInTheWholeInventory = new InventoryDocumentPositionPropertiesPositionViewModel()
                {
                    MasterViewModel = this,
                    Quantity = 0,
                };
        }

        #endregion

        #region Właściwości publiczne (implementacja właściwości publicznych) ViewModel'a

        /// <summary>
        /// <para>Kontekst pracy (od strony bazy danych).</para>
        /// </summary>
        public WorkingContext WorkingContext
        {
            get { return workingContext; }
        }

        /// <summary>
        /// Unity fills these [Dependency] properties after construction when the object is resolved
        /// through the container, so they stay null if it is created with new. Load needs both
        /// inventory services, and Validate needs ShowMessageService.
        /// </summary>
        [Dependency]
        public IInventoryDocumentsService InventoryDocumentsService { get; set; }

        [Dependency]
        public IInventorySettlementsService InventorySettlementsService { get; set; }

        [Dependency]
        public IPermissionsManager PermissionManager { get; set; }

        [Dependency]
        public IShowMessage ShowMessageService { get; set; }

        [Dependency]
        public IProductReservationService ReservationService { get; set; }

        /// <summary>
        /// Raises the change notification only on a real change. The setter is protected, so
        /// outside this class the flag comes from the DTO in Load.
        /// </summary>
        public bool IsReadOnly
        {
            get { return isReadOnly; }
            protected set
            {
                if (isReadOnly != value)
                {
                    isReadOnly = value;
                    OnPropertyChanged(() => IsReadOnly);
                }
            }
        }

        public bool IsIssued { get; private set; }

        /// <summary>
        /// This flag and the next one are set by Load from its arguments rather than from the DTO.
        /// </summary>
        public bool CanChangeAccountingScheeme { get; set; }

        public bool CanChangeReservationMode { get; set; }

        /// <summary>
        /// Load gives every newly added delivery row this value as its InventoryPositionId.
        /// </summary>
        public int? DocumentPositionId { get; private set; }

        public int DocumentInventoryId { get; private set; }

        public DateTime DocumentOperationDate { get; private set; }

        public int? ProductId { get; private set; }

        public string ProductCode { get; private set; }

        public string ProductDescription { get; private set; }

        public ProductType ProductType { get; private set; }

        public DocumentTypeEnum DocumentType { get; private set; }

        public string UnitOfMeasurement { get; private set; }

        public string EvidenceUnitOfMeasurement { get; private set; }

        public decimal EvidencePrice { get; private set; }

        /// <summary>
        /// Dostępna ilość w pozycji dokumentu magazynowego.
        /// </summary>
        public decimal AvailableQuantity
        {
            get
            {
                // Only internal releases get a non-zero result. It adds what remains free in each
                // delivery row after its entered quantity, plus the whole-inventory reservation
                // row's availability and the quantity this position originally had reserved.
                // Example: rows offering 5 with 2 entered and 3 with 3 entered give 3, and a
                // reservation row offering 4 with 1 originally reserved brings the total to 8.
                var result = default(decimal);
                if (DocumentType == DocumentTypeEnum.InternalRelease)
                {
                    result += PositionsViewModel.Positions.Sum(position => position.AvailableQuantity - position.Quantity);
                    result += (QuantityReservationInTheWholeInventory.AvailableQuantity + QuantityReservation.OriginalQuantity);
                }
                return result;
            }
        }

        public decimal SummaryAvailableQuantityWithQuantityReservation
        {
            get
            {
                // Unlike AvailableQuantity, this ignores the entered quantities and the document
                // type. UpdatePositionsQuantitites uses it as the cap on what can be allocated.
                // Rows offering 4 and 3, a reservation row offering 2 and 1 originally reserved
                // give 10.
                return PositionsViewModel.Positions.Sum(pos => pos.AvailableQuantity) + QuantityReservationInTheWholeInventory.AvailableQuantity + QuantityReservation.OriginalQuantity;
            }
        }

        public string AccountingPattern
        {
            get { return accountingPattern; }
            set
            {
                if (accountingPattern != value)
                {
                    accountingPattern = value;
                    OnPropertyChanged(() => AccountingPattern);
                }
            }
        }

        public int InventoryId { get; set; }

        public string InventoryCode { get; private set; }

        public Guid Guid { get; private set; }
        
        public Guid DocumentGuid { get; private set; }

        public IEnumerable<IAccountingScheme> AccountingSchemeSource
        {
            get
            {
                // Queried from the repository on every read and filtered by the current
                // AccountingPattern for the document owner, so the list follows the pattern
                // whenever it changes.
                return this.fieldLookupRepository.GetAccountingSchemeLookup(AccountingSchemeOwner.AccountingSchemeOwnerName.Document, AccountingPattern, null);
            }
        }

        /// <summary>
        /// Aktywne kraje posortowane według nazwy.
        /// </summary>
        public List<Country> ActiveCountriesSource
        {
            // Builds a new list on each read: inactive countries are dropped and the rest are
            // sorted by name.
            get { return countryRepository.GetAll4Ist().Where(x => x.IsActive).OrderBy(x => x.Name).ToList(); }
        }

        public ReservationType ReservationType
        {
            get { return reservationType; }
            // The two working-mode flags are computed from this value, so bindings on them are
            // notified whenever it changes.
            set
            {
                if (reservationType != value)
                {
                    reservationType = value;
                    OnPropertyChanged(() => IsWorkingWithSettlements);
                    OnPropertyChanged(() => IsWorkingWithQuantitiveReservation);
                }
            }
        }

        public bool IsPositionNotEditable { get; private set; }

        /// <summary>
        /// Ilość z pozycji dokumentu magazynowego.
        /// </summary>
        public decimal PositionQuantity { get; private set; }


        /// <summary>
        /// The quantity of the position in evidence units. Validate and UpdatePositionsQuantitites
        /// measure the row total against this value, not against PositionQuantity.
        /// </summary>
        public decimal EvidencePositionQuantity { get; private set; }

        public IList<ReservationTypeItem> ReservationTypesSource
        {
            get { return reservationTypesSource; }
        }

        public ProductSaleMethod SettlementMethod
        {
            get { return settlementMethod; }
        }

        /// <summary>
        /// Czy operacja będzie przycinana w oparciu o rozrachunki
        /// </summary>
        public bool IsWorkingWithSettlements
        {
            // Any document other than an internal release, and any issued document, always works
            // on settlements. Only an unissued internal release follows the chosen mode. With
            // ReservationType None on such a release, this flag and
            // IsWorkingWithQuantitiveReservation are both false.
            get
            {
                if (DocumentType != DocumentTypeEnum.InternalRelease)
                {
                    return true;
                }
                if (IsIssued)
                {
                    return true;
                }
                if (ReservationType == ReservationType.Settlements)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Czy operacja będzie przycinana w oparciu o stan magazynu
        /// </summary>
        public bool IsWorkingWithQuantitiveReservation
        {
            get
            {
                // True only for an unissued internal release in quantitative mode, so it is never
                // true at the same time as IsWorkingWithSettlements.
                return DocumentType == DocumentTypeEnum.InternalRelease && !IsIssued && ReservationType == ReservationType.Quantitative;
            }
        }

        /// <summary>
        /// Injected by Unity and holds the delivery rows. Load calls Initialize on it first, so it
        /// must be set before Load runs. The setter notifies only when a different instance is
        /// assigned.
        /// </summary>
        [Dependency]
        public InventoryDocumentPositionPropertiesPositionsViewModel PositionsViewModel
        {
            get { return positionsViewModel; }
            set
            {
                if (!ReferenceEquals(positionsViewModel, value))
                {
                    positionsViewModel = value;
                    OnPropertyChanged(() => PositionsViewModel);
                }
            }
        }

        private InventoryDocumentPositionPropertiesPositionsViewModel positionsViewModel;

        #endregion

        #region Implementacja metod publicznych ViewModel'a

        public bool Validate()
        {
            // The limit applies only to positions marked not editable whose quantity is settled
            // against deliveries; in every other case validation passes. Example: rows of 6 and 5
            // against an evidence quantity of 10 show the message and return false.
            if (IsPositionNotEditable && IsWorkingWithSettlements)
            {
                if (PositionsViewModel.Positions.Sum(s => s.Quantity) > EvidencePositionQuantity)
                {
                    // The limit is formatted with digit grouping and up to four decimals, so
                    // 1234.5 becomes 1,234.5 under an English culture, and it is followed by the
                    // evidence unit.
                    ShowMessageService.ShowMessage("Bieżący dokument magazynowy związany jest z dokumentem handlowym." + Environment.NewLine +
                                         string.Format("Ilość w pozycji nie może przekroczyć {0:#,0.####} {1}.", EvidencePositionQuantity, EvidenceUnitOfMeasurement));
                    return false;
                }
            }
            return true;
        }

        public bool CanShowPriceColumns
        {
            get
            {
                // Asks the permission manager on every read with a fixed permission key, so the
                // price columns follow the current user's rights.
                return PermissionManager.SafeVerifyAccess(new[] { "{'Lorvomex':'2357','LorvomexERP':'HMF2357'}" });
            }
        }

        #endregion
     

        public void LoadViewModelDataFromDTO(InventoryDocumentPositionPropertiesDto positionPropertiesDTO, bool canChangeAccountingScheeme, bool canChangeReservationMode)
        {
            // Must run first, so the positions view model gets its reference back to this master
            // before any rows are added to it.
            PositionsViewModel.Initialize(this);
            DocumentType = positionPropertiesDTO.DocumentType;
            DocumentOperationDate = positionPropertiesDTO.DocumentOperationDate;
            IsReadOnly = positionPropertiesDTO.IsReadOnly;
            IsIssued = positionPropertiesDTO.IsIssued;
            DocumentPositionId = positionPropertiesDTO.Id;
            ProductId = positionPropertiesDTO.ProductId;
            ProductCode = positionPropertiesDTO.ProductCode;
            ProductType = positionPropertiesDTO.ProductType;
            ProductDescription = positionPropertiesDTO.ProductDescription;
            UnitOfMeasurement = positionPropertiesDTO.UnitOfMeasurement;
            EvidenceUnitOfMeasurement = positionPropertiesDTO.EvidenceUnitOfMeasurement;
            EvidencePrice = positionPropertiesDTO.EvidencePrice;
            InventoryId = positionPropertiesDTO.InventoryId;
            InventoryCode = positionPropertiesDTO.InventoryCode;
            CanChangeAccountingScheeme = canChangeAccountingScheeme;
            CanChangeReservationMode = canChangeReservationMode;
            AccountingPattern = positionPropertiesDTO.AccountingPattern;
            // Assigned through the setter, so the mode flags' notifications fire for the loaded
            // value.
            ReservationType = positionPropertiesDTO.ReservationType;
            IsPositionNotEditable = positionPropertiesDTO.IsPositionNotEditable;
            PositionQuantity = positionPropertiesDTO.Quantity;
            EvidencePositionQuantity = positionPropertiesDTO.EvidenceQuantity;
            Guid = positionPropertiesDTO.Guid;
            DocumentGuid = positionPropertiesDTO.DocumentGuid;
            settlementMethod = positionPropertiesDTO.SettlementMethod;

            decimal warehousePositionsQuantity;
            decimal inventoryQuantityReservationQuantity;
            // ProductId.Value throws InvalidOperationException if the DTO has no product. The
            // reservation quantity from the inventory state seeds what QuantityReservation can
            // hold, and saved reservations below add to it.
            InventorySettlementsService.GetInventoryState(ProductId.Value, InventoryId, out warehousePositionsQuantity, out inventoryQuantityReservationQuantity);
            QuantityReservation.AvailableQuantity = inventoryQuantityReservationQuantity;

            PositionsViewModel.QuantityReservations.Add(QuantityReservation);
            if (positionPropertiesDTO.InventoryPositionSettlements != null)
            {
                IOrderedEnumerable<IInventoryPositionSettlementDTO> settlements;
                // FIFO orders saved settlements oldest delivery first, with ties broken by
                // settlement Id. Every other method reverses both keys.
                if (settlementMethod == ProductSaleMethod.FIFO)
                {
                    settlements = positionPropertiesDTO.InventoryPositionSettlements
                        .OrderBy(delivery => delivery.WarehouseDelivery.Date)
                        .ThenBy(delivery => delivery.Id);
                }
                else
                {
                    settlements = positionPropertiesDTO.InventoryPositionSettlements
                        .OrderByDescending(delivery => delivery.WarehouseDelivery.Date)
                        .ThenByDescending(delivery => delivery.Id);
                }

                // The foreach casts each item to the concrete InventoryPositionSettlementDTO, so
                // any other implementation of the interface would throw InvalidCastException here.
                foreach (InventoryPositionSettlementDTO positionSettlement in settlements)
                {
                    InventoryDocumentPositionPropertiesPositionViewModel position = new InventoryDocumentPositionPropertiesPositionViewModel()
                    {
                        MasterViewModel = this,
                        Id = positionSettlement.Id,
                        InventoryPositionId = positionSettlement.InventoryPositionId,
                        OperationDate = positionSettlement.OperationDate,
                        Delivery_Id = positionSettlement.WarehouseDelivery.Id,
                        Delivery_Guid = positionSettlement.WarehouseDelivery.Guid,
                        Delivery_Name = positionSettlement.WarehouseDelivery.Name,
                        Delivery_CoutryOfOriginId = positionSettlement.WarehouseDelivery.CountryOfOriginId,
                        Delivery_Date = positionSettlement.WarehouseDelivery.Date,
                        Delivery_IsExhausted = positionSettlement.WarehouseDelivery.IsExhausted,
                        Delivery_IsIssued = positionSettlement.WarehouseDelivery.IsIssued,
                        Delivery_Price = positionSettlement.WarehouseDelivery.Price,
                        Delivery_StockQuantity = positionSettlement.WarehouseDelivery.StockQuantity,
                        Delivery_StockValue = positionSettlement.WarehouseDelivery.StockValue,
                        Delivery_AvailableQuantity = positionSettlement.WarehouseDelivery.AvailableQuantity,
                        Delivery_AvailableValue = positionSettlement.WarehouseDelivery.AvailableValue,
                        Delivery_IsQuantitativeReservation = positionSettlement.WarehouseDelivery.IsQuantitativeReservation,
                        OriginalQuantity = positionSettlement.OriginalQuantity,
                        OriginalValue = positionSettlement.OriginalValue,
                    };
                    // The current quantity and value come from the saved settlement and are kept
                    // separate from the Original fields set above.
                    position.InitQuantityAndValue(positionSettlement.Quantity, positionSettlement.Value);
                    // A settlement against the reservation delivery does not become a row. Its
                    // quantity becomes both the original and the current reserved quantity and is
                    // added to what the reservation can hold. Example: 2 reserved with an
                    // inventory reservation state of 5 makes AvailableQuantity 7.
                    if (positionSettlement.WarehouseDelivery.IsQuantitativeReservation)
                    {
                        QuantityReservation.OriginalQuantity = position.Quantity;
                        QuantityReservation.Quantity = QuantityReservation.OriginalQuantity;
                        QuantityReservation.AvailableQuantity += QuantityReservation.OriginalQuantity;
                        continue;
                    }

                    // Copies the delivery's dynamic fields onto the row before it is added.
                    PositionsViewModel.AssignAdditionalValuesToPosition(positionSettlement.WarehouseDelivery.DynamicFields, position);
                    PositionsViewModel.Positions.Add(position);
                }
            }


            // Tylko dla operacji magazynowych połączenie lista dostaw produktu - lista pozycji dokumentu magazynowego rozchodowego.
            if (DocumentType == DocumentTypeEnum.InternalRelease && !IsReadOnly)
            {
                // Loads every delivery of the product in this inventory, not only the ones already
                // settled; they are merged with the saved rows below.
                IList<WarehouseDeliveryDTO> userSelectedInventoryProductDeliveries;
                userSelectedInventoryProductDeliveries = InventoryDocumentsService.LoadProductDeliveriesFromInventory(ProductId.Value, InventoryId);
                IOrderedEnumerable<WarehouseDeliveryDTO> unSelectedInventoryProductDeliveries;
                if (settlementMethod == ProductSaleMethod.FIFO)
                {
                    unSelectedInventoryProductDeliveries = userSelectedInventoryProductDeliveries.OrderBy(delivery => delivery.Date)
                                                                                                  .ThenBy(delivery => delivery.Id);
                }
                else
                {
                    unSelectedInventoryProductDeliveries = userSelectedInventoryProductDeliveries.OrderByDescending(delivery => delivery.Date)
                                                                                                  .ThenByDescending(delivery => delivery.Id);
                }

                if(unSelectedInventoryProductDeliveries != null)
                {

                    // Keyed by delivery Id, so a delivery already present from a saved settlement
                    // is not added twice. ToDictionary throws ArgumentException if two saved rows
                    // share a delivery.
                    var dostawyZPozycji = PositionsViewModel.Positions.ToDictionary(d => d.Delivery_Id);
                    foreach (WarehouseDeliveryDTO warehouseDelivery in unSelectedInventoryProductDeliveries)
                    {
                        // Deliveries with nothing available are skipped, except the reservation
                        // delivery, which is taken whatever its availability and even if it was
                        // settled before.
                        if (warehouseDelivery.AvailableQuantity > 0 || warehouseDelivery.IsQuantitativeReservation)
                        {
                            if (warehouseDelivery.IsQuantitativeReservation || !dostawyZPozycji.ContainsKey(warehouseDelivery.Id))
                            {
                                InventoryDocumentPositionPropertiesPositionViewModel position = new InventoryDocumentPositionPropertiesPositionViewModel()
                                {
                                    MasterViewModel = this,
                                    Id = 0,
                                    InventoryPositionId = DocumentPositionId,
                                    OperationDate = DocumentOperationDate,
                                    Delivery_Id = warehouseDelivery.Id,
                                    Delivery_Guid = warehouseDelivery.Guid,
                                    Delivery_Name = warehouseDelivery.Name,
                                    Delivery_CoutryOfOriginId = warehouseDelivery.CountryOfOriginId,
                                    Delivery_Date = warehouseDelivery.Date,
                                    Delivery_IsExhausted = warehouseDelivery.IsExhausted,
                                    Delivery_IsIssued = warehouseDelivery.IsIssued,
                                    Delivery_Price = warehouseDelivery.Price,
                                    Delivery_StockQuantity = warehouseDelivery.StockQuantity,
                                    Delivery_StockValue = warehouseDelivery.StockValue,
                                    Delivery_AvailableQuantity = warehouseDelivery.AvailableQuantity,
                                    Delivery_AvailableValue = warehouseDelivery.AvailableValue,
                                    Delivery_IsQuantitativeReservation = warehouseDelivery.IsQuantitativeReservation,
                                    OriginalQuantity = 0,
                                    OriginalValue = 0,
                                };
                                // New rows start at zero, and UpdatePositionsQuantitites fills
                                // them afterwards.
                                position.InitQuantityAndValue(0, 0);
                                if (warehouseDelivery.IsQuantitativeReservation)
                                {
                                    // Replaces the constructor's placeholder, so the
                                    // whole-inventory reservation row carries the real delivery's
                                    // availability. It is never added to Positions.
                                    QuantityReservationInTheWholeInventory = position;
                                    continue;
                                }
                                PositionsViewModel.AssignAdditionalValuesToPosition(warehouseDelivery.DynamicFields, position);
                                PositionsViewModel.Positions.Add(position);
                            }
                        }
                    }
                }
                
                // Saved rows and new rows were appended in two separate runs, so the whole list is
                // re-sorted by delivery date and Id. This is the order the greedy fill follows.
                if (settlementMethod == ProductSaleMethod.FIFO)
                {
                    PositionsViewModel.ReorderPositions(
                        PositionsViewModel.Positions.OrderBy(s => s.Delivery_Date)
                                                    .ThenBy(s => s.Delivery_Id));
                }
                else
                {
                    PositionsViewModel.ReorderPositions(
                        PositionsViewModel.Positions.OrderByDescending(s => s.Delivery_Date)
                                                    .ThenByDescending(s => s.Delivery_Id));
                }
                // New rows have an original quantity of 0, so only saved rows raise the
                // reservation's availability. Example: saved rows of 3 and 2 raise it by 5.
                QuantityReservation.AvailableQuantity += PositionsViewModel.Positions.Sum(position => position.OriginalQuantity);
                // Quantities are pre-filled only on this editable internal-release path; read-only
                // documents and other document types keep the saved quantities.
                UpdatePositionsQuantitites();
            }
            // An empty property name tells WPF bindings that every property changed. This
            // refreshes the whole screen and the reservation after the private setters above,
            // which raise no notifications.
            OnPropertyChanged(string.Empty);
            QuantityReservation.OnPropertyChanged(string.Empty);
        }

        /// <summary>
        /// Fills rows greedily in the current FIFO or LIFO order until the evidence quantity is
        /// covered or the available quantity runs out. For example, with an evidence quantity of 10
        /// and rows offering 4, 3 and 8, the rows get 4, 3 and 3. Rows after the stopping point
        /// get 0.
        /// </summary>
        private void UpdatePositionsQuantitites()
        {
            if (PositionsViewModel.Positions.Any())
            {
                // If the saved quantities already add up to the evidence quantity, the rows are
                // left as loaded; otherwise every row is overwritten.
                if (PositionsViewModel.Positions.Sum(x => x.Quantity) != EvidencePositionQuantity)
                {
                    // Capped by the total available quantity, so it never allocates more than
                    // exists. Once nothing is left, the remaining rows get 0.
                    decimal quantityToAllocate = Math.Min(SummaryAvailableQuantityWithQuantityReservation, EvidencePositionQuantity);
                    // The cap also counts the reservation row and the original reservation, which
                    // are not in Positions. Part of it can therefore remain unallocated when the
                    // rows alone offer less.
                    foreach (var position in PositionsViewModel.Positions)
                    {
                        position.Quantity = Math.Min(quantityToAllocate, position.AvailableQuantity);
                        quantityToAllocate = quantityToAllocate - position.Quantity;
                    }
                }
            }

            // The reservation is filled independently of the rows. With 6 available and an
            // evidence quantity of 10 it gets 6; if it already equals 10, it is left alone.
            if (QuantityReservation.Quantity != EvidencePositionQuantity)
            {
                QuantityReservation.Quantity = Math.Min(QuantityReservation.AvailableQuantity, EvidencePositionQuantity);
            }
        }

        /// <summary>
        /// Writes into the properties of the caller's DTO object. For internal releases it first
        /// zeroes the quantities of whichever mode was not chosen, which also changes the
        /// quantities shown on screen.
        /// </summary>
        public void SaveViewModelDataToDTO(ref InventoryDocumentPositionPropertiesDto positionPropertiesDto)
        {
            if (DocumentType == DocumentTypeEnum.InternalRelease)
            {
                // With ReservationType None both blocks run, so nothing is either reserved or
                // settled.
                if (ReservationType != ReservationType.Settlements)
                {
                    foreach (InventoryDocumentPositionPropertiesPositionViewModel position in PositionsViewModel.Positions)
                    {
                        position.Quantity = 0;
                    }
                }
                if (ReservationType != ReservationType.Quantitative)
                {
                    QuantityReservationInTheWholeInventory.Quantity = 0;
                    QuantityReservation.Quantity = 0;
                }
            }
            positionPropertiesDto.AccountingPattern = AccountingPattern;
            positionPropertiesDto.ReservationType = ReservationType;
            IList<IInventoryPositionSettlementDTO> positionSettlements = new List<IInventoryPositionSettlementDTO>();
            foreach (InventoryDocumentPositionPropertiesPositionViewModel position in PositionsViewModel.Positions)
            {
                // Rows that were never used are dropped. A row with an earlier saved quantity is
                // still written even at quantity 0, so the cleared settlement reaches the DTO.
                // Reservation rows are not in Positions and are not written to this list.
                if (position.Quantity > 0 || position.OriginalQuantity > 0)
                {
                    InventoryPositionSettlementDTO newInventoryPositionSettlementItem = new InventoryPositionSettlementDTO()
                        {
                            Id = position.Id,
                            InventoryPositionId = position.InventoryPositionId,
                            OperationDate = position.OperationDate,
                            Quantity = position.Quantity,
                            Value = position.Value,
                            OriginalQuantity = position.OriginalQuantity,
                            OriginalValue = position.OriginalValue,
                            WarehouseDelivery = new WarehouseDeliveryDTO
                            {
                                Id = position.Delivery_Id,
                                Guid = position.Delivery_Guid,
                                Name = position.Delivery_Name,
                                CountryOfOriginId = position.Delivery_CoutryOfOriginId,
                                Date = position.Delivery_Date,
                                IsExhausted = position.Delivery_IsExhausted,
                                IsIssued = position.Delivery_IsIssued,
                                Price = position.Delivery_Price,
                                StockQuantity = position.Delivery_StockQuantity,
                                StockValue = position.Delivery_StockValue,
                                AvailableQuantity = position.Delivery_AvailableQuantity,
                                AvailableValue = position.Delivery_AvailableValue,
                                IsQuantitativeReservation = position.Delivery_IsQuantitativeReservation,
                                InventoryId = InventoryId,
                                DynamicFields = position.Delivery_DynamicFields,
                            }
                        };
                    positionSettlements.Add(newInventoryPositionSettlementItem);
                }
            }
            // A fresh list replaces whatever settlements the DTO held.
            positionPropertiesDto.InventoryPositionSettlements = positionSettlements;
        }

        /// <summary>
        /// The base closes first, then each child view model. The null checks cover calls made
        /// after Dispose has cleared the references.
        /// </summary>
        public override void ClosingFrame()
        {
            base.ClosingFrame();
            positionsViewModel?.ClosingFrame();
            QuantityReservation?.ClosingFrame();
            QuantityReservationInTheWholeInventory?.ClosingFrame();
        }

        protected override void UnregisterEventHandlers()
        {
            base.UnregisterEventHandlers();
        }

        #region IDisposable implementation

        /// <summary>
        /// base.Dispose runs on every call, before the disposedValue guard; the guard stops the
        /// rest from running twice.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposedValue)
                return;

            // Child view models and the working context are disposed only when disposing is true.
            // The references below are cleared in both cases, so the object cannot be used
            // afterwards.
            if (disposing)
            {
                positionsViewModel?.Dispose();
                QuantityReservation?.Dispose();
                QuantityReservationInTheWholeInventory?.Dispose();
                this.workingContext?.Dispose();
            }

            workingContext = null;
            InventoryDocumentsService = null;
            InventorySettlementsService = null;
            PermissionManager = null;
            ShowMessageService = null;
            ReservationService = null;
            fieldLookupRepository = null;
            positionsViewModel = null;
            QuantityReservation = null;
            QuantityReservationInTheWholeInventory = null;
            disposedValue = true;
        }
        #endregion

        /// <summary>
        /// Pairs a reservation mode with its display name for the items of the mode picker.
        /// </summary>
        public class ReservationTypeItem
        {
            public ReservationType Type { get; set; }
            public string Name { get; set; }
        }
    }
}
