/*
 * Starts the managed side in a single Run. A new Unity container gets the array-building
 * extension, the modules container and one Prism wrapper that serves as both registry and
 * provider. The container is then handed to FServiceLocator and filled by RegisterProgramServices
 * and the four abstract Register hooks. Only after that is the module catalog created, registered
 * and filled, host modules first. InitializeModules then resolves each module in catalog order and
 * initializes it in the way of the Prism generation it implements. Post-initialization comes last,
 * after every module has initialized, and reaches only the items of the modules container that
 * implement IPostInitializableModule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Unity;
using Lorvomex.Common.Defs;
using Lorvomex.HMF.ManagedExtensions.Application;
using Sage.PL.Common.Controls.Providers.Interfaces.Modules;
using Sage.PL.Common.Interfaces;
using Unity;
using Unity.Injection;
using Unity.Lifetime;

namespace Sage.PL.Forte.Handel.ManagedExtensions.Application
{
    /// <summary>
    /// Starts the managed side: creates the one Unity container, lets the derived bootstrapper
    /// register its services, fills the module catalog and initializes every module of both
    /// module generations, then post-initializes the modules registered with
    /// <see cref="IModulesContainer"/>.
    /// </summary>
    public abstract class HMBootstrapperBase
    {
        /// <summary>Modules the host adds in <see cref="ConfigureModuleCatalog"/> before the base call.</summary>
        protected readonly List<Type> _externalModules = new List<Type>();

        /// <summary>
        /// A single instance for the bootstrapper's lifetime. Run registers it so modules can
        /// resolve it as IModulesContainer, and InitializeModules reads its items afterwards for
        /// post-initialization.
        /// </summary>
        private readonly ModulesContainer modulesContainer = new ModulesContainer();

        /// <summary>
        /// Only stores the flag. Container and ModuleCatalog are created by Run, so both are null
        /// until Run is called.
        /// </summary>
        protected HMBootstrapperBase(bool versionRegisteringModulesLoaded)
        {
            VersionRegisteringModulesLoaded = versionRegisteringModulesLoaded;
        }

        /// <summary>Whether the modules that register versions were already loaded by the host.</summary>
        protected bool VersionRegisteringModulesLoaded { get; }

        /// <summary>
        /// Set by Run; each call of Run replaces it with a fresh container that holds none of the
        /// earlier registrations.
        /// </summary>
        public IUnityContainer Container { get; private set; }

        /// <summary>
        /// Created in Run only after every service is registered; InitializeModules enumerates it,
        /// so that method must not run before Run has set it.
        /// </summary>
        public IModuleCatalog ModuleCatalog { get; private set; }

        /// <summary>
        /// The program's own modules, by full type name; they are initialized after the host's
        /// modules (<see cref="_externalModules"/>), whose registrations they resolve. To add a
        /// module, add its full type name here; a name whose part is not in the build is skipped.
        /// </summary>
        protected virtual IEnumerable<string> GetProgramModuleTypeNames()
        {
            // ConfigureModuleCatalog looks these names up only in this class's assembly, so a type
            // that lives in another assembly is skipped just like one that is absent. The list
            // order is the initialization order. HandelCoreModule stands before the products and
            // orders modules because it registers the card-index services and repositories they
            // resolve.
            return new string[]
            {
                "Sage.PL.Forte.Subjects.DAL.ContractorsModule",
                "Sage.PL.Forte.Handel.Core.Module.HandelCoreModule",
                "Sage.PL.Forte.Handel.Pricing.Module.PricingModule",
                "Sage.PL.Forte.Products.Module.ProductsModule",
                "Sage.PL.Orders.Module.OrdersModule",
                "Sage.PL.SODImport.SODImportModule",
                "Sage.PL.Handel.ViewLayer.ViewLayerModule",
                "Sage.PL.InventoryDocuments.ApplicationLayer.InventoryDocumentsModule",
            };
        }

        /// <summary>
        /// The program's shared services (implementations in common/), one shared instance each,
        /// registered before any module is created. Add a service here, one line each.
        /// </summary>
        protected virtual void RegisterProgramServices(IUnityContainer container)
        {
            // A single EventAggregator object is registered under both the newer Prism interface
            // and the older Microsoft.Practices Prism interface. Events published through either
            // interface therefore reach subscribers of the other.
            var eventAggregator = new Prism.Events.EventAggregator();
            container.RegisterInstance<Prism.Events.IEventAggregator>(eventAggregator, new ContainerControlledLifetimeManager());
            container.RegisterInstance<Microsoft.Practices.Prism.Events.IEventAggregator>(eventAggregator, new ContainerControlledLifetimeManager());
            // A single RuntimeContext serves both IRuntimeContext and IModuleLicenceProperties, so
            // code resolving either interface sees the same object and its state.
            var runtimeContext = new RuntimeContext();
            container.RegisterInstance<IRuntimeContext>(runtimeContext, new ContainerControlledLifetimeManager());
            container.RegisterInstance<IModuleLicenceProperties>(runtimeContext, new ContainerControlledLifetimeManager());
            // The same switch object is registered under both the common and the trade
            // features-switch interfaces, so both return one instance with one set of settings.
            var featuresSwitch = new Sage.PL.Handel.Dal.Providers.HMFCardIndexFeaturesSwitch();
            container.RegisterInstance<Sage.PL.Common.Interfaces.CardIndex.ICardIndexFeaturesSwitch>(featuresSwitch, new ContainerControlledLifetimeManager());
            container.RegisterInstance<Sage.PL.Handel.Interfaces.Providers.IHMFCardIndexFeaturesSwitch>(featuresSwitch, new ContainerControlledLifetimeManager());
            // RegisterSingleton builds the implementation on its first resolve, not here, and
            // keeps it for the container's life. Its constructor dependencies therefore only need
            // to be registered by the time of that first resolve, not before this line.
            container.RegisterSingleton<Sage.PL.Common.Metadata.API.Services.IMainDataOperationsService, Sage.PL.Common.Metadata.ApplicationLayer.Server.Services.MainDataOperationsService>();
            container.RegisterSingleton<Sage.PL.Common.Metadata.API.Services.IDataToValuesService, Sage.PL.Common.Metadata.ApplicationLayer.Server.Services.DataToValuesService>();
            container.RegisterSingleton<Sage.PL.Common.Metadata.API.Interfaces.IAppSettingsProvider, Sage.PL.Common.Metadata.ApplicationLayer.Server.Services.AppSettingsProvider>();
            container.RegisterSingleton<Sage.PL.Handel.ApplicationLayer.Interfaces.IDocumentAllocator, Sage.PL.Handel.ApplicationLayer.Services.DocumentAllocator>();
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Services.Documents.ICancelDocWithGuiService, Sage.PL.Handel.ApplicationLayer.Services.CancelDocWithGuiService>();
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Repositories.WorkParameters.IWorkParametersRepository, Sage.PL.Handel.Dal.Repositories.WorkParametersRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Repositories.Departments.IDepartmentRepository, Sage.PL.Handel.Dal.Repositories.DepartmentRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Core.Interfaces.Repositories.Inventories.IInventoryRepository, Sage.PL.Handel.Dal.Repositories.InventoryRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Core.Interfaces.Repositories.Products.IVatRatesRepository, Sage.PL.Handel.Dal.Repositories.VatRatesRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Repositories.Pricing.ISellingPriceTypesRepository, Sage.PL.Handel.Dal.Repositories.SellingPriceTypesRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Core.Interfaces.Repositories.Products.IProductRepository, Sage.PL.Handel.Dal.Repositories.ProductRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Core.Interfaces.Repositories.Contractors.IContractorRepository, Sage.PL.Handel.Dal.Repositories.ContractorRepository>();
            container.RegisterSingleton<Sage.PL.Common.HtmlHelpManager.Interfaces.IHtmlHelpManager, Sage.PL.Common.HtmlHelpManager.HtmlHelpManager>();
            container.RegisterSingleton<IShowMessage, Sage.PL.Common.Controls.Services.ShowMessageService>();
            // IShellNavigator has no implementation of its own: the factory resolves IAppNavigator
            // and casts the result. IAppNavigator must be registered before the first resolve of
            // IShellNavigator, and the cast throws InvalidCastException if the object it returns
            // does not implement IShellNavigator.
            container.RegisterFactory<Sage.PL.App.Interfaces.IShellNavigator>(c => (Sage.PL.App.Interfaces.IShellNavigator)c.Resolve<Sage.PL.Navigation.Interfaces.IAppNavigator>());
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Services.IMetadataPlugin, Sage.PL.Handel.ApplicationLayer.Services.MetadataPlugin>();
            container.RegisterSingleton<Sage.PL.Handel.Core.Interfaces.Repositories.Orders.IDocumentTypeRepository, Sage.PL.Handel.Dal.Repositories.DocumentTypeRepository>();
            container.RegisterSingleton<Sage.PL.Common.Metadata.API.Services.IMetadataDTOFactory, Sage.PL.Common.Metadata.ApplicationLayer.Server.Services.MetadataDTOFactory>();
            container.RegisterSingleton<Sage.PL.Common.Metadata.API.Services.IOperationsPermissionsService, Sage.PL.Common.Metadata.ApplicationLayer.Server.Services.OperationsPermissionsService>();
            container.RegisterSingleton<Sage.PL.Common.Metadata.API.Services.IPopupUIService, Sage.PL.Common.Controls.Services.PopupUIService>();
            container.RegisterSingleton<Sage.PL.Common.Metadata.API.Services.IDataNotificationsService, Sage.PL.Common.Metadata.ApplicationLayer.Server.Services.DataNotificationsService>();
            container.RegisterSingleton<Sage.PL.Database.Interfaces.IDatabaseManager, Sage.PL.Database.Services.DatabaseManager>();
            // An empty InjectionConstructor makes Unity build TextLogger with its parameterless
            // constructor instead of choosing the longest one it can satisfy.
            container.RegisterSingleton<Microsoft.Practices.Prism.Logging.ILoggerFacade, Microsoft.Practices.Prism.Logging.TextLogger>(new InjectionConstructor());
            container.RegisterSingleton<Microsoft.Practices.Prism.Regions.IRegionManager, Microsoft.Practices.Prism.Regions.RegionManager>();
            container.RegisterSingleton<Sage.PL.Common.Interfaces.ICommonLayoutSettingsService, Sage.PL.Common.Business.Infrastructure.Settings.Repositories.CommonLayoutSettingsService>();
            container.RegisterSingleton<Sage.PL.Common.Business.Interfaces.Settings.Repositories.IParametersRepository, Sage.PL.Common.Business.Infrastructure.Settings.Repositories.ParametersRepository>();
            container.RegisterSingleton<Sage.PL.Common.Business.Interfaces.Attachments.IAttachmentsRepository, Sage.PL.Common.Business.Infrastructure.Attachments.Repositories.AttachmentsRepository>();
            container.RegisterSingleton<Sage.PL.Common.Interfaces.StaticDependenciesWrappers.Windows.IFileWrapper, Sage.PL.Common.Tools.StaticDependenciesWrappers.Windows.FileWrapper>();
            container.RegisterSingleton<Sage.PL.Common.Interfaces.StaticDependenciesWrappers.Windows.IPathWrapper, Sage.PL.Common.Tools.StaticDependenciesWrappers.Windows.PathWrapper>();
            container.RegisterSingleton<Sage.PL.Common.Interfaces.StaticDependenciesWrappers.Windows.IProcessWrapper, Sage.PL.Common.Tools.StaticDependenciesWrappers.Windows.ProcessWrapper>();
            container.RegisterSingleton<Sage.PL.Users.Interfaces.Services.IUsersService, Sage.PL.Users.Services.UsersService>();
            // As with the logger, the empty InjectionConstructor forces the parameterless
            // constructor of HtmlPreviewDefinitionRepository.
            container.RegisterSingleton<Sage.PL.Common.Business.Interfaces.HtmlPreview.Repositories.IHtmlPreviewDefinitionRepository, Sage.PL.Common.Business.Infrastructure.HtmlPreview.Repositories.HtmlPreviewDefinitionRepository>(new InjectionConstructor());
            container.RegisterSingleton<Sage.PL.Common.Business.Interfaces.HtmlPreview.Repositories.IHtmlPreviewDataRepository, Sage.PL.Common.Business.Infrastructure.HtmlPreview.Repositories.HtmlPreviewDataRepository>();
            // The HTML preview service is part 011's (by name, as the modules: a part not built is skipped).
            Type htmlCreationService = typeof(HMBootstrapperBase).Assembly.GetType("Sage.PL.Common.Business.ApplicationLayer.HtmlPreview.Services.HtmlCreationService");
            // Assembly.GetType returns null when the type is not in this class's assembly;
            // IHtmlCreationService then stays unregistered, and a later resolve of the interface
            // fails.
            if (htmlCreationService != null) container.RegisterType(typeof(Sage.PL.Common.Business.Interfaces.HtmlPreview.Services.IHtmlCreationService), htmlCreationService, null, new ContainerControlledLifetimeManager());
            container.RegisterSingleton<Sage.PL.Common.Metadata.API.Services.ITradeDictionaryElementsService, Sage.PL.Common.Business.Infrastructure.Dictionaries.Repositories.TradeDictionaryElementsService>();
            container.RegisterSingleton<Sage.PL.Common.Business.Interfaces.Dictionaries.Repositories.IDictionaryElementsRepository, Sage.PL.Common.Business.Infrastructure.Dictionaries.Repositories.DictionaryElementsRepository>();
            // The same class, DictionaryElementsRepository, is mapped from two different
            // IDictionaryElementsRepository interfaces, one in Common.Business and one in
            // Metadata.API; the fully qualified names are what keep the two lines apart.
            container.RegisterSingleton<Sage.PL.Common.Metadata.API.Repositories.IDictionaryElementsRepository, Sage.PL.Common.Business.Infrastructure.Dictionaries.Repositories.DictionaryElementsRepository>();
            container.RegisterSingleton<Sage.PL.Common.Metadata.API.Repositories.IMemoryElementsRepository, Sage.PL.Common.Metadata.ApplicationLayer.Server.Repositories.MemoryElementsRepository>();
            container.RegisterSingleton<Sage.PL.Forte.Dictionaries.Interfaces.Services.IDictionaryService, Sage.PL.Common.Business.Infrastructure.Dictionaries.Repositories.DictionaryService>();
            container.RegisterSingleton<Sage.PL.Subjects.Interfaces.Contractors.Services.IContractorsSynchronizationService, Sage.PL.Subjects.Services.TaxPayer.ContractorsSynchronizationService>();
            container.RegisterSingleton<Sage.PL.Subjects.Interfaces.Contractors.Services.IContractorChecksUIService, Sage.PL.Subjects.Services.TaxPayer.ContractorChecksUIService>();
            container.RegisterSingleton<Sage.PL.Subjects.Interfaces.Contractors.Services.IContractorTradeDataRepository, Sage.PL.Subjects.Services.TaxPayer.ContractorTradeDataRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Repositories.IProfileRepository, Sage.PL.Handel.Dal.Repositories.ProfileRepository>();
            container.RegisterSingleton<Sage.PL.Common.Interfaces.UserSettings.IUserSettingsService, Sage.PL.Common.Application.Services.UserSettingsService>();
            container.RegisterSingleton<Sage.PL.Common.Interfaces.CardIndex.ICardIndexIdentifiersRepository, Sage.PL.Common.Application.Services.CardIndexIdentifiersRepository>();
            container.RegisterSingleton<Sage.PL.Common.Interfaces.CardIndex.ISearchColumnFilter, Sage.PL.Common.Application.Services.SearchColumnFilter>();
            // DocumentHeadersRepository is mapped from four interfaces (sale, foreign order, offer
            // and purchase document repositories). Each line is a separate registration under its
            // own interface.
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Repositories.Sales.ISaleDocumentRepository, Sage.PL.Handel.Dal.Repositories.DocumentHeadersRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Repositories.Orders.IForeignOrderRepository, Sage.PL.Handel.Dal.Repositories.DocumentHeadersRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Repositories.Offers.IOfferDocumentsRepository, Sage.PL.Handel.Dal.Repositories.DocumentHeadersRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Repositories.Purchases.IPurchaseDocumentRepository, Sage.PL.Handel.Dal.Repositories.DocumentHeadersRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Repositories.Pricing.IPriceRepository, Sage.PL.Handel.Dal.Repositories.PriceRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Repositories.Pricing.IProductPricingRepository, Sage.PL.Handel.Dal.Repositories.ProductPricingRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Repositories.Pricing.IPriceListRepository, Sage.PL.Handel.Dal.Repositories.PriceListRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Repositories.IHmfSettingsRepository, Sage.PL.Handel.Dal.Repositories.HmfSettingsRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Metadata.Repositories.IProductRepository, Sage.PL.Handel.Dal.Repositories.MetadataProductRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Core.Interfaces.Repositories.Products.ICurrenciesRepository, Sage.PL.Handel.Dal.Repositories.CurrenciesRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Core.Interfaces.Repositories.Contractors.IContractorKindRepository, Sage.PL.Handel.Dal.Repositories.ContractorKindRepository>();
            // The concrete LayoutSettingsService is registered under its own type. The two
            // factories below resolve that type, so ISettingsService and ILayoutSettingsService
            // both return this same single instance.
            container.RegisterSingleton<Sage.PL.Common.Business.Infrastructure.Settings.Repositories.LayoutSettingsService>();
            container.RegisterFactory<ISettingsService>(c => c.Resolve<Sage.PL.Common.Business.Infrastructure.Settings.Repositories.LayoutSettingsService>());
            container.RegisterFactory<Sage.PL.Common.Interfaces.ILayoutSettingsService>(c => c.Resolve<Sage.PL.Common.Business.Infrastructure.Settings.Repositories.LayoutSettingsService>());
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Repositories.Inventories.IInventoryDocumentsRepository, Sage.PL.Handel.Dal.Repositories.InventoryDocumentsRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Repositories.IDocumentsTypesDescriptionsRepository, Sage.PL.Handel.Dal.Repositories.DocumentsTypesDescriptionsRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Repositories.ICatalogLookupRepository, Sage.PL.Handel.Dal.Repositories.CatalogLookupRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Repositories.IFieldLookupRepository, Sage.PL.Handel.Dal.Repositories.FieldLookupRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Repositories.IDocumentsKindsRepository, Sage.PL.Handel.Dal.Repositories.DocumentsKindsRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Repositories.IRelatedDocumentsRepository, Sage.PL.Handel.Dal.Repositories.RelatedDocumentsRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Repositories.IAdditionalFieldsRepository, Sage.PL.Handel.Dal.Repositories.AdditionalFieldsRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Repositories.IDocumentToXMLToSQLRepository, Sage.PL.Handel.Dal.Repositories.DocumentToXMLToSQLRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Core.Interfaces.Repositories.Contractors.ICountryRepository, Sage.PL.Handel.Dal.Repositories.CountryRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Core.Interfaces.Repositories.Contractors.IContractorPostOfficeAddressesRepository, Sage.PL.Handel.Dal.Repositories.ContractorPostOfficeAddressesRepository>();
            container.RegisterSingleton<Sage.PL.Handel.Core.Interfaces.Services.Documents.IDocumentAttachmentsService, Sage.PL.Handel.Dal.Repositories.DocumentAttachmentsService>();
            container.RegisterSingleton<Sage.PL.Handel.Core.Interfaces.Services.Documents.IDocumentNoticesService, Sage.PL.Handel.Dal.Repositories.DocumentNoticesService>();
            // InventoryStockService is mapped from two interfaces, inventory settlements and
            // foreign orders, each line a separate registration.
            container.RegisterSingleton<Sage.PL.Handel.Core.Interfaces.Services.Inventories.IInventorySettlementsService, Sage.PL.Handel.Dal.Repositories.InventoryStockService>();
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Services.Orders.IForeignOrdersService, Sage.PL.Handel.Dal.Repositories.InventoryStockService>();
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Services.Reservations.IProductReservationService, Sage.PL.Handel.Dal.Repositories.ProductReservationService>();
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Services.Reservations.IDocumentReservationManager, Sage.PL.Handel.Dal.Repositories.DocumentReservationManager>();
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Services.Documents.IDocumentRelatedDataInfoService, Sage.PL.Handel.Dal.Repositories.DocumentRelatedDataInfoService>();
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Services.Documents.IDynamicColumnService, Sage.PL.Handel.Dal.Repositories.DynamicColumnService>();
            container.RegisterSingleton<Sage.PL.Company.Interfaces.Services.ICompanyDataService, Sage.PL.Handel.Dal.Repositories.CompanyDataService>();
            container.RegisterSingleton<Sage.PL.Handel.Dal.ITradeDbContextFactory, Sage.PL.Handel.Dal.Repositories.TradeDbContextFactory>();
            container.RegisterSingleton<Sage.PL.Handel.Interfaces.Services.Reports.IReportTemplateService, Sage.PL.Handel.Dal.Repositories.ReportTemplateService>();
            container.RegisterSingleton<Sage.PL.App.Interfaces.IApplicationInfo, Sage.PL.App.ApplicationInfo>();
            container.RegisterSingleton<Sage.PL.Common.Business.Interfaces.Tags.Repositories.ICachedTagsRepository, Sage.PL.Common.Business.Tags.Repositories.CachedTagsRepository>();
        }

        public void Run()
        {
            // Each run starts from an empty container; everything below registers into this new
            // one.
            Container = new UnityContainer();
            // Added before anything is registered or resolved, so every later resolve of an array
            // type, including the modules' IEnumerable<T> to T[] mappings, is built from the named
            // registrations of the element type.
            Container.AddExtension(new ArrayMappingExtension());
            // Registered before any module is created, so modules can resolve this same
            // modulesContainer and add themselves to it for post-initialization.
            Container.RegisterInstance<IModulesContainer>(modulesContainer, new ContainerControlledLifetimeManager());
            // One Prism UnityContainerExtension wraps the container and is registered as both
            // IContainerRegistry and IContainerProvider. It is also the object passed to the newer
            // Prism modules' RegisterTypes and OnInitialized.
            var containerExtension = new UnityContainerExtension(Container);
            Container.RegisterInstance<IContainerRegistry>(containerExtension, new ContainerControlledLifetimeManager());
            Container.RegisterInstance<IContainerProvider>(containerExtension, new ContainerControlledLifetimeManager());
            // The container goes to FServiceLocator before the services are registered, so code
            // reaching the container through it during the rest of Run gets this container.
            FServiceLocator.SetContainer(Container);
            RegisterProgramServices(Container);

            // The four abstract hooks run after RegisterProgramServices. If a derived bootstrapper
            // registers an interface the program already mapped, its registration is the later
            // one, and Unity resolves the most recent default registration.
            RegisterHMeArchiveImportService(Container);
            RegisterHMTaxPayerSettingsRepository(Container);
            RegisterCompanyStateProvider(Container);
            RegisterBasUpdateLegacyService(Container);

            // The catalog is created only after all services, so every module it leads to is built
            // from a container that already holds the shared services.
            ModuleCatalog = new ModuleCatalog();
            // The generic argument is inferred from the property's type, so the catalog is
            // registered as IModuleCatalog and modules resolving it get this same object.
            Container.RegisterInstance(ModuleCatalog, new ContainerControlledLifetimeManager());
            ConfigureModuleCatalog(ModuleCatalog);

            InitializeModules(containerExtension);
        }

        /// <summary>The flag is not read; the run is the same.</summary>
        public virtual void Run(bool runWithDefaultConfiguration)
        {
            Run();
        }

        /// <summary>Nothing to prepare on the managed side before a conversion.</summary>
        public void InitConversion()
        {
        }

        /// <summary>
        /// Adds the host's modules (<see cref="_externalModules"/>), then the program's own
        /// (<see cref="GetProgramModuleTypeNames"/>).
        /// </summary>
        protected virtual void ConfigureModuleCatalog(IModuleCatalog moduleCatalog)
        {
            // Host modules go first so the program's modules, which come later in catalog order,
            // can resolve what the host modules register.
            foreach (Type moduleType in _externalModules)
            {
                moduleCatalog.AddModule(new ModuleInfo(moduleType));
            }
            foreach (string typeName in GetProgramModuleTypeNames())
            {
                // Assembly.GetType searches only this class's assembly and returns null instead of
                // throwing when the name is not found, so such names are skipped without any
                // message.
                Type moduleType = typeof(HMBootstrapperBase).Assembly.GetType(typeName);
                if (moduleType != null)
                {
                    moduleCatalog.AddModule(new ModuleInfo(moduleType));
                }
            }
        }

        /// <summary>
        /// Creates each module of the catalog through the container, in catalog order, and
        /// initializes it in its generation's way; then post-initializes every registered module.
        /// </summary>
        protected virtual void InitializeModules(UnityContainerExtension containerExtension)
        {
            // ToList takes a snapshot of the catalog, so modules added to it during this loop are
            // not initialized by the loop.
            foreach (ModuleInfo moduleInfo in ModuleCatalog.Modules.ToList())
            {
                // ModuleInfo keeps the type as a name. Type.GetType with true throws if that name
                // cannot be loaded rather than returning null. Resolving through the container
                // builds the module with constructor injection, as HandelCoreModule's constructor
                // taking IUnityContainer relies on.
                object module = Container.Resolve(Type.GetType(moduleInfo.ModuleType, true));
                // A module may implement both Prism interfaces; both blocks then run, the newer
                // RegisterTypes and OnInitialized first, then the older Initialize.
                if (module is Prism.Modularity.IModule module7)
                {
                    // RegisterTypes and OnInitialized run back to back for each module, so a
                    // module's OnInitialized sees only its own registrations and those of modules
                    // earlier in the catalog.
                    module7.RegisterTypes(containerExtension);
                    module7.OnInitialized(containerExtension);
                }
                if (module is Microsoft.Practices.Prism.Modularity.IModule module4)
                {
                    module4.Initialize();
                }
            }
            // Runs only after every catalog module has initialized. ToList snapshots the items, so
            // an item added during post-initialization does not disturb the loop and is not
            // post-initialized by it. Items are called in the order the modules container yields
            // them.
            foreach (IPostInitializableModule module in modulesContainer.Items.OfType<IPostInitializableModule>().ToList())
            {
                module.PostInitialize();
            }
        }

        /// <summary>
        /// Run calls these four hooks after RegisterProgramServices and before the module catalog
        /// is built. Each derived bootstrapper must supply all four, so every registration they
        /// make is in place before any module is created.
        /// </summary>
        protected abstract void RegisterHMeArchiveImportService(IUnityContainer container);

        protected abstract void RegisterHMTaxPayerSettingsRepository(IUnityContainer container);

        protected abstract void RegisterCompanyStateProvider(IUnityContainer container);

        protected abstract void RegisterBasUpdateLegacyService(IUnityContainer container);
    }
}
