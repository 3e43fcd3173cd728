/*
 * Holds the editable properties of one sale-document line that is tied to foreign orders, and how
 * its quantity is allocated across warehouse deliveries. LoadViewModelDataFromDTO copies a
 * position DTO into this model. It turns the DTO's settlements into rows in the injected
 * PositionsViewModel's lists: a deliveries list, an inventory-documents list and a single
 * quantitative-reservation row. For editable lines it also adds empty rows for other deliveries in
 * stock and spreads the evidence quantity over the deliveries. SaveViewModelDataToDTO writes the
 * edited fields and the used delivery rows back to the DTO, so the load must come before the save.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Unity;
using Sage.PL.Common.Application;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Handel.BusinessLayer.Enums;
using Sage.PL.Handel.BusinessLayer.Entities;
using Sage.PL.Handel.Interfaces;
using Sage.PL.Handel.Interfaces.DTO;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.Handel.Interfaces.Services.Orders;
using Sage.PL.Handel.Interfaces.Services.Reservations;
using Sage.PL.HandelBusinessLayer;
using Sage.PL.HandelBusinessLayer.Enums;
using Sage.PL.Users.Interfaces.Services;
using Lorvomex.Common.Defs;

namespace Sage.PL.Forte.Handel.Sale.ViewModels.SaleDocuments.Details.ForeignOrders
{
    /// <summary>
    /// Master view model; its rows live in the injected PositionsViewModel, and each row gets this
    /// instance as its MasterViewModel.
    /// </summary>
    public class ForeignOrderDocumentPositionPropertiesMasterViewModel : DirtyCheckViewModel
    {
        /// <summary>
        /// Supplies the accounting-scheme lookup that AccountingSchemeSource queries on each read.
        /// </summary>
        private readonly IFieldLookupRepository fieldLookupRepository;

        /// <summary>
        /// Wzorzec księgowy
        /// </summary>
        private string accountingPattern;
        /// <summary>
        /// Backing field for ReservationType; changing it alters which of the three settlement
        /// panels are visible.
        /// </summary>
        private ReservationType reservationType;
        /// <summary>
        /// Created per instance and exposed read-only; nothing in this class replaces it.
        /// </summary>
        private WorkingContext workingContext = new WorkingContext();
        /// <summary>
        /// Widoczność właściwości pozycji dokumentu handlowego
        /// </summary>
        private bool isReadOnly = true;
        /// <summary>
        /// Copied from the DTO on load and written back on save; changing it raises no property
        /// notification.
        /// </summary>
        private int? vatRegister;
        /// <summary>
        /// Taken from the DTO on load; FIFO sorts deliveries oldest first, and any other method
        /// sorts them newest first.
        /// </summary>
        private ProductSaleMethod settlementMethod;

        /// <summary>
        /// The repository comes through the constructor; the services and PositionsViewModel are
        /// set afterwards by Unity property injection, so they must not be used here.
        /// </summary>
        public ForeignOrderDocumentPositionPropertiesMasterViewModel(IFieldLookupRepository fieldLookupRepository)
        {
            this.fieldLookupRepository = fieldLookupRepository;
        }

        public WorkingContext WorkingContext
        {
            get { return workingContext; }
        }

        /// <summary>
        /// Serwis dokumentów zewnętrznych do pobierania danych
        /// </summary>
        [Dependency]
        public IForeignOrdersService ForeignDocumentsService { get; set; }

        [Dependency]
        public IPermissionsManager PermissionManager { get; set; }

        [Dependency]
        public IShowMessage ShowMessageService { get; set; }

        [Dependency]
        public IProductReservationService ReservationService { get; set; }

        /// <summary>
        /// Widoczność właściwości pozycji dokumentu handlowego
        /// </summary>
        public bool IsReadOnly
        {
            get { return isReadOnly; }
            // Only this class or a derived class can change the flag; LoadViewModelDataFromDTO
            // sets it from the DTO, and views hear of a change only when the value differs.
            protected set
            {
                if (this.isReadOnly != value)
                {
                    this.isReadOnly = value;
                    this.OnPropertyChanged("IsReadOnly");
                }
            }
        }

        /// <summary>
        /// Czy wydanie (dla magazynu)
        /// </summary>
        public bool IsIssued { get; private set; }

        /// <summary>
        /// Czy odpowiedni poziom uprawnień pozwala zmieniać wzorzec księgowy
        /// </summary>
        public bool CanChangeAccountingScheme { get; set; }

        /// <summary>
        /// Czy odpowiedni poziom uprawnień pozwala zmieniać sposób rozchodu
        /// </summary>
        public bool CanChangeReservationMode { get; set; }
        
        public decimal Price { get; private set; }

        public int? DocumentPositionId { get; private set; }

        /// <summary>
        /// Id dokumentu handlowego
        /// </summary>
        public int SaleDocumentId { get; private set; }

        public DateTime? DocumentOperationDate { get; private set; }

        public int? ProductId { get; private set; }

        public string ProductCode { get; private set; }

        public string ProductDescription { get; private set; }
       
        public ProductType ProductType { get; private set; }

        public DocumentTypeEnum DocumentType { get; private set; }

        public Guid Guid { get; private set; }

        public Guid DocumentGuid { get; private set; }

        public string PKWiU { get; private set; }

        /// <summary>
        /// Jednostak miary produktu
        /// </summary>
        public string UnitOfMeasurement { get; private set; }

        /// <summary>
        /// Jednostak miary ewidencji
        /// </summary>
        public string EvidenceUnitOfMeasurement { get; private set; }

        /// <summary>
        /// Raises a change notification only when the pattern differs; AccountingSchemeSource uses
        /// the current pattern as a lookup argument.
        /// </summary>
        public string AccountingPattern
        {
            get
            {
                return accountingPattern;
            }
            set
            {
                if (accountingPattern != value)
                {
                    accountingPattern = value;
                    OnPropertyChanged("AccountingPattern");
                }
            }
        }

        /// <summary>
        /// Publicly settable; SaveViewModelDataToDTO stamps this value on every delivery it writes
        /// back, so each delivery is saved under the master's inventory.
        /// </summary>
        public int InventoryId { get; set; }

        public string InventoryCode { get; private set; }

        /// <summary>
        /// Not cached: every read calls the repository again with the sale-document-position owner
        /// and the current pattern.
        /// </summary>
        public IEnumerable<IAccountingScheme> AccountingSchemeSource
        {
            get { return fieldLookupRepository.GetAccountingSchemeLookup(AccountingSchemeOwner.AccountingSchemeOwnerName.SaleDocumentPosition, AccountingPattern); }
        }

        public ReservationType ReservationType
        {
            get
            {
                return reservationType;
            }
            // Raises no notification for ReservationType itself, only for the three visibility
            // properties that depend on it.
            set
            {
                if (reservationType != value)
                {
                    reservationType = value;
                    OnPropertyChanged("IsWorkingWithSettlementsDelivery");
                    OnPropertyChanged("IsWorkingWithSettlementsQuantitative");
                    OnPropertyChanged("IsWorkingWithSettlementsInventoryDocument");
                }
            }
        }

        /// <summary>
        /// Sums what is still free on each allocated row and adds the quantitative row's
        /// availability. Example: rows with 5 available and 2 taken, and 3 available and 3 taken,
        /// give 3 + 0; a quantitative row with 4 available brings the total to 7.
        /// </summary>
        public decimal AvailableQuantity
        {
            get
            {
                decimal total = 0;
                // Uses Positions, which can also hold inventory-document rows and merged
                // duplicates, not only the deliveries list.
                foreach (ForeignOrderDocumentPositionPropertiesPositionViewModel item in PositionsViewModel.Positions)
                {
                    total += (item.AvailableQuantity - item.Quantity);
                }
                // The quantitative row is kept outside Positions, so it is added separately; its
                // own Quantity is not subtracted.
                if (QuantityReservationSettlement != null)
                {
                    total += (QuantityReservationSettlement.AvailableQuantity);
                }
                return total;
            }
        }

        public decimal PositionQuantity { get; private set; }

        public int? VatRegister
        {
            get
            {
                return vatRegister;
            }
            set
            {
                if (vatRegister != value)
                {
                    vatRegister = value;
                }
            }
        }

        /// <summary>
        /// Czy właściwości pozycji nie powinny podlegać edycji,
        /// ponieważ powiązny dokumentu handlowy powoduje rezerwację.
        /// </summary>
        public bool IsPositionNotEditable { get; private set; }

        /// <summary>
        /// Ilość wedługe wewnętrznej jednostki miary ewidencji
        /// </summary>
        public decimal EvidencePositionQuantity { get; private set; }

        /// <summary>
        /// Fixed three-entry list for the reservation-mode selector; each display name comes from
        /// the enum value's description.
        /// </summary>
        private readonly List<ReservationTypeItem> reservationTypesSource = new List<ReservationTypeItem>()
    {
        new ReservationTypeItem()
        {
            Type = ReservationType.None,
            Name = ReservationType.None.GetDescription()
        },
        new ReservationTypeItem()
        {
            Type = ReservationType.Quantitative,
            Name = ReservationType.Quantitative.GetDescription()
        },
        new ReservationTypeItem()
        {
            Type = ReservationType.Settlement,
            Name = ReservationType.Settlement.GetDescription()
        }
    };
        public IList<ReservationTypeItem> ReservationTypesSource
        {
            get { return reservationTypesSource; }
        }
        /// <summary>
        /// Pairs a reservation mode with its display name for binding.
        /// </summary>
        public class ReservationTypeItem
        {
            public ReservationType Type { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// Read-only; it changes only when a DTO is loaded.
        /// </summary>
        public ProductSaleMethod SettlementMethod
        {
            get { return this.settlementMethod; }
        }

        /// <summary>
        /// Czy dokument handlowy z dokumentami zewnętrznymi mający rozchód w postaci wydania z magazynu (IsIssued) lub rezerwuje dostawy (ReservationType = Settlement)
        /// </summary>
        public bool IsWorkingWithSettlements
        {
            get { return IsIssued || ReservationType == ReservationType.Settlement; }
        }


        /// <summary>
        /// Blocks changes to lines whose document is tied to a warehouse issue: it shows the
        /// message and returns false, and otherwise returns true.
        /// </summary>
        public bool Validate()
        {
            if (IsPositionNotEditable)
            {
                ShowMessageService.ShowMessage(
                    "Bieżący dokument handlowy związany jest z dokumentem wydania z magazynu." + Environment.NewLine +
                    "Nie można zmieniać właściwości pozycji."
               );
                return false;
            }
            return true;
        }

        /// <summary>
        /// Czy wyświetlać tabelkę z dostawami
        /// </summary>
        public bool IsWorkingWithSettlementsDelivery
        {
            // Visible only in settlement mode with at least one delivery row; a null list counts
            // as empty.
            get { return ReservationType == ReservationType.Settlement && PositionsViewModel.PositionsDeliveries != null && PositionsViewModel.PositionsDeliveries.Count > 0; }
        }

        /// <summary>
        /// Czy wyświetlać panel z rezerwacją ilościową
        /// </summary>
        public bool IsWorkingWithSettlementsQuantitative
        {
            // Visible in quantitative mode when either the quantitative row holds more than zero
            // or some quantity is reserved in other inventories. Example: a row quantity of 0 with
            // 5 reserved elsewhere still shows the panel.
            get { return ReservationType == ReservationType.Quantitative && ((QuantityReservationSettlement != null && QuantityReservationSettlement.Quantity > 0) || ReservationsInOtherInventoriesQuantity > 0); }
        }
        /// <summary>
        /// Czy wyświetlać tabelkę z dokumentami inwentaryzacyjnymi
        /// </summary>
        public bool IsWorkingWithSettlementsInventoryDocument
        {
            // Driven by IsIssued rather than ReservationType, so issue documents show the
            // inventory-document table in any reservation mode.
            get { return IsIssued && PositionsViewModel.PositionsInventoryDocuments != null && PositionsViewModel.PositionsInventoryDocuments.Count > 0; }
        }
        
        private IList<Sage.PL.Handel.Interfaces.DTO.Orders.IForeignOrdersPositionSettlementDTO> orderPositionSettlements;
        /// <summary>
        /// Notifies only when a different list instance is assigned; LoadViewModelDataFromDTO
        /// writes the field directly and relies on the final refresh.
        /// </summary>
        public IList<Sage.PL.Handel.Interfaces.DTO.Orders.IForeignOrdersPositionSettlementDTO> OrderPositionSettlements
        {
            get { return this.orderPositionSettlements; }
            set
            {
                if (!ReferenceEquals(this.orderPositionSettlements, value))
                {
                    this.orderPositionSettlements = value;
                    this.OnPropertyChanged("OrderPositionSettlements");
                }
            }
        }

        private ForeignOrderDocumentPositionPropertiesPositionsViewModel positionsViewModel;
        /// <summary>
        /// Injected by Unity; it must be set before LoadViewModelDataFromDTO runs, because the load
        /// starts by calling Initialize on it.
        /// </summary>
        [Dependency]
        public ForeignOrderDocumentPositionPropertiesPositionsViewModel PositionsViewModel
        {
            get
            {
                return this.positionsViewModel;
            }
            set
            {
                if (!ReferenceEquals(this.positionsViewModel, value))
                {
                    this.positionsViewModel = value;
                    this.OnPropertyChanged("PositionsViewModel");
                }
            }
        }
        /// <summary>
        /// Holds the single quantitative-reservation row; it is never added to Positions or to the
        /// deliveries list, so SaveViewModelDataToDTO does not write it.
        /// </summary>
        public ForeignOrderDocumentPositionPropertiesPositionViewModel QuantityReservationSettlement;

        /// <summary>
        /// Czy powinny widzieć ceny
        /// </summary>
        public bool CanShowPriceColumns
        {
            // Checked through the permission manager on every read, with a single access key.
            get { return this.PermissionManager.SafeVerifyAccess(new[] { "{'Lorvomex':'2357','LorvomexERP':'HMF2357'}" }); }
        }

        /// <summary>
        /// Ilość, która jest rezerwowana w innych magazynach.
        /// </summary>
        public decimal ReservationsInOtherInventoriesQuantity { get; set; }

        /// <summary>
        /// Set during load from the total inventory state across all inventories, and reset to 0
        /// first; it stays 0 when the DTO has no settlements or no product.
        /// </summary>
        public decimal AvaliableQuantityInAllInventories { get; set; }

        #region Load, Save

        /// <summary>
        /// Fills the model in a fixed order: scalar fields, then rows from the saved settlements,
        /// then (for editable lines) empty rows for other available deliveries, and finally the
        /// allocation of quantities. The two flags come from the caller rather than from the DTO.
        /// </summary>
        public void LoadViewModelDataFromDTO(ForeignOrderDocumentPositionPropertiesDto positionPropertiesDTO, bool canChangeAccountingScheme, bool canChangeReservationMode)
        {
            // Wires the positions view model to this master before any rows are added to its
            // lists.
            this.PositionsViewModel.Initialize(this);

            DocumentOperationDate = positionPropertiesDTO.DocumentOperationDate;
            IsReadOnly = positionPropertiesDTO.IsReadOnly;
            IsIssued = positionPropertiesDTO.IsIssued;
            DocumentPositionId = positionPropertiesDTO.Id;
            ProductId = positionPropertiesDTO.ProductId;
            ProductCode = positionPropertiesDTO.ProductCode;
            ProductDescription = positionPropertiesDTO.ProductDescription;
            ProductType = positionPropertiesDTO.ProductType;
            PKWiU = positionPropertiesDTO.PKWiU;
            UnitOfMeasurement = positionPropertiesDTO.UnitOfMeasurement;
            EvidenceUnitOfMeasurement = positionPropertiesDTO.EvidenceUnitOfMeasurement;
            Price = positionPropertiesDTO.Price;
            InventoryId = positionPropertiesDTO.InventoryId;            
            InventoryCode = positionPropertiesDTO.InventoryCode;
            VatRegister = positionPropertiesDTO.VatRegister;
            CanChangeAccountingScheme = canChangeAccountingScheme;
            CanChangeReservationMode = canChangeReservationMode;
            AccountingPattern = positionPropertiesDTO.AccountingPattern;
            IsPositionNotEditable = positionPropertiesDTO.IsPositionNotEditable;
            PositionQuantity = positionPropertiesDTO.Quantity;
            this.settlementMethod = positionPropertiesDTO.SettlementMethod;
            Guid = positionPropertiesDTO.Guid;
            DocumentGuid = positionPropertiesDTO.DocumentGuid;
            // Assigned to the field so no separate notification fires; the full refresh at the end
            // of the method updates bindings.
            this.orderPositionSettlements = positionPropertiesDTO.OrderPositionSettlements;
            // Set before the rows exist, so the visibility properties notified here are evaluated
            // again by the final refresh.
            ReservationType = positionPropertiesDTO.ReservationType;
            // Both totals are cleared so that values from an earlier load do not survive when the
            // new DTO lacks the marker settlement or settlements altogether.
            ReservationsInOtherInventoriesQuantity = 0;
            AvaliableQuantityInAllInventories = 0;
            EvidencePositionQuantity = positionPropertiesDTO.EvidenceQuantity;

            if (positionPropertiesDTO.OrderPositionSettlements != null)
            {
                IOrderedEnumerable<Sage.PL.Handel.Interfaces.DTO.Orders.IForeignOrdersPositionSettlementDTO> deliveries = null;
                decimal stockQuantity = 0;
                decimal availableQuantity = 0;
                // Settlements without an inventory document number sort first, then by delivery
                // date and Id. The order matters: when duplicates are merged below, the later
                // row's available quantity wins. Every settlement must carry a WarehouseDelivery,
                // because the sort keys read its Date.
                if (this.settlementMethod == ProductSaleMethod.FIFO)
                {
                    deliveries = positionPropertiesDTO.OrderPositionSettlements.OrderBy(dto => dto.InventoryDocumentNumber).ThenBy(delivery => delivery.WarehouseDelivery.Date).ThenBy(delivery => delivery.Id);
                }
                else
                {
                    deliveries = positionPropertiesDTO.OrderPositionSettlements.OrderBy(dto => dto.InventoryDocumentNumber).ThenByDescending(delivery => delivery.WarehouseDelivery.Date).ThenByDescending(delivery => delivery.Id);
                }

                // Each item is cast to the concrete settlement DTO class, so the list must contain
                // only that class.
                foreach (Sage.PL.Handel.Interfaces.DTO.Orders.ForeignOrdersPositionSettlementDTO dto in deliveries)
                {
                    // A settlement with no document number and Id 0 is not a row; it only carries
                    // the quantity reserved in other inventories. If several appear, the last one
                    // in sort order sets the value.
                    if (string.IsNullOrEmpty(dto.InventoryDocumentNumber) && dto.Id == 0)
                    {
                        ReservationsInOtherInventoriesQuantity = dto.Quantity;
                    }
                    else
                    {
                        // For rows backed by an inventory document, the date and name shown are
                        // the operation date and the document number; otherwise they come from the
                        // warehouse delivery.
                        var newRow = new ForeignOrderDocumentPositionPropertiesPositionViewModel()
                        {
                            MasterViewModel = this,
                            Id = dto.Id,
                            OrderPositionId = dto.OrderPositionId,
                            OperationDate = dto.OperationDate,

                            Delivery_Id = dto.WarehouseDelivery.Id,
                            Delivery_Guid = dto.WarehouseDelivery.Guid,
                            Delivery_IsExhausted = dto.WarehouseDelivery.IsExhausted,
                            Delivery_IsIssued = dto.WarehouseDelivery.IsIssued,
                            Delivery_StockQuantity = dto.WarehouseDelivery.StockQuantity,
                            Delivery_StockValue = dto.WarehouseDelivery.StockValue,
                            Delivery_Date = string.IsNullOrEmpty(dto.InventoryDocumentNumber) ? dto.WarehouseDelivery.Date : dto.OperationDate,
                            Delivery_Name = string.IsNullOrEmpty(dto.InventoryDocumentNumber) ? dto.WarehouseDelivery.Name : dto.InventoryDocumentNumber,
                            Delivery_AvailableQuantity = dto.WarehouseDelivery.AvailableQuantity,
                            Delivery_AvailableValue = dto.WarehouseDelivery.AvailableValue,
                            Delivery_IsQuantitativeReservation = dto.WarehouseDelivery.IsQuantitativeReservation,
                            Delivery_Price = dto.WarehouseDelivery.Price,

                            InventoryDocumentNumber = dto.InventoryDocumentNumber,
                            InventoryId = dto.InventoryId,
                            OriginalQuantity = dto.OriginalQuantity,
                            OriginalValue = dto.OriginalValue
                        };
                        // Sets the current quantity and value together from the saved settlement.
                        newRow.InitQuantityAndValue(dto.Quantity, dto.Value);

                        // Jeśli to dostawa ilościowa
                        if (dto.InventoryDocumentNumber == "" && dto.WarehouseDelivery.IsQuantitativeReservation)
                        {
                            // The quantitative row replaces any earlier one; the local totals are
                            // cleared so that a skipped service call leaves zeros rather than old
                            // values.
                            QuantityReservationSettlement = newRow;
                            stockQuantity = 0;
                            availableQuantity = 0;

                            // Live stock for the reservation's inventory is fetched only when a
                            // product is known and the inventory Id is positive; otherwise the
                            // figures from the DTO stay.
                            if (ProductId.HasValue && QuantityReservationSettlement.InventoryId > 0)
                            {
                                ForeignDocumentsService.GetInventoryState(ProductId.Value,
                                    QuantityReservationSettlement.InventoryId,
                                    out stockQuantity, out availableQuantity);

                                newRow.Delivery_AvailableQuantity = availableQuantity;
                                newRow.Delivery_StockQuantity = stockQuantity;
                                QuantityReservationSettlement.Delivery_AvailableQuantity = availableQuantity;
                                QuantityReservationSettlement.Delivery_StockQuantity = stockQuantity;
                            }
                        }
                        else
                        {
                            // Extra dynamic-field values of the delivery are copied onto the row
                            // before it is matched or added.
                            this.PositionsViewModel.AssignAdditionalValuesToPosition(dto.WarehouseDelivery.DynamicFields, newRow);
                            // Settlements with the same Id collapse into one row: the quantities
                            // add up, the later available quantity replaces the earlier one, and
                            // the duplicate is not added to any list.
                            ForeignOrderDocumentPositionPropertiesPositionViewModel positionWithTheSameDelivery = this.PositionsViewModel.Positions.FirstOrDefault(p => p.Id == newRow.Id);
                            if (positionWithTheSameDelivery != null)
                            {
                                positionWithTheSameDelivery.Quantity = positionWithTheSameDelivery.Quantity + newRow.Quantity;
                                positionWithTheSameDelivery.Delivery_AvailableQuantity = newRow.Delivery_AvailableQuantity;
                                continue;
                            }

                            // Every non-merged row goes into Positions, and then into the
                            // deliveries list or the inventory-documents list.
                            this.PositionsViewModel.Positions.Add(newRow);

                            // Jeżeli nie jest dokumentem inwentaryzacyjnym
                            if (string.IsNullOrEmpty(newRow.InventoryDocumentNumber))
                            {
                                // One deliveries row is kept per warehouse delivery. A second
                                // settlement on the same Delivery_Id adds its quantity to the
                                // existing row, while its own row stays only in Positions.
                                ForeignOrderDocumentPositionPropertiesPositionViewModel samePositionDeliveryViewModel = this.PositionsViewModel.PositionsDeliveries.FirstOrDefault(p => p.Delivery_Id == newRow.Delivery_Id);
                                if (samePositionDeliveryViewModel != null)
                                {
                                    samePositionDeliveryViewModel.Quantity = samePositionDeliveryViewModel.Quantity + newRow.Quantity;
                                    samePositionDeliveryViewModel.Delivery_AvailableQuantity = newRow.Delivery_AvailableQuantity;
                                }
                                else
                                {
                                    this.PositionsViewModel.PositionsDeliveries.Add(newRow);
                                }
                            }

                            // Jeżeli jest dokumentem inwentaryzacyjnym
                            else
                            {
                                // Inventory-document rows are kept once per document number; a
                                // repeat stays only in Positions and its quantity is not added.
                                var samePosition = this.PositionsViewModel.PositionsInventoryDocuments.FirstOrDefault(p => p.InventoryDocumentNumber == newRow.InventoryDocumentNumber);
                                if (samePosition == null)
                                {
                                    this.PositionsViewModel.PositionsInventoryDocuments.Add(newRow);
                                }
                            }

                        }
                    }
                }

                // Only the available output of the total state is kept; the stock output is
                // discarded. Without a product, both stay 0.
                stockQuantity = 0;
                availableQuantity = 0;
                if (ProductId != null)
                {
                    ForeignDocumentsService.GetTotalInventoryState(ProductId.Value, out stockQuantity, out availableQuantity);
                }
                AvaliableQuantityInAllInventories = availableQuantity;
            }

            // Read-only lines and lines without a product skip this step, so they show only saved
            // settlements and get no quantity allocation.
            if (!IsReadOnly && ProductId.HasValue)
            {
                // Reads every delivery of the product in this line's inventory, for offering
                // further deliveries to allocate from.
                IList<Sage.PL.Handel.Interfaces.DTO.InventoryDocuments.WarehouseDeliveryDTO> deliveries = ForeignDocumentsService.LoadProductDeliveriesFromInventory(ProductId.Value, InventoryId);

                IOrderedEnumerable<Sage.PL.Handel.Interfaces.DTO.InventoryDocuments.WarehouseDeliveryDTO> deliveriesByInventory;
                if (this.settlementMethod == ProductSaleMethod.FIFO)
                {
                    deliveriesByInventory = deliveries.OrderBy(delivery => delivery.Date).ThenBy(delivery => delivery.Id);
                }
                else
                {
                    deliveriesByInventory = deliveries.OrderByDescending(delivery => delivery.Date).ThenByDescending(delivery => delivery.Id);
                }

                if (deliveriesByInventory != null)
                {
                    // The dictionary relies on the merge above keeping one deliveries row per
                    // Delivery_Id, since ToDictionary fails on a duplicate key.
                    Dictionary<int, ForeignOrderDocumentPositionPropertiesPositionViewModel> existingDeliveryToRow = this.PositionsViewModel.PositionsDeliveries.ToDictionary(d => d.Delivery_Id);
                    foreach (Sage.PL.Handel.Interfaces.DTO.InventoryDocuments.WarehouseDeliveryDTO delivery in deliveriesByInventory)
                    {
                        // Dopisuje pozycje dostawy, jeżeli dostawa ma stan większy niż zero lub jest rezerwacją ilościową.
                        if (delivery.AvailableQuantity > 0 || delivery.IsQuantitativeReservation)
                        {
                            // && binds tighter than ||: an ordinary delivery is added only when no
                            // row for it exists yet, and a quantitative delivery only when no
                            // quantitative row was loaded.
                            if (!delivery.IsQuantitativeReservation && !existingDeliveryToRow.ContainsKey(delivery.Id) ||
                                delivery.IsQuantitativeReservation && QuantityReservationSettlement == null)
                            {
                                // New candidate rows are not saved settlements yet: Id 0, the
                                // document's operation date, and zero original quantity and value.
                                var summaryViewModelRow = new ForeignOrderDocumentPositionPropertiesPositionViewModel()
                                {
                                    MasterViewModel = this,
                                    Id = 0,
                                    OperationDate = DocumentOperationDate,
                                    Delivery_Id = delivery.Id,
                                    Delivery_Guid = delivery.Guid,
                                    Delivery_IsExhausted = delivery.IsExhausted,
                                    Delivery_IsIssued = delivery.IsIssued,
                                    Delivery_StockQuantity = delivery.StockQuantity,
                                    Delivery_StockValue = delivery.StockValue,
                                    Delivery_Name = delivery.Name,
                                    Delivery_Date = delivery.Date,
                                    Delivery_AvailableQuantity = delivery.AvailableQuantity,
                                    Delivery_AvailableValue = delivery.AvailableValue,
                                    Delivery_Price = delivery.Price,
                                    Delivery_IsQuantitativeReservation = delivery.IsQuantitativeReservation,
                                    OriginalQuantity = 0,
                                    OriginalValue = 0
                                };
                                // Starts unallocated; UpdatePositionsQuantitites may later give
                                // the row part of the line's quantity.
                                summaryViewModelRow.InitQuantityAndValue(0, 0);

                                // Jeżeli jest to rezerwacja ilościowa, to pole ilościowego zamienia się rezerwację,
                                // a nie na dodawanie nowej pozycji
                                if (delivery.IsQuantitativeReservation)
                                {
                                    // A quantitative delivery becomes the reservation row instead
                                    // of a list row.
                                    QuantityReservationSettlement = summaryViewModelRow;
                                }
                                else
                                {
                                    // Candidate rows get their delivery's dynamic fields, just
                                    // like loaded rows.
                                    this.PositionsViewModel.AssignAdditionalValuesToPosition(delivery.DynamicFields, summaryViewModelRow);

                                    this.PositionsViewModel.Positions.Add(summaryViewModelRow);
                                    if (string.IsNullOrEmpty(summaryViewModelRow.InventoryDocumentNumber))
                                    {
                                        this.PositionsViewModel.PositionsDeliveries.Add(summaryViewModelRow);
                                    }
                                    else
                                    {
                                        this.PositionsViewModel.PositionsInventoryDocuments.Add(summaryViewModelRow);
                                    }
                                }
                            }
                        }
                    }
                }

                // Loaded and newly added rows are interleaved at this point, so the deliveries
                // list is rebuilt as a new collection, ordered by delivery date and Id in the
                // settlement method's direction.
                if (settlementMethod == ProductSaleMethod.FIFO)
                {
                    this.PositionsViewModel.PositionsDeliveries = new ObservableCollection<ForeignOrderDocumentPositionPropertiesPositionViewModel>(
                        from s in this.PositionsViewModel.PositionsDeliveries
                        orderby s.Delivery_Date, s.Delivery_Id
                        select s);
                }
                else
                {
                    this.PositionsViewModel.PositionsDeliveries = new ObservableCollection<ForeignOrderDocumentPositionPropertiesPositionViewModel>(
                        from s in this.PositionsViewModel.PositionsDeliveries
                        orderby s.Delivery_Date descending, s.Delivery_Id descending
                        select s);
                }
                
                // Runs after the re-sort, and only for editable lines.
                UpdatePositionsQuantitites();
            }

            OnPropertyChanged("");   // Powoduje update widoków
        }

        /// <summary>
        /// Spreads the line's evidence quantity over the delivery rows in list order, overwriting
        /// their quantities.
        /// </summary>
        private void UpdatePositionsQuantitites()
        {
            // With no delivery rows there is nothing to spread, and the loaded quantities stay.
            if (!PositionsViewModel.PositionsDeliveries.Any())
            {
                return;
            }

            decimal totalQuantity = PositionsViewModel.PositionsDeliveries.Sum(x => x.Quantity);
            // Quantities are refilled only when the deliveries do not already add up to the line's
            // evidence quantity (deliveries hold record units). Quantities that already match are
            // kept as loaded.
            if (totalQuantity != EvidencePositionQuantity)
            {
                decimal remainingPositionQuantity = 0;
                // Total that delivery rows could take, used to cap the quantity when stock is
                // short.
                decimal totalAvailableQuantity = PositionsViewModel.PositionsDeliveries.Sum(x => x.AvailableQuantity);
                // Availability on inventory-document rows is taken off the amount spread over
                // deliveries.
                decimal documentSettlementsQuantity = PositionsViewModel.PositionsInventoryDocuments.Sum(x => x.AvailableQuantity);

                // Worked example: the line's evidence quantity is 10 and the deliveries have 4, 3 and 5
                // available, 12 in all. Inventory documents have 0 available, so 10 is spread.
                // When only 6 is available in all, 6 is spread, and the line stays short.
                remainingPositionQuantity = totalAvailableQuantity < EvidencePositionQuantity ? totalAvailableQuantity - documentSettlementsQuantity : EvidencePositionQuantity - documentSettlementsQuantity ;

                // Deliveries are filled in list order, so the sort applied after loading decides
                // which deliveries are used first. With 10 to spread over 4, 3 and 5, the rows get
                // 4, 3 and 3, and any later rows get 0.
                foreach (var item in PositionsViewModel.PositionsDeliveries)
                {
                    // Math.Max keeps the quantity from going negative. Example: if the inventory
                    // documents have 12 available against an evidence quantity of 10, the
                    // remainder is -2 and every delivery row gets 0.
                    item.Quantity = Math.Max(0, Math.Min(remainingPositionQuantity, item.AvailableQuantity));
                    remainingPositionQuantity -= item.Quantity;
                }
            }
        }

        /// <summary>
        /// Writes onto the passed DTO object: it copies three scalar fields and replaces its
        /// settlement list. Only rows in the deliveries list are written.
        /// </summary>
        public void SaveViewModelDataToDTO(ref ForeignOrderDocumentPositionPropertiesDto positionPropertiesDto)
        {
            positionPropertiesDto.VatRegister = VatRegister;
            positionPropertiesDto.AccountingPattern = AccountingPattern;
            positionPropertiesDto.ReservationType = ReservationType;

            // Built as a fresh list, so settlements that were loaded but are no longer in the
            // deliveries list do not reach the DTO.
            IList<Sage.PL.Handel.Interfaces.DTO.Orders.IForeignOrdersPositionSettlementDTO> dataToSend = new List<Sage.PL.Handel.Interfaces.DTO.Orders.IForeignOrdersPositionSettlementDTO>();
            foreach (ForeignOrderDocumentPositionPropertiesPositionViewModel summaryViewModelRow in PositionsViewModel.PositionsDeliveries)
            {
                // Keeps allocated rows and rows that had a saved quantity but were reduced to
                // zero, so the reduction is saved. Rows that were never used are dropped; for
                // example, quantity 0 with original 3 is kept, and 0 with original 0 is skipped.
                if (summaryViewModelRow.Quantity > 0 || summaryViewModelRow.OriginalQuantity > 0)
                {
                    // Rebuilds the delivery from the row's copied delivery fields and uses the
                    // master's InventoryId rather than a per-row inventory.
                    var dataToSendRow = new Sage.PL.Handel.Interfaces.DTO.Orders.ForeignOrdersPositionSettlementDTO()
                    {
                        Id = summaryViewModelRow.Id,
                        OperationDate = summaryViewModelRow.OperationDate,
                        Quantity = summaryViewModelRow.Quantity,
                        Value = summaryViewModelRow.Value,
                        OriginalQuantity = summaryViewModelRow.OriginalQuantity,
                        OriginalValue = summaryViewModelRow.OriginalValue,
                        WarehouseDelivery = new Sage.PL.Handel.Interfaces.DTO.InventoryDocuments.WarehouseDeliveryDTO()
                        {
                            Id = summaryViewModelRow.Delivery_Id,
                            Guid = summaryViewModelRow.Delivery_Guid,
                            Name = summaryViewModelRow.Delivery_Name,
                            Date = summaryViewModelRow.Delivery_Date,
                            IsExhausted = summaryViewModelRow.Delivery_IsExhausted,
                            IsIssued = summaryViewModelRow.Delivery_IsIssued,
                            Price = summaryViewModelRow.Delivery_Price,
                            StockQuantity = summaryViewModelRow.Delivery_StockQuantity,
                            StockValue = summaryViewModelRow.Delivery_StockValue,
                            AvailableQuantity = summaryViewModelRow.Delivery_AvailableQuantity,
                            AvailableValue = summaryViewModelRow.Delivery_AvailableValue,
                            IsQuantitativeReservation = summaryViewModelRow.Delivery_IsQuantitativeReservation,
                            InventoryId = InventoryId,
                            DynamicFields = summaryViewModelRow.Delivery_DynamicFields
                        }
                    };

                    dataToSend.Add(dataToSendRow);
                }
            }
            // Replaces the DTO's settlement list outright rather than merging into it.
            positionPropertiesDto.OrderPositionSettlements = dataToSend;
        }
        #endregion

    }
}
