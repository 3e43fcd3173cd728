/*
 * Backs the editor for one price list. Edit(id) loads the header fields, the notice and four row
 * collections (products, product kinds, contractors and contractor kinds) from the repositories;
 * the bound properties and collections are then edited; Save converts them back into a PriceList
 * entity and passes it to the repository, followed by the notice. Changes to the base class's
 * dirty state enable the save command and trigger a one-time warning when the list is already used
 * in documents. Validation combines property attributes, a name uniqueness check in the indexer
 * and four registered policies that report rows whose referenced record is missing from the lookup
 * sources. Read-only mode comes from two permission checks made after loading; it switches the
 * policies off and makes AddProducts do nothing.
 */
using Microsoft.Practices.Prism.Commands;
using Unity;
using Sage.PL.App.Interfaces.Commands;
using Sage.PL.Common.Application;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Wpf.Attributes;
using Sage.PL.Common.Wpf.Validation;
using Sage.PL.Common.Wpf.Validation.Attributes;
using Sage.PL.Common.Wpf.Validation.ErrorInformation;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Handel.BusinessLayer.Entities.Pricing;
using Sage.PL.Handel.BusinessLayer.Entities.Pricing.PriceLists;
using Sage.PL.Handel.Core.Interfaces.Repositories.Contractors;
using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
using Sage.PL.Handel.Interfaces.Repositories.Departments;
using Sage.PL.Handel.Interfaces.Repositories.Pricing;
using Sage.PL.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Sage.PL.Forte.Handel.Pricing.Module.ViewModels.PriceLists
{
    /// <summary>
    /// Widok zmodelowania pojedynczego dokumentu cennikowego
    /// </summary>
    public class PriceListMasterViewModel : DirtyCheckViewModel
    {
        #region Fields

        /// <summary>
        /// Services passed to the constructor and kept for the life of the view model. They feed
        /// the lookup sources, loading, saving, the in-use check and the permission checks.
        /// </summary>
        private IPriceListRepository priceListRepository;
        private IProductPricingRepository productPricingRepository;

        private ISellingPriceTypesRepository sellingPriceTypesRepository;
        private IProductRepository productRepository;
        private IProductKindsRepository productKindsRepository;
        private ICurrenciesRepository currenciesRepository;
        private IContractorRepository contractorRepository;
        private IContractorKindRepository contractorKindRepository;
        private IDepartmentRepository departmentRepository;
        private IShowMessage showMessageService;
        private ILoginService loginService;
        private IPermissionsManager permissionManager;
        /// <summary>
        /// Set once the in-use warning has been shown. Nothing in this class clears it, so
        /// WarnIfPrieceListInUse shows the warning at most once per instance.
        /// </summary>
        private bool isPriceListUsedWarningShowed;
        /// <summary>
        /// Created with the view model, passed to the currency, contractor and price list queries,
        /// and disposed in Dispose.
        /// </summary>
        private WorkingContext workingContext = new WorkingContext();


        #endregion

        #region Constructor

        /// <summary>
        /// Stores the services, creates the two commands and hands the four initial row collections
        /// to the base class's collection tracking. It then subscribes to IsDirtyChanged and
        /// registers the four existence policies. The collections already exist here because their
        /// fields are initialized at declaration; the collection setters later move tracking to any
        /// replacement instance.
        /// </summary>
        public PriceListMasterViewModel(IPriceListRepository priceListRepository,
                IProductPricingRepository productPricingRepository,
                ISellingPriceTypesRepository sellingPriceTypesRepository,
                IProductRepository productRepository,
                IProductKindsRepository productKindsRepository,
                ICurrenciesRepository currenciesRepository,
                IContractorRepository contractorRepository,
                IContractorKindRepository contractorKindRepository,
                IDepartmentRepository departmentRepository,
                IShowMessage showMessageService,
                ILoginService loginService,
                IPermissionsManager permissionManager)
        {

            this.priceListRepository = priceListRepository;
            this.productPricingRepository = productPricingRepository;
            this.sellingPriceTypesRepository = sellingPriceTypesRepository;
            this.productRepository = productRepository;
            this.productKindsRepository = productKindsRepository;
            this.currenciesRepository = currenciesRepository;
            this.contractorRepository = contractorRepository;
            this.contractorKindRepository = contractorKindRepository;
            this.departmentRepository = departmentRepository;
            this.showMessageService = showMessageService;
            this.loginService = loginService;
            this.permissionManager = permissionManager;

            // Save is enabled only while IsDirty is true, and cancel is always enabled. Both are
            // re-evaluated from the IsDirtyChanged handler, which is subscribed below.
            this.saveCommand = new DelegateCommand(OnSaveExecuted, CanExecuteSave);
            this.cancelCommand = new DelegateCommand(OnCancelEexecuted, CanExecuteCancel);

            TrackIsObservableCollectionDirty(productPrices);
            TrackIsObservableCollectionDirty(productKindPrices);
            TrackIsObservableCollectionDirty(contractors);
            TrackIsObservableCollectionDirty(contractorKinds);

            // Every change of the dirty state runs the in-use warning check and refreshes the
            // enabled state of both commands.
            IsDirtyChanged += PriceListMasterViewModel_IsDirtyChanged;

            // Each policy returns null when the view model is read-only or when a single named
            // property is validated, so it contributes only when the whole object is validated.
            RegisterValidationPolicy(ProductExistsPolicy);
            RegisterValidationPolicy(ProductKindExistsPolicy);
            RegisterValidationPolicy(ContractorExistsPolicy);
            RegisterValidationPolicy(ContractorKindExistsPolicy);
        }

        /// <summary>
        /// Reports each contractor kind row whose ContractorKindId is positive but absent from
        /// ContractorKindsSource. Rows with an id of 0 or less are skipped. Example: rows with ids
        /// 2 and 9, checked against a source holding 1 and 2, give exactly one error, for kind 9.
        /// The result is an empty list, not null, when the rows are all valid.
        /// </summary>
        private List<ValidationErrorInfo> ContractorKindExistsPolicy(ViewModelBase viewModel, string propertyName)
        {
            if (this.IsReadOnly)
            {
                // A list opened without edit rights therefore never shows existence errors from
                // this policy.
                return null;
            }

            // Do not use complex validation
            if (!String.IsNullOrEmpty(propertyName))
            {
                return null;
            }

            // From here on propertyName is null or empty, and each error created below carries
            // that value as its PropertyName.
            List<ValidationErrorInfo> results = new List<ValidationErrorInfo>();
            if (this.ContractorKinds != null)
            {
                // The filter is deferred and runs when the foreach enumerates it. The source ids
                // are queried inside the lambda, once for each row being tested.
                var invalidPositions = this.ContractorKinds.Where(pr => pr.ContractorKindId > 0 &&
                                                    !this.ContractorKindsSource.Select(p => p.Id).Contains(pr.ContractorKindId));
                string message = null;
                foreach (var invalidPosition in invalidPositions)
                {
                    // The stored kind name is preferred; when it is empty, the message falls back
                    // to the numeric id.
                    if (!string.IsNullOrEmpty(invalidPosition.ContractorKindName))
                    {
                        message = string.Format("Rodzaj kontrahenta {0} został usunięty z kartoteki", invalidPosition.ContractorKindName);
                    }
                    else
                    {
                        message = string.Format("Rodzaj kontrahenta o identyfikatorze {0} został usunięty z kartoteki", invalidPosition.ContractorKindId);
                    }

                    ValidationErrorInfo validationInfo = new ValidationErrorInfo()
                    {
                        Message = message,
                        Severity = ErrorSeverity.Error,
                        PropertyName = propertyName
                    };
                    results.Add(validationInfo);
                }
            }

            return results;
        }

        /// <summary>
        /// Uses the same scheme for contractor rows, checked against ContractorsSource. That source
        /// only holds active contractors and leaves out the anonymized entry, so a row pointing to
        /// an inactive contractor also gets the "removed" message. Example: a row with ContractorId
        /// 15, whose contractor has Active set to false, produces one error naming contractor 15 by
        /// its shortcut or id.
        /// </summary>
        private List<ValidationErrorInfo> ContractorExistsPolicy(ViewModelBase viewModel, string propertyName)
        {
            if (this.IsReadOnly)
            {
                return null;
            }

            // Do not use complex validation
            if (!String.IsNullOrEmpty(propertyName))
            {
                return null;
            }

            List<ValidationErrorInfo> results = new List<ValidationErrorInfo>();

            if (this.Contractors != null)
            {
                var invalidPositions = this.Contractors.Where(pr => pr.ContractorId > 0 &&
                    !this.ContractorsSource.Select(p => p.Id).Contains(pr.ContractorId));
                string message = null;
                foreach (var invalidPosition in invalidPositions)
                {
                    // The contractor shortcut, not the full name, serves as the label in the
                    // message.
                    if (!string.IsNullOrEmpty(invalidPosition.ContractorShortcut))
                    {
                        message = string.Format("Kontrahent {0} został usunięty z kartoteki", invalidPosition.ContractorShortcut);
                    }
                    else
                    {
                        message = string.Format("Kontrahent o identyfikatorze {0} został usunięty z kartoteki", invalidPosition.ContractorId);
                    }

                    ValidationErrorInfo validationInfo = new ValidationErrorInfo()
                    {
                        Message = message,
                        Severity = ErrorSeverity.Error,
                        PropertyName = propertyName
                    };
                    results.Add(validationInfo);
                }
            }

            return results;
        }

        /// <summary>
        /// Uses the same scheme for product kind price rows, checked against ProductKindsSource.
        /// That source returns every kind from the repository without an activity filter. Rows with
        /// ProductKindId 0 or less are skipped, as in the two policies above.
        /// </summary>
        private List<ValidationErrorInfo> ProductKindExistsPolicy(ViewModelBase viewModel, string propertyName)
        {
            if (this.IsReadOnly)
            {
                return null;
            }

            // Do not use complex validation
            if (!String.IsNullOrEmpty(propertyName))
            {
                return null;
            }

            List<ValidationErrorInfo> results = new List<ValidationErrorInfo>();
            if (this.ProductKindPrices != null)
            {
                var invalidPositions = this.ProductKindPrices.Where(pr => pr.ProductKindId > 0 &&
                    !this.ProductKindsSource.Select(p => p.Id).Contains(pr.ProductKindId));
                string message = null;
                foreach (var invalidPosition in invalidPositions)
                {
                    if (!string.IsNullOrEmpty(invalidPosition.ProductKindName))
                    {
                        message = string.Format("Rodzaj towaru {0} został usunięty z kartoteki", invalidPosition.ProductKindName);
                    }
                    else
                    {
                        message = string.Format("Rodzaj towaru o identyfikatorze {0} został usunięty z kartoteki", invalidPosition.ProductKindId);
                    }

                    ValidationErrorInfo validationInfo = new ValidationErrorInfo()
                    {
                        Message = message,
                        Severity = ErrorSeverity.Error,
                        PropertyName = propertyName
                    };
                    results.Add(validationInfo);
                }
            }

            return results;
        }

        /// <summary>
        /// Reports product price rows whose product is not in ProductsSource. Unlike the other
        /// three policies, a row with ProductId 0 or less is reported as well, so a row without a
        /// chosen product yields an error. ProductsSource leaves out items whose ItemType is
        /// "zestaw", so a row holding such an item is reported too.
        /// </summary>
        private List<ValidationErrorInfo> ProductExistsPolicy(ViewModelBase viewModel, string propertyName)
        {
            if (this.IsReadOnly)
            {
                return null;
            }

            // Do not use complex validation
            if (!String.IsNullOrEmpty(propertyName))
            {
                return null;
            }

            List<ValidationErrorInfo> results = new List<ValidationErrorInfo>();
            if (this.ProductPrices != null)
            {
                // The valid ids are read into a list once per validation pass, and each row is
                // tested against that list in memory.
                List<int> actualProductsIds = this.ProductsSource.Select(p => p.Id).ToList();
                foreach (var pr in this.ProductPrices)
                {
                    if (pr.ProductId <= 0 || !actualProductsIds.Contains(pr.ProductId))
                    {
                        string message = null;
                        if (!string.IsNullOrEmpty(pr.ProductShortcut))
                        {
                            message = string.Format("Towar {0} został usunięty z kartoteki", pr.ProductShortcut);
                        }
                        else
                        {
                            message = string.Format("Towar o identyfikatorze {0} został usunięty z kartoteki", pr.ProductId);
                        }

                        ValidationErrorInfo validationInfo = new ValidationErrorInfo()
                        {
                            Message = message,
                            Severity = ErrorSeverity.Error,
                            PropertyName = propertyName
                        };

                        results.Add(validationInfo);
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Shows a warning that edits will not reach documents already using this list. The
        /// repository is asked only for a saved list (Id above 0), only while no load is running,
        /// and only until the warning has been shown once. When the list is not used, the query is
        /// repeated on the next call.
        /// </summary>
        private void WarnIfPrieceListInUse()
        {
            if (this.Id > 0 && !isPriceListUsedWarningShowed && !isLoadingData)
            {
                if (this.priceListRepository.IsPriceListUsed(this.Id))
                {
                    this.showMessageService.ShowWarning(string.Format("UWAGA! Cennik '{0}' został użyty w dokumencie.\nWprowadzone zmiany nie zostaną uwzględnione w pozycjach dokumentów wykorzystujących podany cennik.", this.Name), null);
                    this.isPriceListUsedWarningShowed = true;
                }
            }
        }

        #region Event handlers

        /// <summary>
        /// Raised by the base class when IsDirty changes. The first edit of a used list therefore
        /// shows the warning. The save button follows IsDirty because CanExecuteSave reads it.
        /// </summary>
        private void PriceListMasterViewModel_IsDirtyChanged(object arg1, bool arg2)
        {
            WarnIfPrieceListInUse();
            saveCommand.RaiseCanExecuteChanged();
            cancelCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Sets IsDirty regardless of which property of the sender changed.
        /// </summary>
        private void CollectionItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.IsDirty = true;
        }

        #endregion

        #endregion

        #region Entities

        /// <summary>
        /// Typy cen sprzedaży
        /// </summary>
        private List<SellingPriceType> sellingPriceTypes;
        /// <summary>
        /// Loaded from the repository on first read and cached after that. Reload clears the cache
        /// so the next read fetches the active types again. The order of this list fixes the order
        /// of the price cells in every row built by the Initialize methods.
        /// </summary>
        public List<SellingPriceType> SellingPriceTypes
        {
            get
            {
                if (this.sellingPriceTypes == null)
                {
                    this.sellingPriceTypes = this.sellingPriceTypesRepository.GetActiveSelingPriceTypes();
                }

                return this.sellingPriceTypes;
            }
        }

        /// <summary>
        /// Builds a new query on each read. Items whose ItemType is "zestaw" are left out; these
        /// are the same ids that CleanProductIdsFromDuplicatesAndSets strips from AddProducts
        /// input.
        /// </summary>
        public IQueryable<Sage.PL.Handel.Core.Interfaces.DTO.Products.ProductsShort> ProductsSource
        {
            get { return this.productRepository.GetProductsShortIQueryable().Where(p => p.ItemType != "zestaw"); }
        }

        /// <summary>
        /// Returns active products plus any product already on the list. A row whose product was
        /// deactivated after it was added therefore still finds its product in this source.
        /// </summary>
        public IQueryable<Sage.PL.Handel.Core.Interfaces.DTO.Products.ProductsShort> ActiveAndInUseProcutsSource
        {
            get { return this.productRepository.GetProductsShortIQueryable().Where(p => p.ItemType != "zestaw" && (p.IsActive == true || this.ProductsIds.Contains(p.Id))); }
        }

        /// <summary>
        /// Loads every product kind from the repository on each read and wraps the result as a
        /// queryable. ProductKindExistsPolicy uses it as its reference set.
        /// </summary>
        public IQueryable<HandelBusinessLayer.Entities.Products.ProductKind> ProductKindsSource
        {
            get { return this.productKindsRepository.GetAll().AsQueryable(); }
        }

        /// <summary>
        /// Ids of the current product rows, recomputed from ProductPrices on every read.
        /// </summary>
        private List<int> ProductsIds
        {
            get
            {
                return ProductPrices.Select(p => p.ProductId).ToList();
            }
        }

        /// <summary>
        /// Only currencies with IsActive set to true, queried through the shared working context.
        /// </summary>
        public IQueryable<HandelBusinessLayer.Entities.Currency> CurrenciesSource
        {
            get
            {
                return this.currenciesRepository.GetIQueryable(this.workingContext).Where(c => c.IsActive == true);
            }
        }

        /// <summary>
        /// Only active contractors, minus the entry whose name is exactly "OSOBA ZANONIMIZOWANA".
        /// It is also the reference set for ContractorExistsPolicy.
        /// </summary>
        public IQueryable<Sage.PL.Handel.Core.Interfaces.DTO.Contractors.ContractorsShort> ContractorsSource
        {
            get { return this.contractorRepository.GetContractorsShortIQueryable(this.workingContext).Where(c => c.Active == true && c.Name != "OSOBA ZANONIMIZOWANA"); }
        }

        public IQueryable<Sage.PL.Handel.Core.Interfaces.DTO.Contractors.ContractorKind> ContractorKindsSource
        {
            get { return this.contractorKindRepository.GetAll().AsQueryable(); }
        }

        /// <summary>
        /// Departments assigned to the logged-in user, active only and ordered by Shortcut. It
        /// needs loginService.CurrentUser to be set whenever it is read.
        /// </summary>
        public IQueryable<Sage.PL.Handel.BusinessLayer.Entities.Department> DepartmentsSource
        {
            get
            {
                return this.departmentRepository.GetAllUserDepartments(this.loginService.CurrentUser.Id).Where(d => d.IsActive).OrderBy(d => d.Shortcut).AsQueryable();
            }
        }

        private int id;

        /// <summary>
        /// An Id of 0 stands for a list that has not been saved yet. The private setter is used
        /// only by Edit and by Save, after the repository returns the stored id. Each change also
        /// refreshes HeaderInfo.
        /// </summary>
        [DirtyCheck]
        public int Id
        {
            get
            {
                return this.id;
            }
            private set
            {
                if (this.id != value)
                {
                    this.id = value;
                    OnPropertyChanged("Id");
                    OnPropertyChanged("HeaderInfo");
                }
            }
        }

        private short tag;

        [DirtyCheck]
        public short Tag
        {
            get
            {
                return this.tag;
            }
            set
            {
                if (this.tag != value)
                {
                    this.tag = value;
                    OnPropertyChanged("Tag");
                }
            }
        }

        /// <summary>
        /// Starts as an empty string rather than null. IsPriceListNameUnique treats an empty name
        /// as unique, so an empty name gets no duplicate message from the indexer.
        /// </summary>
        private string name = "";

        [DirtyCheck]
        [Required(ErrorMessage = "Nazwa cennika nie może być pusta")]
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                if (this.name != value)
                {
                    this.name = value;
                    OnPropertyChanged("Name");
                    OnPropertyChanged("HeaderInfo");
                }
            }
        }

        /// <summary>
        /// Starts as null, unlike Name.
        /// </summary>
        private string description;

        [DirtyCheck]
        [Required(ErrorMessage = "Opis cennika nie może być pusty")]
        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                if (description != value)
                {
                    description = value;
                    OnPropertyChanged("Description");
                }
            }
        }

        private bool isActive = true;

        [DirtyCheck]
        public bool IsActive
        {
            get
            {
                return isActive;
            }
            set
            {
                if (isActive != value)
                {
                    isActive = value;
                    OnPropertyChanged("IsActive");
                }
            }
        }

        private DateTime? dateFrom;

        [DirtyCheck]
        public DateTime? DateFrom
        {
            get
            {
                return dateFrom;
            }
            set
            {
                if (dateFrom != value)
                {
                    dateFrom = value;
                    OnPropertyChanged("DateFrom");
                }
            }
        }

        private DateTime? dateTo;

        [DirtyCheck]

        public DateTime? DateTo
        {
            get
            {
                return dateTo;
            }
            set
            {
                if (dateTo != value)
                {
                    dateTo = value;
                    OnPropertyChanged("DateTo");
                }
            }
        }

        /// <summary>
        /// Decides the currency given to new price cells: "%" for Discount and an empty string
        /// otherwise. A new list starts as Price.
        /// </summary>
        PriceListType type = PriceListType.Price;

        [DirtyCheck]
        public PriceListType Type
        {
            get
            {
                return type;
            }
            // A change is refused while any product or product kind rows exist. In that case a
            // message names what blocks it, and the property keeps its old value without raising a
            // change notification.
            set
            {
                if (type != value)
                {
                    // The three branches only choose the message: both kinds of rows present, only
                    // product rows, or only product kind rows.
                    if (this.ProductPrices.Count() > 0 && this.ProductKindPrices.Count() > 0)
                    {
                        showMessageService.ShowMessage("Nie można zmienić rodzaju cennika ponieważ istnieją powiązane towary i rodzaje towarów.", null);
                        return;
                    }
                    else if (this.ProductPrices.Count() > 0)
                    {
                        showMessageService.ShowMessage("Nie można zmienić rodzaju cennika ponieważ istnieją powiązane towary", null);
                        return;
                    }
                    else if (this.ProductKindPrices.Count() > 0)
                    {
                        showMessageService.ShowMessage("Nie można zmienić rodzaju cennika ponieważ istnieją powiązane rodzaje towarów.", null);
                        return;
                    }

                    type = value;
                    OnPropertyChanged("Type");
                }
            }
        }

        /// <summary>
        /// A new list applies to all contractors until this is changed.
        /// </summary>
        bool isForAllContractors = true;

        [DirtyCheck]
        public bool IsForAllContractors
        {
            get
            {
                return isForAllContractors;
            }
            set
            {
                if (isForAllContractors != value)
                {
                    isForAllContractors = value;
                    OnPropertyChanged("IsForAllContractors");
                }
            }
        }

        /// <summary>
        /// Defaults for a new list are priority 5, the LowestPrice connection type and a minimum
        /// combined priority of 5. Reload overwrites all three for an existing list.
        /// </summary>
        short priority = 5;

        [DirtyCheck]
        public short Priority
        {
            get
            {
                return priority;
            }
            set
            {
                if (priority != value)
                {
                    priority = value;
                    OnPropertyChanged("Priority");
                }
            }
        }

        PriceListsConnectionType priceListsConnectionType = PriceListsConnectionType.LowestPrice;

        [DirtyCheck]
        public PriceListsConnectionType PriceListsConnectionType
        {
            get
            {
                return priceListsConnectionType;
            }
            set
            {
                if (priceListsConnectionType != value)
                {
                    priceListsConnectionType = value;
                    OnPropertyChanged("PriceListsConnectionType");
                }
            }
        }

        private short minPriorityForCombinedPriceLists = 5;

        [DirtyCheck]
        public short MinPriorityForCombinedPriceLists
        {
            get
            {
                return minPriorityForCombinedPriceLists;
            }
            set
            {
                if (minPriorityForCombinedPriceLists != value)
                {
                    minPriorityForCombinedPriceLists = value;
                    OnPropertyChanged("MinPriorityForCombinedPriceLists");
                }
            }
        }

        /// <summary>
        /// This flag and the seven day flags below are copied to and from the entity unchanged. The
        /// day flags start as true for a new list.
        /// </summary>
        bool isValidInSpecificWeekDays;
        [DirtyCheck]
        public bool IsValidInSpecificWeekDays
        {
            get { return isValidInSpecificWeekDays; }
            set
            {
                if (isValidInSpecificWeekDays != value)
                {
                    isValidInSpecificWeekDays = value;
                    OnPropertyChanged("IsValidInSpecificWeekDays");
                }
            }
        }

        bool isValidOnMonday = true;
        [DirtyCheck]
        public bool IsValidOnMonday
        {
            get { return isValidOnMonday; }
            set
            {
                if (isValidOnMonday != value)
                {
                    isValidOnMonday = value;
                    OnPropertyChanged("IsValidOnMonday");
                }
            }
        }

        bool isValidOnTuesday = true;
        [DirtyCheck]
        public bool IsValidOnTuesday
        {
            get { return isValidOnTuesday; }
            set
            {
                if (isValidOnTuesday != value)
                {
                    isValidOnTuesday = value;
                    OnPropertyChanged("IsValidOnTuesday");
                }
            }
        }

        bool isValidOnWednesday = true;
        [DirtyCheck]
        public bool IsValidOnWednesday
        {
            get { return isValidOnWednesday; }
            set
            {
                if (isValidOnWednesday != value)
                {
                    isValidOnWednesday = value;
                    OnPropertyChanged("IsValidOnWednesday");
                }
            }
        }

        bool isValidOnThursday = true;
        [DirtyCheck]
        public bool IsValidOnThursday
        {
            get { return isValidOnThursday; }
            set
            {
                if (isValidOnThursday != value)
                {
                    isValidOnThursday = value;
                    OnPropertyChanged("IsValidOnThursday");
                }
            }
        }

        bool isValidOnFriday = true;
        [DirtyCheck]
        public bool IsValidOnFriday
        {
            get { return isValidOnFriday; }
            set
            {
                if (isValidOnFriday != value)
                {
                    isValidOnFriday = value;
                    OnPropertyChanged("IsValidOnFriday");
                }
            }
        }

        bool isValidOnSaturday = true;
        [DirtyCheck]
        public bool IsValidOnSaturday
        {
            get { return isValidOnSaturday; }
            set
            {
                if (isValidOnSaturday != value)
                {
                    isValidOnSaturday = value;
                    OnPropertyChanged("IsValidOnSaturday");
                }
            }
        }

        bool isValidOnSunday = true;
        [DirtyCheck]
        public bool IsValidOnSunday
        {
            get { return isValidOnSunday; }
            set
            {
                if (isValidOnSunday != value)
                {
                    isValidOnSunday = value;
                    OnPropertyChanged("IsValidOnSunday");
                }
            }
        }

        /// <summary>
        /// Null means no department is chosen. The choices are offered by DepartmentsSource.
        /// </summary>
        private int? departmentId;

        [DirtyCheck]
        public int? DepartmentId
        {
            get { return departmentId; }
            set
            {
                if (departmentId != value)
                {
                    departmentId = value;
                    OnPropertyChanged("DepartmentId");
                }
            }
        }

        /// <summary>
        /// Kept outside the entity. It is loaded with GetNotice and written with SaveNotice after
        /// the main save.
        /// </summary>
        private string notice;

        [DirtyCheck]
        public string Notice
        {
            get { return notice; }
            set
            {
                if (notice != value)
                {
                    notice = value;
                    OnPropertyChanged("Notice");
                }
            }
        }

        /// <summary>
        /// Replacing the collection untracks the old instance before tracking the new one, so only
        /// the current rows are tracked. Reload and AddProducts both replace it rather than editing
        /// it in place.
        /// </summary>
        private ObservableCollection<ProductPricesInfoViewModel> productPrices = new ObservableCollection<ProductPricesInfoViewModel>();

        [CollectionHasErrors(ErrorMessage = "Lista cen dla towarów zawiera błędy.")]
        [DirtyCheck]
        public ObservableCollection<ProductPricesInfoViewModel> ProductPrices
        {
            get { return productPrices; }
            set
            {
                if (this.productPrices != value)
                {
                    UntrackIsObservableCollectionDirty(this.productPrices);
                    this.productPrices = value;
                    TrackIsObservableCollectionDirty(this.productPrices);
                    OnPropertyChanged("ProductPrices");
                }
            }
        }

        private ObservableCollection<ProductKindPricesInfoViewModel> productKindPrices = new ObservableCollection<ProductKindPricesInfoViewModel>();

        [CollectionHasErrors(ErrorMessage = "Lista cen dla rodzajów towarów zawiera błędy.")]
        [DirtyCheck]
        public ObservableCollection<ProductKindPricesInfoViewModel> ProductKindPrices
        {
            get { return productKindPrices; }
            set
            {
                if (productKindPrices != value)
                {
                    UntrackIsObservableCollectionDirty(this.productKindPrices);
                    this.productKindPrices = value;
                    TrackIsObservableCollectionDirty(this.productKindPrices);
                    OnPropertyChanged("ProductKindPrices");
                }
            }
        }

        private ObservableCollection<PriceListContractorViewModel> contractors = new ObservableCollection<PriceListContractorViewModel>();

        [CollectionHasErrors(ErrorMessage = "Lista kontrahentów zawiera błędy.")]
        [DirtyCheck]
        public ObservableCollection<PriceListContractorViewModel> Contractors
        {
            get { return contractors; }
            set
            {
                if (this.contractors != value)
                {
                    UntrackIsObservableCollectionDirty(this.contractors);
                    this.contractors = value;
                    TrackIsObservableCollectionDirty(this.contractors);
                    OnPropertyChanged("Contractors");
                }
            }
        }

        private ObservableCollection<PriceListContractorKindViewModel> contractorKinds = new ObservableCollection<PriceListContractorKindViewModel>();

        [CollectionHasErrors(ErrorMessage = "Lista rodzajów kontrahentów zawiera błędy.")]
        [DirtyCheck]
        public ObservableCollection<PriceListContractorKindViewModel> ContractorKinds
        {
            get { return contractorKinds; }
            set
            {
                if (this.contractorKinds != value)
                {
                    UntrackIsObservableCollectionDirty(this.contractorKinds);
                    this.contractorKinds = value;
                    TrackIsObservableCollectionDirty(this.contractorKinds);
                    OnPropertyChanged("ContractorKinds");
                }
            }
        }

        /// <summary>
        /// Prepares a product row. It sets the row's parent, gives the row the pricing repository
        /// and appends one price cell per selling price type, in SellingPriceTypes order. Example:
        /// three active types on a Discount list give three cells, each with the currency "%".
        /// Calling it twice on the same row appends a second set of cells.
        /// </summary>
        internal void InitializeProductPosition(ProductPricesInfoViewModel rowModel)
        {
            rowModel.Parent = this;

            string currency = Type == PriceListType.Discount ? "%" : "";
            rowModel.ProductPricingRepository = productPricingRepository;
            foreach (var type in this.SellingPriceTypes)
            {
                rowModel.Prices.Add(new PriceListPriceViewModel()
                {
                    Type = type,
                    Currency = currency
                });
            }

        }

        /// <summary>
        /// Does the same as InitializeProductPosition for product kind rows, except that no pricing
        /// repository is assigned.
        /// </summary>
        internal void InitializeProductKindPosition(ProductKindPricesInfoViewModel rowModel)
        {
            rowModel.Parent = this;

            string currency = Type == PriceListType.Discount ? "%" : "";
            foreach (var type in this.SellingPriceTypes)
            {
                rowModel.Prices.Add(new PriceListPriceViewModel()
                {
                    Type = type,
                    Currency = currency
                });
            }
        }

        /// <summary>
        /// Contractor and contractor kind rows need only the parent link.
        /// </summary>
        internal void InitializeContractorPosition(PriceListContractorViewModel rowModel)
        {
            rowModel.Parent = this;
        }

        internal void InitializeContractorKindPosition(PriceListContractorKindViewModel rowModel)
        {
            rowModel.Parent = this;
        }
        #endregion

        #region Constans

        /// <summary>
        /// Shows "+" for an unsaved list (Id 0) and the name otherwise. The Id and Name setters
        /// both raise its change notification.
        /// </summary>
        public string HeaderInfo { get { return Id == 0 ? "Cennik: +" : string.Format("Cennik: {0}", Name); } }

        /// <summary>
        /// Fixed limits exposed for binding; no code in this class checks them.
        /// </summary>
        public int MaxNameLength { get { return 40; } }
        public int MaxDescriptionLength { get { return 80; } }

        #endregion

        #region Data manipulation/validation methods

        /// <summary>
        /// Entity last read by Reload. The four Reload...PriceList helpers take their rows from it,
        /// so they may run only after it has been set to a non-null value.
        /// </summary>
        private PriceList priceList;
        /// <summary>
        /// True while stored values are copied into the properties. This keeps
        /// WarnIfPrieceListInUse from querying or warning during a load.
        /// </summary>
        private bool isLoadingData;

        /// <summary>
        /// Metoda odświezania wszystkich danych
        /// </summary>
        public void Edit(int id)
        {
            // The flag is raised before Id changes so that any handler triggered by the assignment
            // skips the warning. Id is set first because Reload reads it. The permission check
            // runs last because it needs the Id and the in-use state. Reload clears the flag in
            // its finally block.
            isLoadingData = true;
            this.Id = id;
            Reload();
            this.IsReadOnly = !HasPermissionToEdit();
        }

        /// <summary>
        /// Rereads the list from the repository for the current Id. Each stored header value goes
        /// through its property setter, the row collections are replaced, and IsDirty is then reset
        /// so the loaded state counts as unchanged. When Id is 0, or the repository returns null,
        /// no property is touched and IsDirty keeps its value.
        /// </summary>
        public void Reload()
        {
            try
            {
                this.isLoadingData = true;
                this.ProgressStatus = "Ładowanie cennika";
                // Dropping the cache makes the row builders below fetch the active selling price
                // types again. The change notification refreshes anything bound to the list.
                this.sellingPriceTypes = null;
                OnPropertyChanged("SellingPriceTypes");
                this.InProgress = true;
                if (id != 0)
                {
                    priceList = priceListRepository.GetById(id);
                    this.Notice = this.priceListRepository.GetNotice(id);
                }
                else
                {
                    priceList = null;
                }
                if (priceList != null)
                {
                    this.Name = priceList.Name;
                    this.Description = priceList.Description;
                    this.IsActive = priceList.IsActive;
                    // The field is written directly so that the setter's guard against existing
                    // rows cannot block the load or show a message. The change is then raised by
                    // hand.
                    this.type = priceList.Type;
                    OnPropertyChanged("Type");
                    this.Priority = priceList.Priority;
                    this.IsForAllContractors = priceList.IsForAllContractors;
                    this.DateFrom = priceList.DateFrom;
                    this.DateTo = priceList.DateTo;
                    this.DepartmentId = priceList.DepartmentId;
                    this.PriceListsConnectionType = priceList.PriceListsConnectionType;
                    this.MinPriorityForCombinedPriceLists = priceList.MinPriorityForCombinedPriceLists;
                    this.IsValidInSpecificWeekDays = priceList.IsValidInSpecificWeekDays;
                    this.IsValidOnMonday = priceList.IsValidOnMonday;
                    this.IsValidOnTuesday = priceList.IsValidOnTuesday;
                    this.IsValidOnWednesday = priceList.IsValidOnWednesday;
                    this.IsValidOnThursday = priceList.IsValidOnThursday;
                    this.IsValidOnFriday = priceList.IsValidOnFriday;
                    this.IsValidOnSaturday = priceList.IsValidOnSaturday;
                    this.IsValidOnSunday = priceList.IsValidOnSunday;

                    // Rows are rebuilt only after Type has been set, because the Initialize
                    // methods take the default cell currency from it.
                    ReloadProductsPriceList();
                    ReloadProductKindsPriceList();
                    ReloadContractorsPriceList();
                    ReloadContractorKindsPriceList();

                    // Cleared last, after every setter and collection replacement above has had
                    // its effect on the dirty state.
                    this.IsDirty = false;
                }
            }
            finally
            {
                // Runs even when a repository call throws, so the busy indicator and the loading
                // flag are always turned off.
                InProgress = false;
                this.isLoadingData = false;
            }
        }

        /// <summary>
        /// Builds one row per stored product and gives it an empty cell for each current selling
        /// price type. It then copies the stored value and currency into the cell with the matching
        /// type id. Example: stored prices for types 1 and 3, with active types 1, 2 and 3, leave
        /// cell 2 at its defaults. A price stored for a type that is no longer active gets no cell,
        /// so it is not part of the entity built on the next save.
        /// </summary>
        private void ReloadProductsPriceList()
        {
            List<ProductPricesInfoViewModel> productPricesList = new List<ProductPricesInfoViewModel>();
            foreach (var price in priceList.Products)
            {
                this.ProductPrices.Clear();

                ProductPricesInfoViewModel productPrice = new ProductPricesInfoViewModel(this, price);

                InitializeProductPosition(productPrice);
                foreach (var typePrice in productPrice.Prices)
                {
                    // A stored currency replaces the default that InitializeProductPosition chose
                    // from Type.
                    PriceListProductPrice prodPrice = price.Prices.FirstOrDefault(p => p.TypeId == typePrice.Type.Id);
                    if (prodPrice != null)
                    {
                        typePrice.Value = prodPrice.Value;
                        typePrice.Currency = prodPrice.Currency;
                    }
                }
                productPricesList.Add(productPrice);
            }

            // The rows are gathered in a plain list and assigned as one new collection, so the
            // setter tracks the result and raises a single change.
            ProductPrices = new ObservableCollection<ProductPricesInfoViewModel>(productPricesList);
        }

        /// <summary>
        /// Uses the same matching as for products, keyed by ProductKindId and the stored product
        /// kind prices.
        /// </summary>
        private void ReloadProductKindsPriceList()
        {
            List<ProductKindPricesInfoViewModel> productKindPricesList = new List<ProductKindPricesInfoViewModel>();
            foreach (var price in priceList.ProductKinds)
            {
                ProductKindPricesInfoViewModel productKindPrice = new ProductKindPricesInfoViewModel()
                {
                    ProductKindId = price.ProductKindId,
                    Parent = this
                };

                InitializeProductKindPosition(productKindPrice);
                foreach (var typePrice in productKindPrice.Prices)
                {
                    PriceListProductKindPrice proKindPrice = price.Prices.Where(p => p.TypeId == typePrice.Type.Id).FirstOrDefault();
                    if (proKindPrice != null)
                    {
                        typePrice.Value = proKindPrice.Value;
                        typePrice.Currency = proKindPrice.Currency;
                    }
                }
                productKindPricesList.Add(productKindPrice);
            }
            this.ProductKindPrices = new ObservableCollection<ProductKindPricesInfoViewModel>(productKindPricesList);
        }

        /// <summary>
        /// Each contractor row carries only the id and its parent. Display data, if any, is
        /// resolved by the row itself.
        /// </summary>
        private void ReloadContractorsPriceList()
        {
            this.Contractors = new ObservableCollection<PriceListContractorViewModel>(priceList.Contractors.Select(c => new PriceListContractorViewModel()
            {
                ContractorId = c.ContractorId,
                Parent = this
            }));
        }

        /// <summary>
        /// Follows the same pattern as contractors, keyed by ContractorKindId.
        /// </summary>
        private void ReloadContractorKindsPriceList()
        {
            this.ContractorKinds = new ObservableCollection<PriceListContractorKindViewModel>(priceList.ContractorKinds.Select(c => new PriceListContractorKindViewModel()
            {
                ContractorKindId = c.ContractorKindId,
                Parent = this
            }));
        }

        /// <summary>
        /// Metoda zapisuje zmiany w cenniku.
        /// </summary>
        public bool Save()
        {
            // Validates, warns if the list is in use, converts the properties into a PriceList,
            // saves it and then saves the notice. It returns false without saving when Error holds
            // text or ViewHasErrors is set. A message box appears only in the first case, because
            // ViewHasErrors alone carries no text. On success InProgress is left on, and
            // OnSaveExecuted turns it off.
            ShowErrors = true;

            // Read once, so the same text is both tested and shown.
            string errors = this.Error;
            if (this.ViewHasErrors || !String.IsNullOrWhiteSpace(errors))
            {
                if (!string.IsNullOrEmpty(errors))
                {
                    this.InProgress = false;
                    showMessageService.ShowError(errors, null);
                }
                return false;
            }

            // Checked again before writing. If the warning was already shown, this returns without
            // querying.
            WarnIfPrieceListInUse();

            this.ProgressStatus = "Zapisywanie cennika";
            this.InProgress = true;
            // The entity is built only after validation has passed.
            PriceList pricelist = GetCurrentEntityState();

            // The repository returns the stored id. For a new list this is its first real id,
            // which the Id setter then publishes, also updating HeaderInfo.
            pricelist.Id = priceListRepository.Save(pricelist);
            this.Id = pricelist.Id;
            // The notice is keyed by the id and so must follow the main save. It uses the notice
            // field directly.
            this.priceListRepository.SaveNotice(this.Id, this.notice);
            return true;
        }

        private PriceList GetCurrentEntityState()
        {
            // Creates a new PriceList snapshot of the editor: the header fields are copied one to
            // one, then one info object is added for each row of every collection. Each child
            // carries the list's Id, which is 0 for a list that has never been saved. Children are
            // added in row order.
            PriceList pricelist = new PriceList()
            {
                Id = this.Id,
                Name = this.Name,
                Description = this.Description,
                IsActive = this.IsActive,
                Type = this.Type,
                Priority = this.Priority,
                IsForAllContractors = this.IsForAllContractors,
                DateFrom = this.DateFrom,
                DateTo = this.DateTo,
                DepartmentId = this.DepartmentId,
                PriceListsConnectionType = this.PriceListsConnectionType,
                MinPriorityForCombinedPriceLists = this.MinPriorityForCombinedPriceLists,
                IsValidInSpecificWeekDays = IsValidInSpecificWeekDays,
                IsValidOnMonday = IsValidOnMonday,
                IsValidOnTuesday = IsValidOnTuesday,
                IsValidOnWednesday = IsValidOnWednesday,
                IsValidOnThursday = IsValidOnThursday,
                IsValidOnFriday = IsValidOnFriday,
                IsValidOnSaturday = IsValidOnSaturday,
                IsValidOnSunday = IsValidOnSunday,
            };

            // Each product row becomes one info object with a price for every cell, including
            // cells that were never filled in and still hold their default value.
            foreach (var product in this.ProductPrices)
            {
                PriceListProductInfo productInfo = new PriceListProductInfo()
                {
                    PriceListId = this.Id,
                    ProductId = product.ProductId,
                };
                foreach (var price in product.Prices)
                {
                    productInfo.Prices.Add(new PriceListProductPrice()
                    {
                        ProductId = product.ProductId,
                        TypeId = price.Type.Id,
                        Value = price.Value,
                        Currency = price.Currency,
                        PriceListId = pricelist.Id,
                    });
                }

                pricelist.Products.Add(productInfo);
            }

            // Product kind rows are converted the same way, keyed by ProductKindId.
            foreach (var productKind in this.ProductKindPrices)
            {
                PriceListProductKindInfo productKindInfo = new PriceListProductKindInfo()
                {
                    PriceListId = this.Id,
                    ProductKindId = productKind.ProductKindId,
                };
                foreach (var price in productKind.Prices)
                {
                    productKindInfo.Prices.Add(new PriceListProductKindPrice()
                    {
                        ProductKindId = productKind.ProductKindId,
                        TypeId = price.Type.Id,
                        Value = price.Value,
                        Currency = price.Currency,
                        PriceListId = pricelist.Id,
                    });
                }

                pricelist.ProductKinds.Add(productKindInfo);
            }

            // Contractor and contractor kind rows contribute only their ids and the list id.
            foreach (var contractor in this.Contractors)
            {
                pricelist.Contractors.Add(new PriceListContractorInfo()
                {
                    ContractorId = contractor.ContractorId,
                    PriceListId = pricelist.Id
                });
            }

            foreach (var contractorKind in this.ContractorKinds)
            {
                pricelist.ContractorKinds.Add(new PriceListContractorKindInfo()
                {
                    ContractorKindId = contractorKind.ContractorKindId,
                    PriceListId = pricelist.Id
                });
            }

            return pricelist;
        }

        #endregion

        #region Commands

        /// <summary>
        /// The setter raises the change notification even when the value does not change. The
        /// cancel command sets it to false.
        /// </summary>
        private bool? dialogResult;
        public bool? DialogResult
        {
            get { return dialogResult; }
            set
            {
                dialogResult = value;
                OnPropertyChanged("DialogResult");
            }
        }

        private DelegateCommand saveCommand;
        public ICommand SaveCommand
        {
            get { return this.saveCommand; }
        }
        /// <summary>
        /// IsDirty is cleared only after a successful save, which disables the save command through
        /// the IsDirtyChanged handler. The finally block turns the busy state off also when
        /// validation fails or the repository throws; the exception itself is not caught here.
        /// </summary>
        private void OnSaveExecuted()
        {
            try
            {
                InProgress = true;
                if (Save())
                    IsDirty = false;
            }
            finally
            {
                InProgress = false;
            }
        }

        /// <summary>
        /// Enabled exactly when there are unsaved changes.
        /// </summary>
        public bool CanExecuteSave()
        {
            if (IsDirty)
                return true;
            else
                return false;
        }

        private DelegateCommand cancelCommand;
        public ICommand CancelCommand
        {
            get { return this.cancelCommand; }
        }
        /// <summary>
        /// Sets a false result without checking IsDirty or asking about unsaved changes.
        /// </summary>
        public void OnCancelEexecuted()
        {
            this.DialogResult = false;
        }

        public bool CanExecuteCancel()
        {
            return true;
        }

        private string progressStatus;

        public string ProgressStatus
        {
            get { return progressStatus; }
            set
            {
                if (value != progressStatus)
                {
                    progressStatus = value;
                    OnPropertyChanged("ProgressStatus");
                }
            }
        }

        /// <summary>
        /// Okresla czy aplikacja jest zajęta i np. wyświetla kontrolkę ładującą
        /// </summary>
        private bool inProgress;

        public bool InProgress
        {
            get { return this.inProgress; }
            set
            {
                if (this.inProgress != value)
                {
                    this.inProgress = value;
                    OnPropertyChanged("InProgress");
                }
            }
        }

        private bool viewHasErrors;

        public bool ViewHasErrors
        {
            get
            {
                return this.viewHasErrors;
            }
            set
            {
                if (this.viewHasErrors != value)
                {
                    this.viewHasErrors = value;
                    OnPropertyChanged("ViewHasErrors");
                }
            }
        }

        private bool showErrors;

        public bool ShowErrors
        {
            get { return this.showErrors; }
            set
            {
                if (this.showErrors != value)
                {
                    this.showErrors = value;
                    OnPropertyChanged("ShowErrors");
                }
            }
        }

        /// <summary>
        /// Extends the base validation text with a name uniqueness check. The check runs for the
        /// Name column and for a whole-object request, meaning a null or empty column name. Any
        /// base message comes first, followed by a line break and the duplicate-name text. Each
        /// evaluation queries the repository.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                StringBuilder result = new StringBuilder(base[columnName]);
                if (String.IsNullOrEmpty(columnName) || columnName == "Name")
                {
                    if (this.Name != null)
                    {
                        if (!IsPriceListNameUnique())
                        {
                            if (result.Length > 0)
                            {
                                result.AppendLine();
                            }
                            result.Append("Istnieje cennik o wskazanej nazwie.");
                        }
                    }
                }
                return result.ToString();
            }
        }

        /// <summary>
        /// Counts other lists, meaning lists with a different Id, whose name equals this one; any
        /// match makes the name non-unique. Excluding the list's own Id lets an unchanged name pass
        /// on re-save. For a new list Id is 0, so the name is compared with every stored list. An
        /// empty or null name is reported as unique.
        /// </summary>
        private bool IsPriceListNameUnique()
        {
            if (!string.IsNullOrEmpty(this.Name))
            {
                // Istnieje już cennik o takiej nazwie 
                int exsisiting = priceListRepository.GetIQueryable(this.workingContext).Where(p => p.Name == this.Name && p.Id != this.Id).Count();
                if (exsisiting > 0)
                {
                    return false;
                }
            }

            return true;
        }
        #endregion

        #region Collections commands

        /// <summary>
        /// Filled by the container when implementations are registered and left null otherwise.
        /// This class only exposes them.
        /// </summary>
        [Unity.OptionalDependency]
        public IEnumerable<ICommandPlugin<PriceListProductPrice>> PriceListProductsCommands
        {
            get;
            set;
        }

        [Unity.OptionalDependency]
        public IEnumerable<ICommandPlugin<PriceListProductKindPrice>> PriceListProductKindsCommands
        {
            get;
            set;
        }

        [Unity.OptionalDependency]
        public IEnumerable<ICommandPlugin<PriceListContractorInfo>> PriceListContractorsCommands
        {
            get;
            set;
        }

        [Unity.OptionalDependency]
        public IEnumerable<ICommandPlugin<PriceListContractorKindInfo>> PriceListContractorKindsCommands
        {
            get;
            set;
        }


        #region SelectedItem
        /// <summary>
        /// Holds the currently selected rows for each of the four row lists. Replacing a collection
        /// raises its change notification, and the class does not track these collections for
        /// dirtiness.
        /// </summary>
        private ObservableCollection<ProductPricesInfoViewModel> selectedProducts = new ObservableCollection<ProductPricesInfoViewModel>();

        public ObservableCollection<ProductPricesInfoViewModel> SelectedProducts
        {
            get { return selectedProducts; }
            set
            {
                if (selectedProducts != value)
                {
                    selectedProducts = value;
                    OnPropertyChanged("SelectedProducts");
                }
            }
        }

        private ObservableCollection<ProductKindPricesInfoViewModel> selectedProductKinds = new ObservableCollection<ProductKindPricesInfoViewModel>();

        public ObservableCollection<ProductKindPricesInfoViewModel> SelectedProductKinds
        {
            get { return selectedProductKinds; }
            set
            {
                if (selectedProductKinds != value)
                {
                    selectedProductKinds = value;
                    OnPropertyChanged("SelectedProductKinds");
                }
            }
        }

        private ObservableCollection<PriceListContractorViewModel> selectedContractors = new ObservableCollection<PriceListContractorViewModel>();

        public ObservableCollection<PriceListContractorViewModel> SelectedContractors
        {
            get { return selectedContractors; }
            set
            {
                if (selectedContractors != value)
                {
                    selectedContractors = value;
                    OnPropertyChanged("SelectedContractors");
                }
            }
        }

        private ObservableCollection<PriceListContractorKindViewModel> selectedContractorKinds = new ObservableCollection<PriceListContractorKindViewModel>();

        public ObservableCollection<PriceListContractorKindViewModel> SelectedContractorKinds
        {
            get { return selectedContractorKinds; }
            set
            {
                if (selectedContractorKinds != value)
                {
                    selectedContractorKinds = value;
                    OnPropertyChanged("SelectedContractorKinds");
                }
            }
        }
        #endregion

        #region IsReadOnly

        /// <summary>
        /// Set by Edit from HasPermissionToEdit. While it is true, the existence policies return
        /// null and AddProducts does nothing.
        /// </summary>
        bool isReadOnly;
        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set
            {
                if (isReadOnly != value)
                {
                    isReadOnly = value;
                    OnPropertyChanged("IsReadOnly");
                }
            }
        }

        /// <summary>
        /// Two checks are made with fixed permission strings. The first string is required for any
        /// editing. For a saved list already used in documents, the second string is required as
        /// well. Example: a used list opened with only the first permission is read-only.
        /// </summary>
        private bool HasPermissionToEdit()
        {
            if (!this.permissionManager.VerifyAccess(
                            "{'Lorvomex':'2352','LorvomexERP':'HMF2352'}"))
            {
                return false;
            }

            // The in-use query runs only for a saved list and only after the first permission has
            // passed.
            if (Id > 0 && priceListRepository.IsPriceListUsed(Id)
                && !this.permissionManager.VerifyAccess("{'Lorvomex':'2351','LorvomexERP':'HMF2351'}"))
            {
                return false;
            }

            return true;
        }

        bool hasProductsListErrors;
        public bool HasProductsListErrors
        {
            get { return hasProductsListErrors; }
            set
            {
                if (hasProductsListErrors != value)
                {
                    hasProductsListErrors = value;
                    OnPropertyChanged("HasProductsListErrors");
                }
            }
        }

        bool hasProductKindsListErrors;
        public bool HasProductKindsListErrors
        {
            get { return hasProductKindsListErrors; }
            set
            {
                if (hasProductKindsListErrors != value)
                {
                    hasProductKindsListErrors = value;
                    OnPropertyChanged("HasProductKindsListErrors");
                }
            }
        }

        bool hasContractorsListErrors;
        public bool HasContractorsListErrors
        {
            get { return hasContractorsListErrors; }
            set
            {
                if (hasContractorsListErrors != value)
                {
                    hasContractorsListErrors = value;
                    OnPropertyChanged("HasContractorsListErrors");
                }
            }
        }

        bool hasContractorKindsListErrors;
        public bool HasContractorKindsListErrors
        {
            get { return hasContractorKindsListErrors; }
            set
            {
                if (hasContractorKindsListErrors != value)
                {
                    hasContractorKindsListErrors = value;
                    OnPropertyChanged("HasContractorKindsListErrors");
                }
            }
        }
        /// <summary>
        /// Metoda dodająca nową pozycję do cennika.
        /// </summary>
        public void AddProducts(List<int> productsIds)
        {
            // Adds one row per given product id after dropping "zestaw" items and ids that already
            // have a row. The cleanup modifies the caller's list in place. Row creation runs in a
            // task started through StartTask: the current rows are copied, the new rows appended,
            // and the result assigned as a new collection. Example: ids [4, 7], with 7 already
            // present, add one row for product 4.
            if (this.InProgress || this.IsReadOnly)
                return;

            // Runs before the task, so any message about skipped ids appears first and the empty
            // check below sees the cleaned list.
            CleanProductIdsFromDuplicatesAndSets(productsIds);

            if (productsIds.Count > 0)
            {

                // The task sets InProgress itself and clears it in finally, also when building a
                // row throws.
                Task asyncTask = new Task(() =>
                {
                    InProgress = true;

                    List<ProductPricesInfoViewModel> productPricesList = new List<ProductPricesInfoViewModel>();
                    productPricesList.AddRange(ProductPrices);
                    try
                    {
                        for (int i = 0; i < productsIds.Count; i++)
                        {
                            int productId = productsIds[i];
                            ProductPricesInfoViewModel productPrice = new ProductPricesInfoViewModel();
                            InitializeProductPosition(productPrice);
                            productPrice.ProductId = productId;
                            productPricesList.Add(productPrice);
                            // The counter shows the zero-based index, so for three ids it reads
                            // 0/3, 1/3 and 2/3.
                            this.ProgressStatus = String.Format("Dodawanie towarów: {0}/{1}", i, productsIds.Count);
                        }
                        // Assigning a new collection moves tracking to it through the setter and
                        // raises one change for the whole batch.
                        ProductPrices = new ObservableCollection<ProductPricesInfoViewModel>(productPricesList);
                    }
                    finally
                    {
                        InProgress = false;
                    }
                });

                this.StartTask(asyncTask);
            }
        }

        /// <summary>
        /// Removes "zestaw" items and ids that already have a row, then shows one message with both
        /// counts. Duplicates are judged only against existing rows, so an id given twice that is
        /// not yet on the list stays twice. Example: [3, 8, 12], where 8 is a "zestaw" item and 12
        /// already has a row, shows the combined message with counts 1 and 1 and leaves [3].
        /// </summary>
        private void CleanProductIdsFromDuplicatesAndSets(List<int> productIds)
        {
            // Asks the repository which of the given ids are "zestaw" items, in a single query.
            List<int> setIds = this.productRepository.GetProductsShortIQueryable().Where(p => p.ItemType == "zestaw" && productIds.Contains(p.Id)).Select(p => p.Id).ToList();
            List<int> currentIds = ProductPrices.Select(p => p.ProductId).ToList();
            // Has one entry per matching occurrence in productIds, so the count in the message
            // counts repeated ids each time.
            List<int> duplicatedIds = productIds.Where(p => currentIds.Contains(p)).ToList();
            if (setIds.Count > 0 && duplicatedIds.Count > 0)
            {
                this.showMessageService.ShowMessage(String.Format("Wykryto {0} zestawów i {1} zduplikowanych towarów. Zostaną one pominięte.", setIds.Count, duplicatedIds.Count), null);
            }
            else if (setIds.Count > 0)
            {
                this.showMessageService.ShowMessage(String.Format("Wykryto {0} zestawów. Zostaną one pominięte.", setIds.Count), null);
            }
            else if (duplicatedIds.Count > 0)
            {
                this.showMessageService.ShowMessage(String.Format("Wykryto {0} zduplikowanych towarów. Zostaną one pominięte.", duplicatedIds.Count), null);
            }

            foreach (var setId in setIds)
            {
                productIds.Remove(setId);
            }

            // List.Remove drops one occurrence per call. Because duplicatedIds has an entry for
            // every matching occurrence, each one is removed.
            foreach (var dupId in duplicatedIds)
            {
                productIds.Remove(dupId);
            }
        }
        #endregion

        #region Dispose

        private bool disposedValue;

        /// <summary>
        /// Guarded by disposedValue, so repeated calls do nothing. The working context is disposed
        /// only on explicit disposal. The base class is called once, in either case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    this.workingContext.Dispose();
                }

                base.Dispose(disposing);

                disposedValue = true;
            }
        }
        #endregion

        #endregion
    }
}
