/*
 * Backs a screen that edits the import settings for purchase documents: one default set, plus one
 * set per document type read from the SOD API. The constructor stores its services and builds the
 * Edit, Save, Cancel and choose-product commands. It then starts in read-only mode and loads the
 * lookup lists on a background task. Changing the selected tab or item re-reads the matching
 * settings from the settings service. While no item is selected, those settings are also cloned
 * into Defaults, which feeds DefaultPaymentForm and DefaultProduct. Save writes Settings under the
 * selected code, and every IsReadOnly change re-reads Settings, so unsaved edits are dropped.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Commands;
using Sage.PL.App.Interfaces;
using Sage.PL.App.Interfaces.DTO;
using Sage.PL.App.Interfaces.Links;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Wpf.Attributes;
using Sage.PL.Handel.Core.Interfaces.Repositories.Contractors;
using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
using Sage.PL.Handel.Interfaces.DTO;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.Handel.Interfaces.Repositories.Departments;
using Sage.PL.Handel.Interfaces.HmfInterop;
using Sage.PL.Users.Interfaces.Services;
using Sage.PL.SODImport.DTO;
using Sage.PL.Handel.BusinessLayer.Entities;
using Sage.PL.SODImport.Services;
using ISettingsService = Sage.PL.SODImport.Services.ISettingsService;
using Unity;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.HandelBusinessLayer;
using Sage.PL.Handel.BusinessLayer.Entities.Documents;
using Sage.PL.HandelBusinessLayer.Entities;
using Sage.PL.HandelBusinessLayer.Enums;
using Sage.PL.HandelBusinessLayer.Interfaces.Navigators;
using Sage.PL.SODImport.Model;
using DocumentBaseTypeEnum = Sage.PL.HandelBusinessLayer.Enums.DocumentBaseTypeEnum;

namespace Sage.PL.SODImport.ViewModel
{
    public class TypeSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Replaced wholesale by LoadTypes. The setter raises no change notification, so LoadTypes
        /// raises it itself once loading ends.
        /// </summary>
        public ObservableCollection<SODDocumentTypeDTO> Items { get; set; }
        /// <summary>
        /// Pairs of display labels, built in LoadSettings and announced only in that task's finally
        /// block.
        /// </summary>
        public Dictionary<string, string> Fields { get; set; }
        private readonly ISettingsService _settingsService;
        private readonly ISODApiService _apiService;
        private readonly IFactoryService _factoryService;
        private readonly IHmfNavigator _hmfNavigator;
        private readonly IProductRepository _productRepository;
        private readonly IShowMessage _showMessage;
        private readonly ILoginService _loginService;
        private readonly ICashRegistryRepository _cashRegistry;
        private readonly IPaymentFormRepository _paymentFormRepository;
        private readonly IDepartmentRepository _departmentRepository;
        private readonly IDocTypeRepository _docTypeRepository;
        private readonly IFieldLookupRepository _fieldLookupRepository;
        private readonly ICatalogLookupRepository _catalogLookupRepository;
        private readonly IHmfContextManager _hmfContextManager;
        private readonly IPermissionsManager _permissionsManager;
        /// <summary>
        /// Resolved from the Unity container here rather than taken as a constructor parameter like
        /// the other services.
        /// </summary>
        private readonly ICardIndexKindRepository<PurchaseDocumentKind> _kindRepository;

        public TypeSettingsViewModel(IUnityContainer container,
            IHmfNavigator hmfNavigator,
            IProductRepository productRepository,
            IShowMessage showMessage,
            ILoginService loginService,
            IHmfContextManager hmfContextManager,
            IPermissionsManager permissionsManager,
            ICashRegistryRepository cashRegistry,
            IPaymentFormRepository paymentFormRepository,
            IDepartmentRepository departmentRepository,
            IDocTypeRepository docTypeRepository,
            IFieldLookupRepository fieldLookupRepository,
            ICatalogLookupRepository catalogLookupRepository,
            ISettingsService settingsService,
            ISODApiService apiService,
            IFactoryService factoryService
            )
        {
            _settingsService = settingsService;
            _apiService = apiService;
            _factoryService = factoryService;
            _hmfNavigator = hmfNavigator;
            _productRepository = productRepository;
            _showMessage = showMessage;
            _loginService = loginService;
            _cashRegistry = cashRegistry;
            _paymentFormRepository = paymentFormRepository;
            _departmentRepository = departmentRepository;
            _docTypeRepository = docTypeRepository;
            _fieldLookupRepository = fieldLookupRepository;
            _catalogLookupRepository = catalogLookupRepository;
            _hmfContextManager = hmfContextManager;
            _permissionsManager = permissionsManager;
            _kindRepository = container.Resolve<ICardIndexKindRepository<PurchaseDocumentKind>>();

            // Edit only unlocks the form. The IsReadOnly setter still re-reads Settings, so
            // editing starts from the stored values.
            EditCommand = new DelegateCommand(() =>
                {
                    IsReadOnly = false;
                });
            SaveCommand = new DelegateCommand(Save);
            // Cancel relies on the IsReadOnly setter re-reading Settings from the service, which
            // throws away whatever was edited.
            CancelCommand = new DelegateCommand(() =>
            {
                IsReadOnly = true;
            });

            // Runs while SelectedItem is still null, so the setter reads the default settings. The
            // Settings setter then clones them into Defaults, before any list is loaded.
            IsReadOnly = true;

            ChooseProductCommand = new DelegateCommand(() =>
                {
                    // Uses the public LinkClient field, which this constructor does not assign.
                    // The chosen product goes through the ProductId setter, so CanBeSelected can
                    // still reject it.
                    _hmfNavigator.ChooseProduct(LinkClient, data => ProductId = data.Id);
                });

            // Started last, after the commands exist; its results arrive later on the background
            // task.
            LoadSettings();
        }

        private SODDocumentTypeDTO _selectedItem;
        private int _selectedTab;

        /// <summary>
        /// Fetches the SOD document types on a background task and selects the first one.
        /// </summary>
        private void LoadTypes()
        {
            // Set before the task starts so Items is never null, even when the API call fails.
            Items = new ObservableCollection<SODDocumentTypeDTO>();
            var task = new System.Threading.Tasks.Task(() =>
            {
                InProgress = true;
                try
                {
                    // On any failure, Items stays the empty collection from above.
                    Items = new ObservableCollection<SODDocumentTypeDTO>(_apiService.GetDocumentTypes());
                }
                catch (System.Net.Http.HttpRequestException)
                {
                    _showMessage.ShowError("Błąd połączenia z API SOD. Sprawdź parametry połączenia z API.");
                }
                catch (System.Exception exc)
                {
                    _showMessage.ShowError("Błąd podczas odczytu typów: " + exc.Message);
                }
                finally
                {
                    // The finally block runs on success and failure alike. Selecting the first
                    // item fires the SelectedItem setter, which reads that type's settings. An
                    // empty list selects null, which means the defaults.
                    InProgress = false;
                    OnPropertyChanged(nameof(Items));
                    SelectedItem = Items.FirstOrDefault();
                }
            });
            // Fires only when an exception escapes the catch blocks, for example one thrown inside
            // the finally block.
            task.ContinueWith(RunEventOnTaskErrors, System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);

            StartTask(task);
        }

        /// <summary>
        /// A null id always passes, so the default product can be cleared. Otherwise the product
        /// must be active and must be neither a set nor an assembly; a rejected id shows an error
        /// and returns false.
        /// </summary>
        private bool CanBeSelected(int? productId)
        {
            if (!productId.HasValue)
                return true;
            var product = _productRepository.GetDocumentProductInfo(productId.Value);
            if (product.ProductTypeExtId == Sage.PL.HandelBusinessLayer.Enums.ProductType.Set || product.ProductTypeExtId == Sage.PL.HandelBusinessLayer.Enums.ProductType.Assembly || !product.IsActive)
            {
                _showMessage.ShowError("Domyślny towar dla dokumentów bez pozycji musi być aktywny i nie może być kompletem ani zestawem.");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fills the lookup lists used by the settings form on a background task.
        /// </summary>
        private void LoadSettings()
        {
            var task = new System.Threading.Tasks.Task(() =>
            {
                InProgress = true;
                try
                {
                    var types = new List<DocumentType>();
                    // Queries each DocumentTypeEnum character in turn and keeps only active types
                    // whose base type is Purchase.
                    foreach (var character in System.Enum.GetValues(typeof(DocumentTypeEnum)).Cast<DocumentTypeEnum>().ToArray())
                    {
                        types.AddRange(_docTypeRepository.GetByCharacter(character).Where(x => x.Active && x.BaseType == DocumentBaseTypeEnum.Purchase));
                    }
                    // Narrowed further to the types the factory service reports as importable from
                    // SOD, then sorted by code.
                    DocumentTypes = types.Where(x => _factoryService.CanBeImportedFromSOD(x.Type)).OrderBy(x => x.Code).ToList();
                    AccountingSchemes = _factoryService.GetAccountingSchemas().OrderBy(x => x.Name).ToList();
                    Departments = _departmentRepository.GetAll().OrderBy(x => x.Code).ToList();
                    Kinds = _kindRepository.GetAll().OrderBy(x => x.CardName).ToList();
                    Fields = new Dictionary<string, string>
                    {
                        { "Numer obcy", "Numer faktury" },
                        { "Waluta dla CIT/PIT", "Waluta" },
                        { "Kurs dla CIT/PIT", "Kurs średni" },
                        { "Z dnia", "Data wystawienia" },
                        { "Data zakupu", "Data sprzedaży" },
                        { "Data wpływu", "Data wpływu" },
                        { "Termin", "Termin płatności" },
                        { "Opis dokumentu", "Opis" },
                        { "MPP", "Płatność podzielona" },
                        { "Rejestr podatników", "Sprawdzenie z białą listą" },
                        { "JPK_V7", "Kody procedur JPK" },
                        { "NIP sprzedawcy", "NIP sprzedawcy" },
                        { "Rachunek", "Numer konta bankowego sprzedawcy" },
                        { "Stawka VAT", " Nazwa i wartość stawki VAT" },
                        { "Cena", "Wartość netto w walucie dokumentu" }
                    };
                }
                catch (System.Exception exc)
                {
                    _showMessage.ShowError("Błąd podczas odczytu typów: " + exc.Message);
                }
                finally
                {
                    InProgress = false;
                    // Notified even after a failure, so any list assigned before the exception is
                    // still shown.
                    OnPropertyChanged(nameof(DocumentTypes));
                    OnPropertyChanged(nameof(AccountingSchemes));
                    OnPropertyChanged(nameof(Departments));
                    OnPropertyChanged(nameof(Kinds));
                    OnPropertyChanged(nameof(Fields));
                }
            });
            task.ContinueWith(RunEventOnTaskErrors, System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);

            StartTask(task);
        }

        /// <summary>
        /// The order matters here: the field is stored first, so the Settings setter sees the new
        /// selection when deciding whether to refresh Defaults.
        /// </summary>
        public SODDocumentTypeDTO SelectedItem
        {
            get { return _selectedItem; }
            set { _selectedItem = value; OnPropertyChanged(nameof(SelectedItem));
                // A null code reads the default settings.
                Settings = _settingsService.ReadTypeSettings(SelectedItem?.code__);
                // Stamps the SOD code onto the settings that were read, so they are saved under
                // that type.
                if(SelectedItem != null)
                    Settings.TypeSOD = SelectedItem?.code__;
                OnPropertyChanged(nameof(TypeName));
                OnPropertyChanged(nameof(TypeCode));
            }            
        }

        public int SelectedTab
        {
            get { return _selectedTab; }
            set
            {
                _selectedTab = value;
                OnPropertyChanged(nameof(SelectedTab));
                // Tab 0 shows the defaults by clearing the selection. Any other tab reloads the
                // SOD types from the API every time it is set, even when the value is unchanged.
                if (SelectedTab == 0)
                {
                    SelectedItem = null;
                }
                else
                {
                    LoadTypes();
                }
            }
        }

        /// <summary>
        /// With nothing selected, shows the fixed label for the default settings.
        /// </summary>
        public string TypeName { get { return SelectedItem != null ? SelectedItem.dscrpt : "Uzgodnienia domyślne"; } }
        public string TypeCode { get { return SelectedItem?.code__; } }

        public ICollection<DocumentType> DocumentTypes { get; set; }
        public ICollection<Department> Departments { get; set; }
        public ICollection<CashRegistry> CashRegistries { get; set; }
        public ICollection<PaymentForm> PaymentForms { get; set; }
        public ICollection<AccountingScheme> AccountingSchemes { get; set; }
        public ICollection<PurchaseDocumentKind> Kinds { get; set; }

        /// <summary>
        /// Queried again on every read, using the current TagField as the selected tag.
        /// </summary>
        public IEnumerable<FieldLookup> TagsSource { get { return _fieldLookupRepository.GetTagLookupByTagOwner("PurchaseDocument", TagField); } }

        [DirtyCheck]
        public string TagField { get { return ((byte?)Settings?.MarkerChar)?.ToString(); } set { Settings.MarkerChar = value == null ? (char?)null : (char)byte.Parse(value); OnPropertyChanged(nameof(TagField)); } }

        /// <summary>
        /// Applies the same rule as CanBeSelected at list level: only active products, without item
        /// types "komplet" and "zestaw".
        /// </summary>
        public IQueryable<Sage.PL.Handel.Core.Interfaces.DTO.Products.ProductsShort> ProductsSource { get { return _productRepository.GetProductsShortIQueryable().Where(x => x.IsActive && x.ItemType != "komplet" && x.ItemType != "zestaw"); } }

        private DocumentType _selectedTypePLN;
        public DocumentType SelectedTypePLN { get { return _selectedTypePLN; } set { _selectedTypePLN = value;OnPropertyChanged(nameof(SelectedTypePLN)); } }
        private DocumentType _selectedTypeCurrency;
        public DocumentType SelectedTypeCurrency { get { return _selectedTypeCurrency; } set { _selectedTypeCurrency = value;OnPropertyChanged(nameof(SelectedTypeCurrency)); } }
        private Department _selectedDepartment;
        public Department SelectedDepartment
        {
            get { return _selectedDepartment; }
            set { _selectedDepartment = value;
                OnPropertyChanged(nameof(SelectedDepartment));
                // Reloads every cash registry each time the department changes. A department
                // narrows the list through the factory service; null keeps all of them.
                var all = _cashRegistry.GetAll().OrderBy(x => x.Code).ToList();
                CashRegistries = SelectedDepartment != null ? _factoryService.GetAllCashRegistries(SelectedDepartment.Id, all) : all;
                OnPropertyChanged(nameof(CashRegistries));
            }
        }

        private CashRegistry _selectedCashRegistry;
        public CashRegistry SelectedCashRegistry
        {
            get { return _selectedCashRegistry; }
            set
            { _selectedCashRegistry = value;
                OnPropertyChanged(nameof(SelectedCashRegistry));
                // Payment forms are limited to the registry type of the chosen cash registry.
                // Clearing the registry clears the list.
                if (SelectedCashRegistry != null)
                    PaymentForms = _paymentFormRepository.GetAll().Where(x => x.RegistryType == SelectedCashRegistry.RegistryType).OrderBy(x => x.Name).ToList();
                else
                    PaymentForms = null; 
                OnPropertyChanged(nameof(PaymentForms));
            }
        }

        /// <summary>
        /// A thin view over Settings.DefaultProductId. A value rejected by CanBeSelected leaves the
        /// setting unchanged and raises no notification.
        /// </summary>
        public int? ProductId
        {
            get { return Settings.DefaultProductId; }
            set
            {
                if(CanBeSelected(value))
                {
                    Settings.DefaultProductId = value; OnPropertyChanged(nameof(ProductId));
                }
            }
        }

        private bool _inProgress;
        public bool InProgress
        {
            get { return _inProgress; }
            set { _inProgress = value;OnPropertyChanged(nameof(InProgress)); }
        }

        private bool _isReadOnly;
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            // Re-reads Settings both when locking and when unlocking, so the form always shows
            // what the service currently stores.
            set { _isReadOnly = value; OnPropertyChanged(nameof(IsReadOnly));
                Settings = _settingsService.ReadTypeSettings(SelectedItem?.code__);
            }
        }

        private TypeSettings _settings;

        public TypeSettings Settings
        {
            get { return _settings; }
            // ProductId and TagField are derived from Settings, so they are notified with it.
            set { _settings = value; OnPropertyChanged(nameof(Settings)); OnPropertyChanged(nameof(ProductId)); OnPropertyChanged(nameof(TagField));
                // Only the default settings feed Defaults. A clone is used so that edits to
                // Settings do not alter Defaults until the next read.
                if (SelectedItem == null)
                {
                    Defaults = Settings.Clone();
                    OnPropertyChanged(nameof(Defaults));
                }
            }
        }

        public TypeSettings Defaults { get; set; }

        public PaymentForm DefaultPaymentForm
        {
            get
            {
                // Looked up again on every read; null when there are no Defaults or no payment
                // form id.
                return Defaults?.PaymentFormId == null ? null : _paymentFormRepository.GetById(Defaults.PaymentFormId.Value);
            }
        }

        public Sage.PL.HandelBusinessLayer.Entities.Product DefaultProduct
        {
            get
            {
                // Casts the product repository to IProductsNavigator. This throws
                // InvalidCastException if the injected repository does not implement that
                // interface.
                return Defaults?.DefaultProductId == null ? null : ((IProductsNavigator)_productRepository).GetProduct(Defaults.DefaultProductId.Value);
            }
        }

        /// <summary>
        /// A false result from the service keeps the form editable with the user's changes. On
        /// success, the IsReadOnly setter reloads the just-saved settings.
        /// </summary>
        public void Save() {
            var res = _settingsService.SaveTypeSettings(Settings, SelectedItem?.code__);
            if (!res)
            {
                _showMessage.ShowError("Błąd podczas zapisu ustawień.");
                return;
            }
            IsReadOnly = true;
        }

        public DelegateCommand EditCommand { get; private set; }

        public DelegateCommand SaveCommand { get; private set; }

        public DelegateCommand CancelCommand { get; private set; }

        public DelegateCommand ChooseProductCommand { get; private set; }

        /// <summary>
        /// Set from outside the class and used only by ChooseProductCommand.
        /// </summary>
        public ILinkClient LinkClient;
    }
}
