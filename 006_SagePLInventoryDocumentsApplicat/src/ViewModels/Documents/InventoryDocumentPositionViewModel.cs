/*
 * A view model for one line of an inventory document, built on DocumentPartViewModel. It keeps the
 * position's quantity, unit, price and net value consistent in two unit systems: the position unit
 * and the evidence unit, linked by a conversion factor. On documents of type PZ it keeps a list of
 * delivery settlements in step with quantity and price. On other types it asks ReservationManager
 * to reserve or check stock whenever the product, unit or quantity changes. OnInitialize must run
 * before most setters take effect, because they read MasterViewModel and the services it hands
 * over. OnCollectData writes the position back into the document DTO.
 */
using Lorvomex.Common.Defs;
using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Builder;
using Unity;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Wpf.Attributes;
using Sage.PL.Common.Wpf.Validation.ErrorInformation;
using Sage.PL.Forte.Handel.Reservations.Services;
using Sage.PL.Handel.ApplicationLayer.Events;
using Sage.PL.Handel.ApplicationLayer.Interfaces;
using Sage.PL.Handel.ApplicationLayer.UI.Interfaces.Services;
using Sage.PL.Handel.ApplicationLayer.Validation.Attributes;
using Sage.PL.Handel.ApplicationLayer.ViewModels;
using Sage.PL.Handel.ApplicationLayer.ViewModels.Documents;
using Sage.PL.Handel.BusinessLayer;
using Sage.PL.Handel.BusinessLayer.Enums;
using Sage.PL.Handel.Core.Interfaces.DTO.Contractors;
using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
using Sage.PL.Handel.Interfaces.DTO.InventoryDocuments;
using Sage.PL.Handel.Interfaces.DTO.Products;
using Sage.PL.Handel.Interfaces.Services.Documents;
using Sage.PL.Handel.Interfaces.Services.InventoryDocuments;
using Sage.PL.Handel.Interfaces.Services.Reservations;
using Sage.PL.Handel.Interfaces.ViewModels.Documents;
using Sage.PL.HandelBusinessLayer.Entities;
using Sage.PL.HandelBusinessLayer.Enums;

namespace Sage.PL.InventoryDocuments.ApplicationLayer.ViewModels.Documents
{
    public class InventoryDocumentPositionViewModel : DocumentPartViewModel<IInventoryDocumentDTO>, IDocumentPositionViewModel, IProductReservationContext, IDocumentPositionContext, IDocumentContext
    {
        #region Własności

        /// <summary>
        /// These defaults are repeated in the DTO constructor. The parameterless constructor keeps
        /// them: one position unit per evidence unit, a quantity of 1 and an empty code.
        /// </summary>
        private decimal conversionFactor = 1;
        private decimal quantity = 1;
        private decimal evidenceQuantity = 1;
        private string productCode = "";
        private ProductReservationStatus status;
        private IDocumentProductInfoDTO productInfo;
        private bool inventoryPositionSettlementsChanged;
        private IDocumentRelatedDataInfoService relatedDataInfoService;
        private IInventoryDocumentsService inventoryDocumentsService;

        public bool IsInitialized { get; private set; }
        [Dependency]
        public IUoMRepository UoMRepository { get; set; }
        [Dependency]
        public IShowMessage ShowMessage { get; set; }
        [Dependency]
        public IDocumentReservationManager ReservationManager { get; set; }


        /// <summary>
        /// Parametrless constructor - do not remove
        /// </summary>
        public InventoryDocumentPositionViewModel()
        {
        }

        /// <summary>
        /// Copies the saved position into backing fields directly. This bypasses setters that read
        /// MasterViewModel, which is not yet assigned, or that ignore changes before
        /// initialization.
        /// </summary>
        public InventoryDocumentPositionViewModel(IInventoryPositionDTO positionDto)
        {
            conversionFactor = 1;
            quantity = 1;
            evidenceQuantity = 1;
            productCode = "";

            id = positionDto.Id;
            Guid = positionDto.Guid;
            ordinalNumber = positionDto.OrdinalNumber;
            productId = positionDto.ProductId;
            productDescription = positionDto.ProductDescription;
            productCode = positionDto.ProductCode;
            quantity = positionDto.Quantity;
            evidenceQuantity = positionDto.EvidenceQuantity;
            // The factor is derived rather than loaded. For example, Quantity 3 and
            // EvidenceQuantity 10 give 10/3, rounded to 3.3333. A zero or negative quantity yields
            // a factor of 0.
            conversionFactor = quantity > 0 ? Math.Round(evidenceQuantity / quantity, 4, MidpointRounding.AwayFromZero) : 0;
            price = positionDto.Price;
            valueNet = positionDto.ValueNet;
            unitOfMeasurement = positionDto.UnitOfMeasurement;
            evidenceUnitOfMeasurement = positionDto.EvidenceUnitOfMeasurement;
            productInfo = positionDto.ProductInfo;
            // Reservation type and settlement method are stored as short numbers in the DTO and
            // cast back to their enums here. OnCollectData casts them the other way.
            reservationType = (ReservationType)positionDto.ReservationType;
            accountingPattern = positionDto.AccountingPattern;
            settlementMethod = (ProductSaleMethod)positionDto.SettlementMethod;
        }

        private int? id;
        public int? Id
        {
            get => id;
            set
            {
                if (id == value) return;
                id = value;
                OnPropertyChanged(nameof(Id));
            }
        }

        public Guid Guid { get; set; }


        private int ordinalNumber;
        /// <summary>
        /// Only this setter and a few others raise change notifications. AccountingPattern,
        /// ReservationType and ProductCode assign silently.
        /// </summary>
        [DirtyCheck]
        public int OrdinalNumber
        {
            get => ordinalNumber;
            set
            {
                if (ordinalNumber == value) return;
                ordinalNumber = value;
                OnPropertyChanged(nameof(OrdinalNumber));
            }
        }

        private int? productId;
        /// <summary>
        /// Changing the product releases the old reservation first, refreshes code, name, units,
        /// settlement method and type from the new product, and then either prices it, reserves it
        /// or checks stock, depending on the document type and issue state.
        /// </summary>
        public int? ProductId
        {
            get => productId;
            set
            {
                if (productId == value) return;
                // This runs before productId is overwritten, so the zero-quantity update applies
                // to the previous product. It is skipped on issued documents and on type RW.
                if (!MasterViewModel.IsIssued && MasterViewModel.DocumentType.Type != DocumentTypeEnum.RW)
                    UpdateProductReservation(0);
                productId = value;
                // Non-positive ids are treated as "no product", so ProductInfo then resolves to
                // null.
                if (productId <= 0) productId = null;
                if (productId != null && ProductInfo != null)
                {
                    ProductCode = ProductInfo.Shortcut;
                    ProductDescription = ProductInfo.Name;
                    // Units are written to fields or set through UnitOfMeasurement. The setter
                    // recomputes ConversionFactor from the product, so ConversionFactor is already
                    // updated for the new product when the PZ price below uses it.
                    subjectToReservation = false;
                    evidenceUnitOfMeasurement = productInfo.RecordUnitOfMeasurement;
                    UnitOfMeasurement = productInfo.DefaultUnitOfMeasurement;
                    settlementMethod = ProductInfo.SettlementMethod;
                    ProductType = ProductInfo.ProductType;
                    // Only goods and kits take part in reservations. Other product types leave the
                    // flag false.
                    subjectToReservation = ProductInfo.ProductTypeExt == Sage.PL.HandelBusinessLayer.Enums.ProductType.Goods ||
                                           ProductInfo.ProductTypeExt == Sage.PL.HandelBusinessLayer.Enums.ProductType.Kit;
                    // On type PZ the price is the last purchase price scaled to the position unit.
                    // For example, 2.50 per evidence unit with a factor of 4 gives 10.000000.
                    if (MasterViewModel.DocumentType.Type == DocumentTypeEnum.PZ)
                        Price = Math.Round(productInfo.LastPurchasePrice * ConversionFactor, 6,
                            MidpointRounding.AwayFromZero);
                    else if (!MasterViewModel.IsIssued)
                    {
                        // Non-issued non-PZ documents take their reservation type from the master
                        // before reserving. Issued ones only check available stock.
                        var reservationType = (MasterViewModel as InventoryDocumentMasterViewModel)?.DocumentReservationType;
                        ReservationType = reservationType.Value;
                        UpdateProductReservation();
                    }
                    else
                        CheckInventoryState();

                    ValidateAll();
                }

                // On PZ the settlements are rebuilt, so the new single delivery reflects the
                // current quantity, price and value.
                if (MasterViewModel.DocumentType.Type == DocumentTypeEnum.PZ)
                    ReLoadInventoryPositionSettlements();

                OnProductSet();

                OnPropertyChanged(nameof(ProductId));
                OnPropertyChanged(nameof(ProductInfo));
                OnPropertyChanged(nameof(UnitsOfMeasurement));
            }
        }


        /// <summary>
        /// Tells other parts, through SignalManager if one is set, that this position's product was
        /// assigned. Nothing is published when SignalManager is null.
        /// </summary>
        private void OnProductSet()
        {
            SignalManager?.Publish(new PositionProductSetEvent(this));
        }

        private string productDescription;
        [DirtyCheck]
        public string ProductDescription
        {
            get => productDescription;
            set
            {
                if (productDescription == value) return;
                productDescription = value;
                OnPropertyChanged(nameof(ProductDescription));
            }
        }

        private string unitOfMeasurement;
        [DirtyCheck]
        public string UnitOfMeasurement
        {
            get => unitOfMeasurement;
            set
            {
                // Changes are ignored until OnInitialize has run. This is why the constructor and
                // InitializeDefaultProperties order matters.
                if (unitOfMeasurement == value || !IsInitialized) return;
                // The evidence quantity is captured before ConversionFactor recomputes it.
                // CheckInventoryState then treats the old amount as already reserved and only
                // checks the increase.
                var evQuantity = EvidenceQuantity;
                unitOfMeasurement = value;
                if (ProductId != null && ProductInfo != null)
                    ConversionFactor = ProductInfo.GetUoMConversionFactor(unitOfMeasurement);
                else
                {
                    // Without a product, both units are the same and the factor is 1.
                    evidenceUnitOfMeasurement = unitOfMeasurement;
                    ConversionFactor = 1;
                }
                OnPropertyChanged(nameof(UnitOfMeasurement));
                // PZ positions take stock in, so they need neither reservation nor a stock check.
                if (MasterViewModel.DocumentType.Type == DocumentTypeEnum.PZ)
                    return;
                if (!MasterViewModel.IsIssued)
                    UpdateProductReservation();
                else 
                    CheckInventoryState(evQuantity);
            }
        }

        /// <summary>
        /// Setting the factor keeps Quantity fixed and recomputes the evidence quantity. For
        /// example, Quantity 3 and factor 2.5 give 7.5. No notification is raised for
        /// EvidenceQuantity here.
        /// </summary>
        public decimal ConversionFactor
        {
            get => conversionFactor;
            set
            {
                if (conversionFactor == value) return;
                conversionFactor = value;
                evidenceQuantity = Math.Round(quantity * ConversionFactor, 4, MidpointRounding.AwayFromZero);
                OnPropertyChanged(nameof(ConversionFactor));
            }
        }

        private string evidenceUnitOfMeasurement;
        public string EvidenceUnitOfMeasurement
        {
            get => evidenceUnitOfMeasurement;
            set
            {
                // Like UnitOfMeasurement, this ignores assignments before initialization.
                if (evidenceUnitOfMeasurement == value || !IsInitialized) return;
                evidenceUnitOfMeasurement = value;
                OnPropertyChanged(nameof(EvidenceUnitOfMeasurement));
            }
        }


        [DirtyCheck]
        [GreaterThanZero(ErrorMessageFormatKey = "Validation_PositionQuantityZero")]
        public decimal Quantity
        {
            get => quantity;
            set
            {
                // Zero or negative input is dropped silently, so the position always keeps a
                // positive quantity once set through here. The GreaterThanZero attribute reports
                // the error for validation.
                if (value <= 0) return;
                if (quantity != value)
                {
                    decimal evQuantity = EvidenceQuantity;
                    quantity = value;
                    // Evidence quantity and net value are derived from the new quantity. For
                    // example, quantity 2, factor 2.5 and price 1.235 give evidence 5 and net
                    // 2.47.
                    evidenceQuantity = Math.Round(quantity*ConversionFactor, 4, MidpointRounding.AwayFromZero);
                    valueNet = Math.Round(price*quantity, 2, MidpointRounding.AwayFromZero);
                    OnPropertyChanged(nameof(Quantity));
                    OnPropertyChanged(nameof(EvidenceQuantity));
                    OnPropertyChanged(nameof(ValueNet));
                    // On PZ, settlement quantities are trimmed or grown to match the new evidence
                    // quantity. On other types this returns immediately.
                    AssignSettlementsQuantity(EvidenceQuantity);
                    if (MasterViewModel.DocumentType.Type != DocumentTypeEnum.PZ)
                    {
                        if (!MasterViewModel.IsIssued)
                            UpdateProductReservation();
                        else
                            CheckInventoryState(evQuantity);
                    }

                    // Revalidation picks up any reservation status stored by
                    // UpdateProductReservation or CheckInventoryState.
                    ValidateAll();
                }
            }
        }

        /// <summary>
        /// Converts back to position units through the Quantity setter, which recomputes
        /// evidenceQuantity from the rounded quantity. For example, entering 10 with factor 2.5
        /// sets Quantity 4 and evidence 10 again.
        /// </summary>
        public decimal EvidenceQuantity
        {
            get => evidenceQuantity;
            set
            {
                if (value <= 0) return;
                if (evidenceQuantity == value) return;
                evidenceQuantity = value;
                Quantity = Math.Round(evidenceQuantity / ConversionFactor, 4, MidpointRounding.AwayFromZero);
                OnPropertyChanged(nameof(EvidenceQuantity));
            }
        }

        private decimal price;
        [DirtyCheck]
        public decimal Price
        {
            get => price;
            set
            {
                if (price != value)
                {
                    price = value;
                    // Net value follows price times quantity, rounded to 2 places. Settlement
                    // prices on PZ are updated per evidence unit.
                    valueNet = Math.Round(price*quantity, 2, MidpointRounding.AwayFromZero);
                    AssignNewPriceToDeliveries(EvidencePrice);
                    OnPropertyChanged(nameof(Price));
                    OnPropertyChanged(nameof(ValueNet));
                }
            }
        }

        /// <summary>
        /// Price per evidence unit. For example, a price of 10 per position unit with factor 4
        /// gives 2.5.
        /// </summary>
        public decimal EvidencePrice => Math.Round(price / ConversionFactor, 6, MidpointRounding.AwayFromZero);

        private decimal valueNet;
        /// <summary>
        /// Entering a net value back-computes the unit price without rounding. For example, 10 over
        /// quantity 3 gives 3.333… instead of a rounded price.
        /// </summary>
        public decimal ValueNet
        {
            get => valueNet;
            set
            {
                if (valueNet != value)
                {
                    valueNet = value;
                    price = valueNet/quantity;
                    AssignNewPriceToDeliveries(EvidencePrice);
                    OnPropertyChanged(nameof(ValueNet));
                    OnPropertyChanged(nameof(Price));
                }
            }
        }

        private string accountingPattern;
        [DirtyCheck]
        public string AccountingPattern
        {
            get => accountingPattern;
            set
            {
                if (accountingPattern == value) return;
                accountingPattern = value;
            }
        }

        private ReservationType reservationType;
        [DirtyCheck]
        public ReservationType ReservationType
        {
            get => reservationType;
            set
            {
                if (reservationType == value) return;
                reservationType = value;
            }
        }

        private ProductSaleMethod settlementMethod;

        /// <summary>
        /// Read-only to callers. It is set from the DTO in the constructor or from the product in
        /// ProductId.
        /// </summary>
        public ProductSaleMethod SettlementMethod => settlementMethod;
   

        public dynamic DynamicFields { get; set; }

        /// <summary>
        /// Appends a new position DTO to the document's Positions list rather than updating an
        /// existing entry. The product code comes from the current product info, not from the
        /// productCode field.
        /// </summary>
        protected override void OnCollectData(IInventoryDocumentDTO dto)
        {
            base.OnCollectData(dto);
            var inventoryPositions = dto.Positions;
            var dynamicFields = DynamicFields;
            var newPosition = new InventoryPositionDTO()
            {
                Id = Id,
                Guid = Guid,
                OrdinalNumber = OrdinalNumber,
                ProductId = this.ProductId,
                ProductCode = this.ProductInfo?.Shortcut,
                ProductDescription = ProductDescription,
                UnitOfMeasurement = UnitOfMeasurement,
                EvidenceUnitOfMeasurement = EvidenceUnitOfMeasurement,
                Quantity = Quantity,
                EvidenceQuantity = EvidenceQuantity,
                ValueNet = ValueNet,
                Price = Price,
                ReservationType = (short)ReservationType,
                AccountingPattern = AccountingPattern,
                SettlementMethod = (short)SettlementMethod,
                DynamicFields = dynamicFields ?? new System.Dynamic.ExpandoObject(),
                InventoryPositionSettlements = this.InventoryPositionSettlements
            };

            inventoryPositions.Add(newPosition);
        }

        /// <summary>
        /// Uses the cached product info when its id matches and fetches otherwise. A null id clears
        /// the cache.
        /// </summary>
        public IDocumentProductInfoDTO ProductInfo => GetProductInfo(productId);

        public IDocumentProductInfoDTO GetProductInfo(int? productId)
        {
            // The cache is refreshed only on a miss or an id change. A null result from the
            // service is cached as null and fetched again on the next call.
            if(productInfo == null || productInfo.Id != productId)
            {
                if(productId is null)
                {
                    productInfo = null;
                }
                else
                {
                    productInfo = relatedDataInfoService?.GetDocumentProductInfoDTO(productId.Value);
                }
            }

            return productInfo;
        }

        /// <summary>
        /// Rejects products of type Service, returning a message with the product shortcut. Any
        /// other type is accepted with a null message.
        /// </summary>
        public bool MayUseProduct(int productId, out string errorMessage)
        {
            var productInfo = GetProductInfo(productId);
            if (productInfo.ProductType == Sage.PL.HandelBusinessLayer.Enums.ProductType.Service)
            {
                errorMessage = "Towar o kodzie '" + productInfo.Shortcut + "' jest usługą";
                return false;
            }

            errorMessage = null;
            return true;
        }

        private string productName;
        public string ProductName
        {
            get => productName;
            set
            {
                if (productName != value)
                {
                    productName = value;
                    OnPropertyChanged(nameof(ProductName));
                }
            }
        }

        public string ProductCode
        {
            get => productCode;
            set
            {
                if (value == productCode) return;
                productCode = value;
            }
        }

        private bool subjectToReservation;
        public bool SubjectToReservation
        {
            get => subjectToReservation;
            set
            {
                if (subjectToReservation != value)
                {
                    subjectToReservation = value;
                    OnPropertyChanged(nameof(SubjectToReservation));
                }
            }
        }

        private ProductType? productType;
        public ProductType? ProductType
        {
            get => productType;
            set
            {
                if (productType != value)
                {
                    productType = value;
                    OnPropertyChanged(nameof(ProductType));
                }
            }
        }

        /// <summary>
        /// With a product, only that product's units are offered. Otherwise all active units from
        /// the repository are offered, or null when no repository was injected.
        /// </summary>
        public List<string> UnitsOfMeasurement => ProductInfo != null
        ? productInfo.UnitsOfMeasurement
        : UoMRepository?.GetAll().Where(u => u.IsActive).Select(u => u.Shortcut).ToList();


        /// <summary>
        /// Assigning settlements on PZ, or on RW with partial reservation, resets the evidence
        /// quantity to their non-quantitative total. This happens unless the value is null or the
        /// master marks positions as not editable. A zero total is ignored by the EvidenceQuantity
        /// setter.
        /// </summary>
        public IList<IInventoryPositionSettlementDTO> InventoryPositionSettlements
        {
            get => inventoryPositionSettlements;
            set
            {
                if (inventoryPositionSettlements != value)
                {
                    inventoryPositionSettlements = value;
                    if (MasterViewModel.DocumentType.Type == DocumentTypeEnum.PZ||
                        (MasterViewModel.DocumentType.Type == DocumentTypeEnum.RW && ReservationType == ReservationType.Partial))
                    {
                        if (IsInventoryPositionSettlementsLoaded &&
                            !((MasterViewModel as InventoryDocumentMasterViewModel).AreDocumentPositionsNotEditable))
                            EvidenceQuantity = inventoryPositionSettlements.Where(s => !s.WarehouseDelivery.IsQuantitativeReservation).Sum(s => s.Quantity);
                    }

                    OnPropertyChanged(nameof(InventoryPositionSettlements));
                }
            }
        }

        /// <summary>
        /// Only on PZ. It rewrites each settlement's delivery price to the given evidence price and
        /// recomputes the settlement value. For example, quantity 4 at 2.5 gives 10.00.
        /// </summary>
        public void AssignNewPriceToDeliveries(decimal newPrice)
        {
            if (MasterViewModel.DocumentType.Type != DocumentTypeEnum.PZ)
                return;

            if (inventoryPositionSettlements == null)
                return;

            foreach (var item in inventoryPositionSettlements)
            {
                item.WarehouseDelivery.Price = newPrice;
                item.Value = Math.Round(item.Quantity * newPrice, 2, MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// Makes the non-quantitative settlement quantities add up to assignQuantity on editable PZ
        /// documents. Reductions are taken from the last settlements first. Increases all go to the
        /// last positive settlement. It returns false only when no settlement with a positive
        /// quantity is left to adjust.
        /// </summary>
        public bool AssignSettlementsQuantity(decimal assignQuantity)
        {
            if (MasterViewModel.DocumentType.Type != DocumentTypeEnum.PZ)
                return true;

            if (MasterViewModel.IsReadOnly)
                return true;

            // Unloaded or empty settlements count as success, so callers need no special case.
            if (!IsInventoryPositionSettlementsLoaded ||
                inventoryPositionSettlements.Count <= 0)
                return true;

            var assigned = inventoryPositionSettlements.Where(s => !s.WarehouseDelivery.IsQuantitativeReservation)
                                                 .Sum(s => s.Quantity);
            if (assigned > assignQuantity)
            {
                var toDecrease = assigned - assignQuantity;
                // A reduction walks backwards. For example, with settlements 6 and 4 and a target
                // of 3, the 4 drops to 0, leaving 3 to remove. The 6 then becomes 3.
                while (toDecrease > 0)
                {
                    var settlement = inventoryPositionSettlements.Where(s => !s.WarehouseDelivery.IsQuantitativeReservation && s.Quantity > 0)
                                                                 .LastOrDefault();
                    if (settlement == null)
                        return false;
                    if (settlement.Quantity >= toDecrease)
                    {
                        settlement.Quantity -= toDecrease;
                        toDecrease = 0;
                    }
                    else
                    {
                        toDecrease -= settlement.Quantity;
                        settlement.Quantity = 0;
                    }

                    // Each adjusted settlement is revalued at the current evidence price.
                    settlement.Value = Math.Round(settlement.Quantity * EvidencePrice, 2, MidpointRounding.AwayFromZero);
                }
            }
            else if (assigned < assignQuantity)
            {

                // The whole increase lands on one settlement. With 6 and 4 and a target of 12, the
                // last becomes 6.
                var toIncrease = assignQuantity - assigned;
                var settlement = inventoryPositionSettlements.Where(s => !s.WarehouseDelivery.IsQuantitativeReservation && s.Quantity > 0)
                                                                .LastOrDefault();

                if (settlement == null)
                    return false;
                settlement.Quantity += toIncrease;
                settlement.Value = Math.Round(settlement.Quantity * EvidencePrice, 2, MidpointRounding.AwayFromZero);
            }
            return true;
        }

        /// <summary>
        /// Null means "not loaded yet". An empty list counts as loaded.
        /// </summary>
        public bool IsInventoryPositionSettlementsLoaded => inventoryPositionSettlements != null;

        public void ReLoadInventoryPositionSettlements()
        {
            // Clearing first is required, because LoadInventoryPositionSettlements returns at once
            // when a list is present.
            inventoryPositionSettlements = null;
            LoadInventoryPositionSettlements();
        }

        private IList<IInventoryPositionSettlementDTO> inventoryPositionSettlements;
        /// <summary>
        /// Loads settlements once, in one of three ways. A saved position reads stored settlements,
        /// or reservation settlements merged with any reservation cart. A new PZ position gets a
        /// single fresh delivery. A new position of any other type takes only cart reservations. On
        /// RW it finally drops settlements whose delivery belongs to another inventory than the
        /// master's.
        /// </summary>
        private void LoadInventoryPositionSettlements()
        {
            if (inventoryPositionSettlements != null)
                return;
            var master = MasterViewModel as InventoryDocumentMasterViewModel;

            if (Id != null && Id > 0)
            {
                // Issued documents and PZ documents read their stored settlements. Non-issued
                // other types read reservation settlements instead.
                if (MasterViewModel.IsIssued || MasterViewModel.DocumentType.Type == DocumentTypeEnum.PZ)
                    inventoryPositionSettlements = inventoryDocumentsService.LoadPositionSettlements(Id.Value);
                else
                {
                    inventoryPositionSettlements = inventoryDocumentsService.LoadPositionReservationSettlements(Id.Value);
                    if (ReservationCartId != null && ReservationCartId.Value > 0)
                        if (inventoryPositionSettlements != null)
                        {
                            // update quantity and original quantity for existing piece of reservation from cart:
                            foreach (var cartPosition in inventoryDocumentsService.LoadCartPositionReservations(Guid))
                            {
                                // Cart reservations for a delivery already present are added onto
                                // the matching settlements, quantity and original quantity alike.
                                // Cart entries for new deliveries are appended.
                                if (inventoryPositionSettlements.Where(s => s.WarehouseDeliveryId == cartPosition.WarehouseDeliveryId).Count() > 0) // we've got position already:
                                {
                                    foreach (var pos in inventoryPositionSettlements.Where(s => s.WarehouseDeliveryId == cartPosition.WarehouseDeliveryId).ToList())
                                    {
                                        pos.Quantity += cartPosition.Quantity;
                                        pos.OriginalQuantity += cartPosition.OriginalQuantity;
                                        if (cartPosition.Quantity < 0) // don't know why it has negative sign...
                                            pos.WarehouseDelivery.AvailableQuantity -= cartPosition.Quantity;

                                    }
                                }
                                else
                                    inventoryPositionSettlements.Add(cartPosition);
                            }
                        }
                        else
                            inventoryPositionSettlements = inventoryDocumentsService.LoadCartPositionReservations(Guid);
                }
            }
            else if (MasterViewModel.DocumentType.Type == DocumentTypeEnum.PZ)
            {
                
                // The country of origin is looked up only when a contractor is set, by matching
                // the contractor's country shortcut. It stays null when none matches.
                int? countryOfOriginId = null;
                if (master.ContractorData.ContractorId != null)
                    countryOfOriginId = master.ActiveCountriesSource.FirstOrDefault(x => x.Shortcut == master.ContractorData.ContractorCountry)?.Id;

                // The new delivery starts with the whole evidence quantity and net value both in
                // stock and available. It is priced per evidence unit.
                var delivery = new WarehouseDeliveryDTO
                {
                    Id = 0,
                    InventoryId = this.InventoryId ?? 0,
                    Guid = Guid.NewGuid(),
                    Name = string.Empty,
                    Date = DateTime.Now,
                    CountryOfOriginId = countryOfOriginId,
                    IsExhausted = false,
                    IsIssued = false,
                    Price = EvidencePrice,
                    StockQuantity = EvidenceQuantity,
                    StockValue = ValueNet,
                    AvailableQuantity = EvidenceQuantity,
                    AvailableValue = ValueNet,
                    IsQuantitativeReservation = false,
                };

                var settlement = new InventoryPositionSettlementDTO
                {
                    Id = 0,
                    InventoryPositionId = Id,
                    OperationDate = DateTime.Now,
                    Quantity = EvidenceQuantity,
                    OriginalQuantity = EvidenceQuantity,
                    Value = ValueNet,
                    OriginalValue = ValueNet,
                    WarehouseDelivery = delivery
                };

                // This goes through the property setter, so the evidence quantity is reset to the
                // settlement total. Because that total equals EvidenceQuantity, nothing changes.
                InventoryPositionSettlements = new List<IInventoryPositionSettlementDTO> { settlement };
            }
            else
            {
                if (ReservationCartId != null && ReservationCartId.Value > 0)
                {
                    if (inventoryPositionSettlements != null)
                        this.inventoryPositionSettlements = this.inventoryPositionSettlements.Concat(this.inventoryDocumentsService.LoadCartPositionReservations(Guid)).ToList();
                    else
                        inventoryPositionSettlements = inventoryDocumentsService.LoadCartPositionReservations(Guid);
                }

            }

            // The RW filter uses the property, so it also applies to lists assembled in the
            // branches above.
            if (MasterViewModel.DocumentType?.Type == DocumentTypeEnum.RW && InventoryPositionSettlements != null && InventoryPositionSettlements.Count > 0)
            {
                // check inventories:
                foreach (var position in InventoryPositionSettlements.Where(p => p.WarehouseDelivery.InventoryId != master.InventoryId).ToList())
                    InventoryPositionSettlements.Remove(position);
            }
        }

        /// <summary>
        /// Ensures settlements are loaded and, on PZ, trimmed or grown to the current evidence
        /// quantity before handing them out.
        /// </summary>
        public IList<IInventoryPositionSettlementDTO> GetInventoryPositionSettlements()
        {
            if (!IsInventoryPositionSettlementsLoaded)
                LoadInventoryPositionSettlements();
            AssignSettlementsQuantity(EvidenceQuantity);
            return InventoryPositionSettlements;
        }


        /// <summary>
        /// Takes the document, reservation and message services from the master. These may be null
        /// when the master is not an InventoryDocumentMasterViewModel. It then marks the position
        /// initialized before filling defaults, so the guarded unit setter accepts them.
        /// </summary>
        protected override void OnInitialize(IDocumentBaseViewModel<IInventoryDocumentDTO> masterViewModel)
        {
            base.OnInitialize(masterViewModel);
            relatedDataInfoService = masterViewModel.RelatedDataInfoService;
            inventoryDocumentsService = (masterViewModel as InventoryDocumentMasterViewModel)?.InventoryDocumentsService;
            ReservationManager = (masterViewModel as InventoryDocumentMasterViewModel)?.ReservationManager;
            ShowMessage = (masterViewModel as InventoryDocumentMasterViewModel)?.ShowMessageService;
            // Every initialized position has a non-empty Guid. Reservation and cart lookups use
            // it.
            if (Guid.Empty == this.Guid) Guid = Guid.NewGuid();
            IsInitialized = true;
            InitializeDefaultProperties();
        }

        private void InitializeDefaultProperties()
        {
            // Name and default unit are filled from product info only when they are still empty,
            // so loaded values are never overwritten.
            if (productId.HasValue && string.IsNullOrEmpty(ProductDescription))
                this.ProductDescription = relatedDataInfoService?.GetDocumentProductInfoDTO(productId.Value)?.Name;

            if (productId.HasValue && string.IsNullOrEmpty(UnitOfMeasurement))
                this.UnitOfMeasurement = relatedDataInfoService?.GetDocumentProductInfoDTO(productId.Value)?.DefaultUnitOfMeasurement;

            // The same goods-or-kit rule as in ProductId.
            if (productId.HasValue)
                SubjectToReservation = ProductInfo.ProductTypeExt == Sage.PL.HandelBusinessLayer.Enums.ProductType.Goods ||
                               ProductInfo.ProductTypeExt == Sage.PL.HandelBusinessLayer.Enums.ProductType.Kit;
        }

        /// <summary>
        /// Shows an OK-only error box with ShowMessage. That service must have been supplied
        /// through injection or by the master.
        /// </summary>
        private void ReportError(string msg)
        {
            ShowMessage.ShowError(msg, "Lorvomex Handel", PossibleResults.OK);
        }

        /// <summary>
        /// Run on issued documents. It compares the requested increase in evidence quantity with
        /// the stock the reservation manager reports as available. It skips positions without a
        /// product, PZ documents, non-reservable positions and cases where the quantity did not
        /// grow past reservedQuantity.
        /// </summary>
        public void CheckInventoryState(decimal? reservedQuantity = null)
        {
            if (!IsInitialized
               || ProductId == null 
               || EvidenceQuantity <= (reservedQuantity ?? 0) 
               || MasterViewModel.DocumentType.Type == DocumentTypeEnum.PZ 
               || ReservationType == ReservationType.NotReservable) 
               return;
            if (ReservationManager != null)
            {
                decimal available = 0;
                // The status is reset so OnValidate only reflects the latest check.
                status = null;
                if (ReservationManager != null)
                    status = (ProductReservationStatus)ReservationManager.CheckInventoryState(this, reservedQuantity ?? 0, out available);
                else
                    status = ProductReservationStatus.InternalError(this);

                if (status != null && status.Error)
                {
                    ReportError(status.Message);
                    return;
                }
                // For example, evidence 10 with 6 already reserved and 3 available gives a
                // shortfall, since 4 > 3. The user is offered a reduction to 9 evidence units.
                if (EvidenceQuantity - (reservedQuantity ?? 0) > available)
                {
                    var message = string.Format("Nie można zarezerwować towaru '{0}' w ilości {1} {2}.\n Ilość w pozycji przekracza aktualny stan towaru w magazynie.\n\nProgram zarezerwuje towar w ilości {3} {2}.\nCzy zmniejszyć ilość towaru w pozycji do ilości dostępnej?",
                        ProductCode, Quantity, (ConversionFactor != 0 ? UnitOfMeasurement : EvidenceUnitOfMeasurement), Math.Round((available + (reservedQuantity ?? 0)) / (ConversionFactor != 0 ? ConversionFactor : 1), 4, MidpointRounding.AwayFromZero));
                    if (ShowMessage.ShowMessage(message, "Lorvomex Handel", PossibleResults.YesNo, MessageType.Information, MessageResult.OK, null) == MessageResult.Yes)
                        EvidenceQuantity = available + (reservedQuantity ?? 0); 
                }
            }
        }

        /// <summary>
        /// Creates or updates the reservation for a non-issued, non-PZ position that has a product
        /// and a reservable type. A partial reservation sends each settlement's change since the
        /// last sync. Otherwise the whole position is updated, or a quantitative reservation is
        /// created for a new position. A null evidenceQuantity is passed on to the manager as is.
        /// </summary>
        public void UpdateProductReservation(decimal? evidenceQuantity = null, bool newPosition = false)
        {
            if (!IsInitialized
               || ProductId == null
               || MasterViewModel.IsIssued
               || MasterViewModel.DocumentType.Type == DocumentTypeEnum.PZ
               || ReservationType == ReservationType.NotReservable)
                return;
            status = null;
            // The document and the position get Guids before reserving, so the manager can key a
            // reservation even before either is saved.
            if (!DocumentId.HasValue && DocumentGuid == Guid.Empty)
                (MasterViewModel as InventoryDocumentMasterViewModel).Guid = Guid.NewGuid();
            if (!Id.HasValue && Guid == Guid.Empty)
                Guid = Guid.NewGuid();
            if (ReservationManager != null)
            {
                if (IsInventoryPositionSettlementsLoaded && ReservationType == ReservationType.Partial)
                {
                    foreach (var settlement in inventoryPositionSettlements.Where(s => !s.WarehouseDelivery.IsQuantitativeReservation))
                    {
                        // Only settlements whose quantity differs from their last synced
                        // OriginalQuantity are sent to the manager.
                        if (settlement.Quantity - settlement.OriginalQuantity == 0)
                            continue;
                        status = ReservationManager.CreateReservationFromDelivery(this, settlement.WarehouseDelivery.Id, settlement.Quantity - settlement.OriginalQuantity) as ProductReservationStatus;
                        if (status != null && status.Updated)
                        {
                            // For status codes -7 and -3, the settlement quantity is reduced by
                            // the part that could not be reserved, which is Quantity minus
                            // Reserved. The original values are then synced.
                            if(status.Code == -7 
                                || status.Code == -3)
                                settlement.Quantity -= status.Quantity - status.Reserved;
                            settlement.OriginalQuantity = settlement.Quantity;
                            settlement.OriginalValue = settlement.Value;
                            // The cart id returned by the manager is kept.
                            // LoadInventoryPositionSettlements uses it to merge cart reservations.
                            ReservationCartId = status.CartId;
                        }
                    }
                }
                else
                {
                    if(newPosition && ReservationType == ReservationType.Quantitative)
                        status = ReservationManager.CreateQuantitativeReservation(this, evidenceQuantity) as ProductReservationStatus;
                    else 
                        status = ReservationManager.UpdateReservation(this, evidenceQuantity) as ProductReservationStatus; 

                    if (status != null && status.Updated)
                        ReservationCartId = status.CartId;
                }

                // A release with 0 keeps the pending-changes flag. Any positive or null quantity
                // clears it.
                if ((evidenceQuantity ?? 1) > 0)
                    inventoryPositionSettlementsChanged = false;
                
                // Tells the master to refresh settlements after a reservation attempt, whether it
                // succeeded or not.
                MasterViewModel.RefreshPositionSettlements = true;
            }
            else
                status = ProductReservationStatus.InternalError(this);
        }


        /// <summary>
        /// These members delegate document identity, numbering, issue date and category to the
        /// master, which the reservation manager reads through this position.
        /// </summary>
        public int? DocumentId => MasterViewModel.Id;
        public Guid DocumentGuid => MasterViewModel.Guid;
        public string DocumentNumber => MasterViewModel.DocumentNumber;
        public DateTime? DocumentIssueDate => MasterViewModel.IssueDate;
        public DocumentBaseTypeEnum DocumentCategory => MasterViewModel.DocumentBaseType;

        public int? PositionId => Id;
        public Guid PositionGuid => Guid;
        public int? InventoryId
        {
            get => (MasterViewModel as InventoryDocumentMasterViewModel).InventoryId;
        }

        public int? DepartmentId => null;
        public int? ReservationCartId { get; private set; }

        /// <summary>
        /// Reservations are expressed in the position unit unless the factor is zero, in which case
        /// the evidence unit is used.
        /// </summary>
        public string ReservationUnits => ConversionFactor != 0 ? UnitOfMeasurement : EvidenceUnitOfMeasurement;
        public int? ContractorId => (MasterViewModel as InventoryDocumentMasterViewModel).ContractorData?.ContractorId;
        /// <summary>
        /// Converts a reserved evidence amount to position units. For example, 10 with factor 2.5
        /// gives 4. A zero factor is treated as 1.
        /// </summary>
        public decimal ReservationQuantity(decimal reserved) => Math.Round(reserved / (ConversionFactor != 0 ? ConversionFactor : 1), 4, MidpointRounding.AwayFromZero);

        /// <summary>
        /// The last reservation status is shown on Quantity, as an error or a warning according to
        /// its category. Other categories and positions without a status add nothing before the
        /// base validation.
        /// </summary>
        protected override void OnValidate(IErrorInfoAppender errorInfoAppender)
        {
            if (status != null && Quantity > 0)
            {
                if (status.Category == Sage.PL.App.Interfaces.Enums.StatusCategory.Error ||
                    status.Category == Sage.PL.App.Interfaces.Enums.StatusCategory.Warning)
                {
                    if(status.Category == Sage.PL.App.Interfaces.Enums.StatusCategory.Error)
                        errorInfoAppender.UpdatePropertyError(nameof(Quantity), status.Message);
                    else
                        errorInfoAppender.UpdatePropertyWarning(nameof(Quantity), status.Message);
                }
            }
            base.OnValidate(errorInfoAppender);
        }


        #endregion

        /// <summary>
        /// Applies the result of the position details dialog. On RW documents that do not use the
        /// flag IsIORecUsed, a change of reservation type releases the old reservation, applies the
        /// new type and re-reserves. Settlements from the dialog are applied and synced before
        /// being cleared for reload. On other documents the type and settlements are simply taken
        /// over.
        /// </summary>
        public void ProceedWithPositionDetailsChanges(InventoryDocumentPositionPropertiesDto positionPropertiesDtoOut)
        {
            AccountingPattern = positionPropertiesDtoOut.AccountingPattern;
            
            if (this.MasterViewModel.DocumentType.Type == DocumentTypeEnum.RW && !MasterViewModel.IsIORecUsed)
            {
                // The flag stays set unless UpdateProductReservation reaches its reservation step
                // with a positive or null quantity. After a quantitative reservation just above,
                // the later sync is therefore skipped.
                inventoryPositionSettlementsChanged = true;
                if (positionPropertiesDtoOut.ReservationType != ReservationType)
                {
                    if (ReservationType != ReservationType.NotReservable && !MasterViewModel.IsIssued)
                    {
                        // Settlements are cleared before the zero release, so the release goes
                        // through the whole-position path instead of per-settlement deltas.
                        InventoryPositionSettlements = null;
                        UpdateProductReservation(0);
                    }

                    ReservationType = positionPropertiesDtoOut.ReservationType;
                    if (!MasterViewModel.IsIssued && reservationType == ReservationType.Quantitative)
                        UpdateProductReservation();
                }

                // Only a partial reservation carries settlements from the dialog. Assigning them
                // may reset the evidence quantity to their total.
                InventoryPositionSettlements = ReservationType == ReservationType.Partial
                    ? positionPropertiesDtoOut.InventoryPositionSettlements : null;
                if (IsInventoryPositionSettlementsLoaded && inventoryPositionSettlementsChanged)
                    UpdateProductReservation();
                // Clearing forces the next GetInventoryPositionSettlements call to reload from the
                // services after the reservation changes.
                InventoryPositionSettlements = null;
            }
            else
            {
                ReservationType = positionPropertiesDtoOut.ReservationType;
                InventoryPositionSettlements = ReservationType == ReservationType.Partial
                    ? positionPropertiesDtoOut.InventoryPositionSettlements : null;
            }
        }
    }
}
