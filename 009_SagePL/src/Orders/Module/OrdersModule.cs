/*
 * Registers the orders feature with a Prism desktop shell backed by a Unity container. Initialize
 * maps query sources, list navigators and kind and catalog repositories in the container, then
 * adds side bars, toolbar and context plugins, two navigation entries and the routed-command
 * handlers, and finally starts four SQL view refreshers. Navigation entries build the own and
 * foreign order lists through CreateView, which also stores the list's print operation for
 * PrintExecuted to reuse. Menu entries are built on demand whenever the operations register raises
 * MenuOperationsNeeded for a card index name. Many can-execute and execute handlers gate on
 * permission strings through VerifyAccess, which caches each user's answer for five seconds of
 * sliding expiration.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Unity;
using Unity.Lifetime;


using Sage.PL.App.Interfaces;
using Sage.PL.App.Interfaces.DTO;
using Sage.PL.Common.Application;
using Sage.PL.Common.Controls;
using Sage.PL.Common.Controls.Helpers;
using Sage.PL.Common.Controls.Views;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Business.ViewLayer.HtmlPreview;
using Sage.PL.Common.Module.Helpers;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.Handel.ApplicationLayer.DAL;
using Sage.PL.Handel.ApplicationLayer.Services;
using Sage.PL.Handel.BusinessLayer.DTO;
using Sage.PL.Handel.BusinessLayer.Entities.Documents;
using Sage.PL.Handel.Core.Interfaces.Commands.Orders;
using Sage.PL.Handel.Core.Interfaces.Repositories.Orders;
using Sage.PL.Handel.Core.Interfaces.Services.Orders;
using Sage.PL.Handel.Dal;
using Sage.PL.Handel.Dal.Repositories;
using Sage.PL.Handel.Interfaces.DTO.Orders;
using Sage.PL.Handel.Interfaces.Helpers;
using Sage.PL.Handel.Interfaces.HmfInterop;
using Sage.PL.Handel.Interfaces.Providers;
using Sage.PL.HandelBusinessLayer.Enums;
using Sage.PL.Orders.ApplicationLayer.Services;
using Sage.PL.OrdersModule.Module.Sources;
using Sage.PL.Orders.Module.Sources.ForeignOrders;
using Sage.PL.Orders.Module.Sources.OwnOrders;
using Sage.PL.Orders.ViewLayer.Views;
using Sage.PL.Orders.ViewLayer.Views.ForeginOrders.CardIndex;
using Sage.PL.Orders.ViewLayer.Views.OwnOrders.CardIndex;
using Sage.PL.Users.Interfaces;
using Sage.PL.Users.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Runtime.Caching;
using Sage.PL.Navigation.Interfaces;

namespace Sage.PL.Orders.Module
{
    /// <summary>
    /// Prism initializes the modules named in ModuleDependency before this one. OnDemand = false
    /// has the module catalog initialize it as soon as it is available, not only on an explicit
    /// load request.
    /// </summary>
    [ModuleDependency("HandelCoreModule")] // referencja na moduł, z którego potrzebujemy usług
    [ModuleDependency("Contractors")] // referencja na moduł, z którego potrzebujemy usług
    [ModuleAttribute(ModuleName = "Orders", OnDemand = false)]
    public class OrdersModule : IModule
    {

        private readonly ILoggerFacade logger;
        private readonly IRegionManager regionManager;
        private readonly IUnityContainer container;
        private readonly IShellNavigator shellNavigator;
        private readonly IAppNavigator appNavigator;
        private readonly ILoginService loginService;
        private readonly IPermissionsManager permissionsManager;
        private readonly IHmfNavigator hmfNavigator;
        private readonly ICardIndexMenuOperationsRegister cardIndexMenuOperationsRegister;
        private readonly ICardIndexFormsNavigator cardIndexFormsNavigator;
        /// <summary>
        /// Four refreshers of one type, each bound in Initialize to one card index view name and
        /// id. They are told apart only by their position in the constructor.
        /// </summary>
        private readonly CardIndexSQLViewRefresher cardIndexSQLViewRefresher1;
        private readonly CardIndexSQLViewRefresher cardIndexSQLViewRefresher2;
        private readonly CardIndexSQLViewRefresher cardIndexSQLViewRefresher3;
        private readonly CardIndexSQLViewRefresher cardIndexSQLViewRefresher4;
        private readonly IShowMessage showMessage;
        private readonly ICardIndexViewSelector viewSelector;
        /// <summary>
        /// Not readonly because it is resolved from the container on first use by the two card
        /// index visibility checks and then kept for later calls.
        /// </summary>
        private IHMFCardIndexFeaturesSwitch cardIndexFeaturesSwitch;
        private readonly IDocumentTypeRepository documentTypeRepository;
        private readonly IHmfContextManager hmfContextManager;
        /// <summary>
        /// Built once in the constructor. Every own-order "new document" path, from menu entries
        /// and from routed commands, opens its form through this helper.
        /// </summary>
        private readonly NewDocumentHelper newDocumentHelper;
        private readonly ICardIndexLastViewedItemsRepository lastViewedItemsRepository;

        /// <summary>
        /// Per-instance store of permission answers. Only VerifyAccess reads or writes it, with
        /// keys made of the user's login and the full permission string.
        /// </summary>
        private MemoryCache permisionsCache = new MemoryCache("OrdersModule.PermisionsCache");
        /// <summary>
        /// One policy object is shared by every entry VerifyAccess adds. Its sliding expiration is
        /// only set at the end of Initialize.
        /// </summary>
        private CacheItemPolicy cachePolicy = new CacheItemPolicy();
        /// <summary>
        /// Tooltip text that CanExecuteNewForeignOrder puts on a disabled CommandButton when the
        /// create-order permission is missing.
        /// </summary>
        private const string _missingEditOrdersPermission = "Użytkownik nie ma prawa 'Obsługa\u00A0zamówień własnych i obcych'";
        /// <summary>
        /// Holds the print item of the most recently created own or foreign orders list.
        /// OnViewCreated overwrites it each time such a list is built, and PrintExecuted does
        /// nothing while it is null.
        /// </summary>
        private CardIndexMenuOperation printOperation;

        /// <summary>
        /// Only stores the injected services and builds the new-document helper. No registration
        /// takes place until Initialize runs. The order of the four refresher parameters decides
        /// which view each refresher is initialized for.
        /// </summary>
        public OrdersModule(IUnityContainer container, IShellNavigator shellNavigator, IAppNavigator appNavigator,
            IHmfNavigator hmfNavigator, ILoginService loginService, IPermissionsManager permissionsManager,
            ICardIndexMenuOperationsRegister cardIndexMenuOperationsRegister, ICardIndexFormsNavigator cardIndexFormsNavigator,
            CardIndexSQLViewRefresher cardIndexSQLViewRefresher1,
            CardIndexSQLViewRefresher cardIndexSQLViewRefresher2,
            CardIndexSQLViewRefresher cardIndexSQLViewRefresher3,
            CardIndexSQLViewRefresher cardIndexSQLViewRefresher4,
            IShowMessage showMessage, ILoggerFacade logger, IRegionManager regionManager, ICardIndexViewSelector viewSelector,
            IDocumentTypeRepository documentTypeRepository, IHmfContextManager hmfContextManager, ICardIndexLastViewedItemsRepository lastViewedItemsRepository)
        {
            this.container = container;
            this.shellNavigator = shellNavigator;
            this.appNavigator = appNavigator;
            this.hmfNavigator = hmfNavigator;
            this.loginService = loginService;
            this.permissionsManager = permissionsManager;
            this.cardIndexMenuOperationsRegister = cardIndexMenuOperationsRegister;
            this.cardIndexFormsNavigator = cardIndexFormsNavigator;
            this.cardIndexSQLViewRefresher1 = cardIndexSQLViewRefresher1;
            this.cardIndexSQLViewRefresher2 = cardIndexSQLViewRefresher2;
            this.cardIndexSQLViewRefresher3 = cardIndexSQLViewRefresher3;
            this.cardIndexSQLViewRefresher4 = cardIndexSQLViewRefresher4;
            this.showMessage = showMessage;
            this.logger = logger;
            this.regionManager = regionManager;
            this.viewSelector = viewSelector;
            this.documentTypeRepository = documentTypeRepository;
            this.hmfContextManager = hmfContextManager;
            this.lastViewedItemsRepository = lastViewedItemsRepository;
            // The helper gets the same repository and forms navigator the module holds, so new
            // own-order forms open through the same navigator as view and edit forms.
            this.newDocumentHelper = new NewDocumentHelper(
                documentTypeRepository,
                cardIndexFormsNavigator);
        }

        /// <summary>
        /// Runs the registration steps in a fixed sequence: the order service, the container
        /// mappings, the side bars, the menu operation handler, the navigation entries, the toolbar
        /// plugins, the command handlers and then the refreshers. The permission cache's expiration
        /// is set last, after everything else is wired.
        /// </summary>
        public void Initialize()
        {
            logger.Log("Order module initialize", Category.Info, Priority.High);

            // Dodatkowe rejestracje
            container.RegisterTypeWithOurPolicy<IOrderService, OrderService>();

            // Konfiguracja kontenera
            ConfigureContainer();

            // Rejestracja bocznych paneli filtrów, rodzajów i katalogów
            RegisterCardPlugins();

            // Rejestracja menu operacji do CardIndex
            RegisterMenuOperations();

            // Rejestracja komend nawigacyjnych wyświetlanych w lewym panelu
            AddNavigationCommands();

            // Rejestracja tasm menu
            RegisterRoutedUICommands();

            // Rejestracja obsługi routed commands - komend rozprowadzanych po drzewie obiektów
            RegisterRoutedUICommandsHandlers();

            // Inicjalizowanie odświeżania danych Kartotek z nazwą
            cardIndexSQLViewRefresher1.Init("OwnOrdersCardIndexView", new Guid("AEF1DE1B-30D6-4ED7-A60F-BA921A7D6FB0"));
            // Each refresher is paired with one list view name and a fixed id. Swapping the
            // constructor arguments would swap which view each refresher serves.
            cardIndexSQLViewRefresher2.Init("ForeignOrdersCardIndexView", new Guid("5359CADE-FBC1-4F7F-A6C1-D373AA6FD631"));
            cardIndexSQLViewRefresher3.Init("OwnOrdersPositionsDocumentsCardIndexView", new Guid("8727349E-4B59-4EE4-931F-5569F6291B45"));
            cardIndexSQLViewRefresher4.Init("ForeignOrdersPositionsDocumentsCardIndexView", new Guid("C1BAABCA-B0BB-4CB9-BB94-22EE5BB128BC"));

            // Entries added from here on drop out after five seconds without a read. Example: a
            // button's can-execute check that runs every second keeps its entry alive, while a
            // check last run six seconds ago goes back to the permissions manager. A
            // CacheItemPolicy left at its defaults sets no expiration at all.
            this.cachePolicy.SlidingExpiration = TimeSpan.FromSeconds(5);

        }

        /// <summary>
        /// No menu entries are built here. The register raises MenuOperationsNeeded when a card
        /// index asks for its operations, and the handler below fills the list for that name only.
        /// </summary>
        private void RegisterMenuOperations()
        {
            cardIndexMenuOperationsRegister.MenuOperationsNeeded +=
                CardIndexMenuOperationsRegister_MenuOperationsNeeded;
        }

        #region Obsługa pozycji w bocznych menu (Nowe, Eksporty, Wydruki kontekstowe)

        /// <summary>
        /// Fills the event's list according to e.CardIndexName. Each of the four order list names
        /// gets the same Excel export entry with Alt+K, and only the own-orders list also gets "new
        /// document" entries, one for each active own-order document type. Any other name leaves
        /// the list untouched. These names must match the card index names used when the plugins
        /// and context menus are registered.
        /// </summary>
        private void CardIndexMenuOperationsRegister_MenuOperationsNeeded(object sender, MenuOperationsNeededEventArgs e)
        {
            // Stays 1 for every entry built in this handler and is passed in the same argument
            // slot of each CardIndexMenuOperation.
            int subKindMenuCounter = 1;

            if (e.CardIndexName == "Zamówienia własne")
            {
                // The filtered and sorted query is deferred. GetAll runs once here, but each of
                // the three foreach loops below enumerates its result again and applies its own
                // type filter on top.
                var ownDocumentTypes = documentTypeRepository.GetAll()
                    .Where(dt => dt.Active && dt.BaseType == DocumentBaseTypeEnum.OwnDocOrder)
                    .OrderBy(dt => dt.Type);

                // Running position for the "new" entries across all groups. Example: two offer
                // types, one forecast type and three order types give offers at 1 and 2, forecast
                // at 3, the separator at 4 and orders at 5 to 7.
                int i = 1;
                int separatorIndex = 1;
                // First group: offer-type document types. Each entry is captioned with the type's
                // name and code after the shared "Nowy~/!" prefix and carries the document type as
                // its data.
                foreach (var dt in ownDocumentTypes.Where(dt => dt.Type == DocumentTypeEnum.OrderOff && dt.Active))
                {
                    // The DelegateCommand's generic type selects the
                    // NewOwnOrderExecuted(CardIndexOperationCommandParam) and
                    // CanExecuteNewOwnOrder(object) overloads, not the routed-event handlers that
                    // have the same names.
                    var newOrderOfferOperation = new CardIndexMenuOperation(
                        $"Nowy~/!{dt.Name} ({dt.Code})",
                        null,
                        new DelegateCommand<CardIndexOperationCommandParam>(
                            NewOwnOrderExecuted,
                            CanExecuteNewOwnOrder),
                        subKindMenuCounter,
                        dt,
                        i);
                    // Each entry added here advances i, so the next group continues the numbering.
                    e.MenuOperations.Add(newOrderOfferOperation);
                    i++;
                }
                // Second group: forecast types, numbered after the offers with the same counter.
                foreach (var dt in ownDocumentTypes.Where(dt => dt.Type == DocumentTypeEnum.Forecast && dt.Active))
                {
                    var newPreOrderOperation = new CardIndexMenuOperation(
                        $"Nowy~/!{dt.Name} ({dt.Code})",
                        null,
                        new DelegateCommand<CardIndexOperationCommandParam>(
                            NewOwnOrderExecuted,
                            CanExecuteNewOwnOrder),
                        subKindMenuCounter,
                        dt,
                        i);

                    // Same command and permission check as the offer entries. Only the document
                    // type attached to the entry differs.
                    e.MenuOperations.Add(newPreOrderOperation);
                    i++;
                }
                // A separator entry is added only when at least one offer or forecast entry was
                // added, which moves i past 1. With none, i is still 1, no separator appears and
                // order entries start at 1.
                if (separatorIndex < i)
                {
                    // The separator has caption "-" under the "Nowy~/!" prefix and no gesture or
                    // command.
                    e.MenuOperations.Add(new CardIndexMenuOperation("Nowy~/!-", null, null, i));
                    i++;
                    separatorIndex = i;
                }
                // Third group: plain order types, placed after the separator when there is one.
                foreach (var dt in ownDocumentTypes.Where(dt => dt.Type == DocumentTypeEnum.Order && dt.Active))
                {
                    var newOrderOperation = new CardIndexMenuOperation(
                        $"Nowy~/!{dt.Name} ({dt.Code})",
                        null,
                        new DelegateCommand<CardIndexOperationCommandParam>(
                            NewOwnOrderExecuted,
                            CanExecuteNewOwnOrder),
                        subKindMenuCounter,
                        dt,
                        i);

                    // As in the earlier groups, each entry opens the "new own order" form for its
                    // own document type when executed.
                    e.MenuOperations.Add(newOrderOperation);
                    i++;
                }

                #region Eksport
                // Operacje
                e.MenuOperations.Add(new CardIndexMenuOperation("Eksport~/!E_ksport do excela",
                    new KeyGesture(Key.K, ModifierKeys.Alt),
                    new DelegateCommand<CardIndexOperationCommandParam>(
                        ExportGridDataToExcelExecuted,
                        CanExecuteExportGridDataToExcel), subKindMenuCounter, "Eksport~/!Eksport do _excela", 1));
                #endregion Eksport
            }
            else if (e.CardIndexName == "Zamówienia obce")
            {
                #region Eksport
                // Operacje
                e.MenuOperations.Add(new CardIndexMenuOperation("Eksport~/!E_ksport do excela",
                    new KeyGesture(Key.K, ModifierKeys.Alt),
                    new DelegateCommand<CardIndexOperationCommandParam>(
                        ExportGridDataToExcelExecuted,
                        CanExecuteExportGridDataToExcel), subKindMenuCounter, "Eksport~/!Eksport do _excela", 1));
                #endregion Eksport

            }
            else if (e.CardIndexName == "Zamówienia własne - pozycje")
            {
                #region Eksport
                // Operacje
                e.MenuOperations.Add(new CardIndexMenuOperation("Eksport~/!E_ksport do excela",
                    new KeyGesture(Key.K, ModifierKeys.Alt),
                    new DelegateCommand<CardIndexOperationCommandParam>(
                        ExportGridDataToExcelExecuted,
                        CanExecuteExportGridDataToExcel), subKindMenuCounter, "Eksport~/!Eksport do _excela", 1));
                #endregion Eksport

            }
            else if (e.CardIndexName == "Zamówienia obce - pozycje")
            {
                #region Eksport
                // Operacje
                e.MenuOperations.Add(new CardIndexMenuOperation("Eksport~/!E_ksport do excela",
                    new KeyGesture(Key.K, ModifierKeys.Alt),
                    new DelegateCommand<CardIndexOperationCommandParam>(
                        ExportGridDataToExcelExecuted,
                        CanExecuteExportGridDataToExcel), subKindMenuCounter, "Eksport~/!Eksport do _excela", 1));
                #endregion Eksport

            }

        }

        /// <summary>
        /// Always true, so the export entry is never greyed out. The export permission is checked
        /// only when the entry runs.
        /// </summary>
        private bool CanExecuteExportGridDataToExcel(object par)
        {
            return true;
        }

        /// <summary>
        /// A user without the export permission gets a warning naming their login, and nothing is
        /// exported.
        /// </summary>
        private void ExportGridDataToExcelExecuted(CardIndexOperationCommandParam par)
        {
            var exportPermission = "{'Lorvomex':'2060','LorvomexERP':'HMF2060'}";
            if (!(VerifyAccess(exportPermission)))
            {
                showMessage.ShowWarning(string.Format(
                    "Użytkownik {0} nie ma prawa do przeprowadzania operacji importu lub eksportu danych.",
                    loginService.CurrentUser.Login), null);
                return;
            }

            // The parameter is cast to CardIndexCommandParam to reach the grid's IExport
            // interface. A list that offers none makes the export a no-op.
            var export = ((CardIndexCommandParam)par).GetInterface<IExport>();
            if (export != null)
            {
                // Repeats the check made above. Within five seconds of that call it is answered
                // from the cache entry the first call wrote.
                if (VerifyAccess(exportPermission))
                {
                    export.ExportGridDataToExcel();
                }
            }
        }
        #endregion Obsługa pozycji w bocznych menu (Nowe, Eksporty, Wydruki kontekstowe)

        #region Rejestracja DataFlow bocznych list filtrów, poziomów sprawozdań i kartotek z katalogować

        /// <summary>
        /// Adds side panels to each list by row DTO type: filters for all four lists, and kinds and
        /// catalogs for the two order lists only.
        /// </summary>
        private void RegisterCardPlugins()
        {
            // Filter side bars for own and foreign orders and for their two position lists.
            container.RegisterFiltersSideBar<ForeignOrderCardIndexDTO>();
            container.RegisterFiltersSideBar<ForeignOrderPositionsDocumentListDTO>();
            container.RegisterFiltersSideBar<OwnOrderCardIndexDTO>();
            container.RegisterFiltersSideBar<OwnOrderPositionsDocumentListDTO>();


            // Kind side bar arguments in order: the save-permission check, the new-kind opener,
            // the edit-kind opener, the assign-permission check, then a code string that the
            // own-orders kind side bar uses as well.
            container.RegisterKindsSideBar<ForeignOrderCardIndexDTO, ForeignOrderKind>(
                CheckCanSaveKinds,
                OpenNewKindView,
                OpenEditKindView,
                CheckCanSetKinds,
                "ZO");

            // The third argument is a callback that does nothing. Only the two permission checks
            // supply behavior to the catalog side bar.
            container.RegisterCatalogsSideBar<ForeignOrderCardIndexDTO>(
                CheckCanSaveCatalogs,
                CheckCanSetCatalogs,
                (s) => { },
                "XT");


            // Same shape as the foreign-orders kind side bar. Only the kind type and the two
            // openers, which go to the own-order kind views, differ.
            container.RegisterKindsSideBar<OwnOrderCardIndexDTO, OwnDocumentOrderKind>(
                CheckCanSaveKinds,
                OpenNewOwnOrderKindView,
                OpenEditOwnOrderKindView,
                CheckCanSetKinds,
                "ZO");

            // Same catalog side bar setup as for foreign orders, with the same checks and code.
            container.RegisterCatalogsSideBar<OwnOrderCardIndexDTO>(
                CheckCanSaveCatalogs,
                CheckCanSetCatalogs,
                (s) => { },
                "XT");
        }

        /// <summary>
        /// Asks the permissions manager directly with the current user on every call. Unlike the
        /// module's VerifyAccess there is no cache and no catch here, and the same holds for the
        /// other side bar checks below.
        /// </summary>
        private bool CheckCanSetCatalogs()
        {
            var assignCatalog = "{'Lorvomex':'2326','LorvomexERP':'HMF2326'}";
            return this.permissionsManager.VerifyAccess(this.loginService.CurrentUser, assignCatalog);
        }

        private bool CheckCanSaveCatalogs()
        {
            var editCatalog = "{'Lorvomex':'2250','LorvomexERP':'HMF2250'}";
            return this.permissionsManager.VerifyAccess(this.loginService.CurrentUser, editCatalog);
        }

        /// <summary>
        /// Receives the kind id from the side bar and opens that foreign-order kind for editing.
        /// </summary>
        private void OpenEditKindView(int kindId)
        {
            this.hmfNavigator.OpenForeignOrdersKind(kindId);
        }

        /// <summary>
        /// Opens an empty foreign-order kind form through the navigator.
        /// </summary>
        private void OpenNewKindView()
        {
            this.hmfNavigator.NewForeignOrdersKind();
        }

        /// <summary>
        /// Own-order counterpart of OpenNewKindView.
        /// </summary>
        private void OpenNewOwnOrderKindView()
        {
            this.hmfNavigator.NewOwnOrdersKind();
        }

        /// <summary>
        /// Own-order counterpart of OpenEditKindView, taking the side bar's kind id.
        /// </summary>
        private void OpenEditOwnOrderKindView(int kindId)
        {
            this.hmfNavigator.OpenOwnOrdersKind(kindId);
        }

        private bool CheckCanSetKinds()
        {
            var assignKind = "{'Lorvomex':'2327','LorvomexERP':'HMF2327'}";
            return this.permissionsManager.VerifyAccess(this.loginService.CurrentUser, assignKind);
        }

        /// <summary>
        /// Controls whether kinds may be saved from the kind side bars. It is passed as the first
        /// argument of both kind side bar registrations.
        /// </summary>
        private bool CheckCanSaveKinds()
        {
            var editKind = "{'Lorvomex':'2260','LorvomexERP':'HMF2260'}";
            return this.permissionsManager.VerifyAccess(this.loginService.CurrentUser, editKind);
        }

        /// <summary>
        /// Uses the manager's one-argument overload, which takes no user from this module, and
        /// bypasses the cache.
        /// </summary>
        private bool CheckCanChangeUnconfirmedPositionDimensioning()
        {
            var changeUnconfirmedPositionDimensioning = "{'Lorvomex':'2372','LorvomexERP':'HMF2372'}";
            return this.permissionsManager.VerifyAccess(changeUnconfirmedPositionDimensioning);
        }

        /// <summary>
        /// Same pattern as the check above, with its own permission string.
        /// </summary>
        private bool CheckCanChangeApprovedPositionDimensioning()
        {
            var changeApprovedPositionDimensioning = "{'Lorvomex':'2373','LorvomexERP':'HMF2373'}";
            return this.permissionsManager.VerifyAccess(changeApprovedPositionDimensioning);
        }

        #endregion Rejestracja DataFlow bocznych list filtrów, poziomów sprawozdań i kartotek z katalogować

        #region Konfiguracja unity kontenera (IoC)
        /// <summary>
        /// Maps interfaces to implementations in the module's Unity container. Query sources go
        /// through RegisterTypeWithOurPolicy without a lifetime manager, while navigators and kind
        /// and catalog repositories get ContainerControlledLifetimeManager, so the container
        /// returns one shared instance for each of those registrations.
        /// </summary>
        private void ConfigureContainer()
        {
            // Rejestracja źródeł danych (kwerendy SQL)
            container.RegisterTypeWithOurPolicy<ICardIndexQueryableSource<ForeignOrderCardIndexDTO>, ForeignOrdersCardIndexQueryableSource>();
            // ICardIndexQueryableSource<T> is keyed by row DTO type, so each list finds its SQL
            // source through the DTO it displays.
            container.RegisterTypeWithOurPolicy<ICardIndexQueryableSource<OwnOrderCardIndexDTO>, OwnOrdersCardIndexQueryableSource>();

            // One navigator instance per list view type for the container's lifetime.
            container.RegisterTypeWithOurPolicy<ICardIndexNavigator<ForeignOrdersCardIndexView>,
                CardIndexNavigator<ForeignOrdersCardIndexView>>(
                new ContainerControlledLifetimeManager());

            container.RegisterTypeWithOurPolicy<ICardIndexNavigator<OwnOrdersCardIndexView>,
                CardIndexNavigator<OwnOrdersCardIndexView>>(
                new ContainerControlledLifetimeManager());

            // Kind repositories are registered with Unity's plain RegisterType, not the module's
            // policy extension.
            container.RegisterType<ICardIndexKindRepository<ForeignOrderKind>,
                 ForeignOrderKindsRepository>(
                 new ContainerControlledLifetimeManager());

            // The same catalog repository class backs both catalog interfaces for foreign-order
            // rows. Each registration has its own lifetime manager object.
            container.RegisterTypeWithOurPolicy<IRepositoryWithCatalogs<ForeignOrderCardIndexDTO>,
                ForeignOrderCatalogsRepository>(
                new ContainerControlledLifetimeManager());
            // Second mapping to ForeignOrderCatalogsRepository, this time for
            // ICardIndexCatalogRepository.
            container.RegisterType<ICardIndexCatalogRepository<ForeignOrderCardIndexDTO>,
                ForeignOrderCatalogsRepository>(
                new ContainerControlledLifetimeManager());

            // Own-order kinds use OwnOrderKindsRepository with a shared lifetime, mirroring the
            // foreign-order kinds.
            container.RegisterType<ICardIndexKindRepository<OwnDocumentOrderKind>,
                OwnOrderKindsRepository>(
                new ContainerControlledLifetimeManager());

            // The own-order catalog repository answers both catalog interfaces, as on the foreign
            // side.
            container.RegisterTypeWithOurPolicy<IRepositoryWithCatalogs<OwnOrderCardIndexDTO>,
                OwnOrderCatalogsRepository>(
                new ContainerControlledLifetimeManager());
            container.RegisterType<ICardIndexCatalogRepository<OwnOrderCardIndexDTO>,
                OwnOrderCatalogsRepository>(
                new ContainerControlledLifetimeManager());


            #region Widoki kartotek pozycji, dokumentów zaopiniowanych

            // SQL sources and navigators for the two position lists, keyed by their position DTO
            // types.
            container.RegisterTypeWithOurPolicy<ICardIndexQueryableSource<OwnOrderPositionsDocumentListDTO>, OwnOrdersPostionsCardIndexListQueryableSource>();

            container.RegisterTypeWithOurPolicy<ICardIndexNavigator<OwnOrdersPositionsDocumentsCardIndexView>,
               CardIndexNavigator<OwnOrdersPositionsDocumentsCardIndexView>>(
               new ContainerControlledLifetimeManager());

            // The foreign position list is registered the same way as the own position list above.
            container.RegisterTypeWithOurPolicy<ICardIndexQueryableSource<ForeignOrderPositionsDocumentListDTO>, ForeignOrdersPostionsCardIndexListQueryableSource>();

            container.RegisterTypeWithOurPolicy<ICardIndexNavigator<ForeignOrdersPositionsDocumentsCardIndexView>,
               CardIndexNavigator<ForeignOrdersPositionsDocumentsCardIndexView>>(
               new ContainerControlledLifetimeManager());
            #endregion Widoki kartotek pozycji, dokumentów zaopiniowanych


        }
        #endregion Konfiguracja unity kontenera (IoC)

        #region Sprawdzenie uprawnień

        /// <summary>
        /// Decides whether the foreign-orders navigation entry can be used. The feature switch is
        /// resolved lazily, and when the new forms card index is unavailable the view counts as
        /// hidden, so the method returns false even for a permitted user.
        /// </summary>
        private bool CheckCanViewForeignOrdersCardIndex()
        {
            var foreignOrdersCardIndexViewVisibility = CardIndexViewVisibility.Visible;

            // First call resolves the switch and stores it in the field. Later calls, including
            // those from CheckCanViewOwnOrdersCardIndex, reuse it.
            if (this.cardIndexFeaturesSwitch == null)
            {
                this.cardIndexFeaturesSwitch = this.container.Resolve<IHMFCardIndexFeaturesSwitch>();
            }

            // Example: switch on and the view selector reporting Visible gives true when the user
            // holds the permission. Switch on and the selector reporting Hidden gives false.
            if (this.cardIndexFeaturesSwitch.NewFormsCardIndexAvailable)
            {
                foreignOrdersCardIndexViewVisibility = viewSelector.GetViewVisibility("Zamówienia obce");
            }
            else
            {
                foreignOrdersCardIndexViewVisibility = CardIndexViewVisibility.Hidden;
            }

            // Both conditions must pass. The permission goes through the cached VerifyAccess, so
            // frequent re-evaluation costs at most one manager call per five seconds of idle time.
            var viewForeignOrdersOrdersList = "{'Lorvomex':'2298','LorvomexERP':'HMF2298'}";
            return this.VerifyAccess(viewForeignOrdersOrdersList) && foreignOrdersCardIndexViewVisibility != CardIndexViewVisibility.Hidden;
        }

        /// <summary>
        /// Same logic as the foreign-orders check, behind an extra gate on own-orders function
        /// availability.
        /// </summary>
        private bool CheckCanViewOwnOrdersCardIndex()
        {
            var ownOrdersCardIndexViewVisibility = CardIndexViewVisibility.Visible;

            if (this.cardIndexFeaturesSwitch == null)
            {
                this.cardIndexFeaturesSwitch = this.container.Resolve<IHMFCardIndexFeaturesSwitch>();
            }

            // When own-orders functions are unavailable, the method returns false without checking
            // visibility or permission.
            if (this.cardIndexFeaturesSwitch.IsOwnOrdersFuncAvailable)
            {

                if (this.cardIndexFeaturesSwitch.NewFormsCardIndexAvailable)
                {
                    ownOrdersCardIndexViewVisibility = viewSelector.GetViewVisibility("Zamówienia własne");
                }
                else
                {
                    ownOrdersCardIndexViewVisibility = CardIndexViewVisibility.Hidden;
                }

                var viewOwnOrdersOrdersList = "{'Lorvomex':'2299','LorvomexERP':'HMF2299'}";
                // Requires both the own-orders list permission and a visibility other than Hidden.
                return this.VerifyAccess(viewOwnOrdersOrdersList) && ownOrdersCardIndexViewVisibility != CardIndexViewVisibility.Hidden;
            }
            return false;
        }

        /// <summary>
        /// Cached permission check used by the command handlers. It returns false, never throws,
        /// and is keyed by the user's login and the full permission string, e.g.
        /// "{'Lorvomex':'2261','LorvomexERP':'HMF2261'}".
        /// </summary>
        private bool VerifyAccess(string permission)
        {
            // Any exception from the login service, the cache or the permissions manager lands in
            // the empty catch, so an error looks the same as a denial to callers. Because the
            // cache write comes after the manager call, a failed check is not cached.
            try
            {
                // A user who is not logged on gets false without the cache being touched.
                if (loginService.IsUserLoggedOn())
                {
                    // MemoryCache.Get returns null for a missing or expired key. A cached false is
                    // a boxed bool, not null, so denials are served from the cache just like
                    // grants.
                    // The cache is keyed by the user's login and the permission string, so a cached
                    // answer is reused only for the same user.
                    var cacheKey = loginService.CurrentUser.Login + "|" + permission;
                    object cachedResult = this.permisionsCache.Get(cacheKey);
                    if (cachedResult != null)
                        return (bool)cachedResult;

                    // Both true and false results are stored. MemoryCache.Add does not replace an
                    // existing entry, so if another call stored this key in the meantime, that
                    // value stays while this call still returns its own result.
                    var result = this.permissionsManager.SafeVerifyAccess(permission);
                    this.permisionsCache.Add(cacheKey, result, this.cachePolicy);

                    return result;
                }
            }
            catch
            {
            }
            return false;
        }
        #endregion Sprawdzenie uprawnień

        #region Tworzenie poszczególnych widoków

        /// <summary>
        /// Adds the two order lists to the shell's navigation under a shared group. Each entry's
        /// command opens its list full screen, and its predicate is the matching visibility and
        /// permission check.
        /// </summary>
        private void AddNavigationCommands()
        {
            // Zamowienia
            shellNavigator.AddNavigationItem("ForeignOrdersNavigationElement", "Zamówienia", "Zamówienia obce", new DelegateCommand(() =>
            {
                // The factory lambda is handed to ShowViewAsync instead of being called here. The
                // list view, and the print operation captured with it, are built only when the
                // navigator invokes the factory.
                this.appNavigator.ShowViewAsync(
                    () => this.CreateView<ForeignOrdersCardIndexView>(),
                    new OpenViewParams()
                    {
                        ViewType = typeof(ForeignOrdersCardIndexView).ToString(),
                        OpenFullScreen = true,
                        Title = "Zamówienia obce",
                        ShowProgressControl = true,
                        ProgressDelay = 0
                    });
            }), () => this.CheckCanViewForeignOrdersCardIndex(), 9);

            // Zamowienia własne
            shellNavigator.AddNavigationItem("OwnOrdersNavigationElement", "Zamówienia", "Zamówienia własne", new DelegateCommand(() =>
            {
                // Same as the foreign-orders entry, with the own-orders view, title and check.
                this.appNavigator.ShowViewAsync(
                    () => this.CreateView<OwnOrdersCardIndexView>(),
                    new OpenViewParams()
                    {
                        ViewType = typeof(OwnOrdersCardIndexView).ToString(),
                        OpenFullScreen = true,
                        Title = "Zamówienia własne",
                        ShowProgressControl = true,
                        ProgressDelay = 0
                    });
            }), () => this.CheckCanViewOwnOrdersCardIndex(), 19);
        }

        /// <summary>
        /// Views are resolved from the container, so their constructor dependencies come from the
        /// registrations made in Initialize.
        /// </summary>
        private T CreateView<T>() where T : Control
        {
            T view = container.Resolve<T>();
            // OnViewCreated runs on the calling thread before the view is returned, so
            // printOperation is already set when the view is shown.
            OnViewCreated(view);
            return view;
        }
        /// <summary>
        /// Dla nowotworzonego widoku tworzy kontekstowe menu operacji na podstawie globalnej listy operacji menu widoków.
        /// </summary>
        private void OnViewCreated(Control view)
        {
            // Zapisanie operacji kartoteki bocznego menu operacji
            if (view is ForeignOrdersCardIndexView)
            {
                // Builds the context menu for this card index name from the shared operations
                // register. Only its print item is kept, in printOperation.
                var operations = new CardIndexContextMenu(this.cardIndexMenuOperationsRegister, "Zamówienia obce", "ContextMenu");

                // The returned item may be null, in which case PrintExecuted does nothing for this
                // list.
                this.printOperation = operations.GetSpecificMenuItem("Zamówienia obce", "Toolbar~/!Print");
                return;
            }
            // Position list views match neither branch, so creating one leaves printOperation as
            // it was.
            if (view is OwnOrdersCardIndexView)
            {
                var operations = new CardIndexContextMenu(this.cardIndexMenuOperationsRegister, "Zamówienia własne", "ContextMenu");

                this.printOperation = operations.GetSpecificMenuItem("Zamówienia własne", "Toolbar~/!Print");
            }
        }

        #endregion Tworzenie poszczególnych widoków

        #region Rejestracja przycisków menu narzędzi

        /// <summary>
        /// Attaches toolbar buttons, context entries and shortcuts to each list by row DTO type. An
        /// underscore in a caption marks the WPF access key, so "_Edytuj" gives Alt+E. The routed
        /// commands here have no behavior of their own; RegisterRoutedUICommandsHandlers binds them
        /// to handlers.
        /// </summary>
        private void RegisterRoutedUICommands()
        {
            // Double-click and Enter both raise ViewOrder on the own-orders list.
            container.RegisterCommandPlugin<OwnOrderCardIndexDTO>("Przeglądaj", "",
                OwnOrderUICommands.ViewOrder, () => false, () => false,
                new MouseGesture(MouseAction.LeftDoubleClick),
                new KeyGesture(Key.Return));

            // Only the own-orders list gets an edit entry, and with it the first separator.
            container.RegisterCommandPlugin<OwnOrderCardIndexDTO>("_Edytuj", "",
                OwnOrderUICommands.EditOrder, () => false, () => true);

            container.RegisterCommandPluginSeparator<OwnOrderCardIndexDTO>("Separator1", "-", "",
                OwnOrderUICommands.Separator, () => false, () => true);

            container.RegisterCommandPlugin<OwnOrderCardIndexDTO>("Z_aznacz wszystkie", "",
                OwnOrderUICommands.SelectAll, () => false, () => true,
                new KeyGesture(Key.A, ModifierKeys.Control));

            container.RegisterCommandPlugin<OwnOrderCardIndexDTO>("Odwróć selekcję", "",
                OwnOrderUICommands.ReverseSelection, () => false, () => true,
                new KeyGesture(Key.I, ModifierKeys.Control));

            container.RegisterCommandPluginSeparator<OwnOrderCardIndexDTO>("Separator2", "-", "",
                OwnOrderUICommands.Separator, () => false, () => true);

            // Ctrl+N and Ctrl+Shift+N both raise NewOrder.
            container.RegisterCommandPlugin<OwnOrderCardIndexDTO>("_Nowe zamówienie", "",
                OwnOrderUICommands.NewOrder, () => false, () => true,
                new KeyGesture(Key.N, ModifierKeys.Control),
                new KeyGesture(Key.N, ModifierKeys.Control | ModifierKeys.Shift));
            // Ctrl+C copies from whichever list raised the command, through the shared
            // CopyToClipboardExecuted.
            container.RegisterCommandPlugin<OwnOrderCardIndexDTO>("Kopiuj do s_chowka", "",
                OwnOrderUICommands.CopyToClipboard, () => false, () => true,
                new KeyGesture(Key.C, ModifierKeys.Control));


            // The foreign-orders list gets browse, selection, new and copy entries, but no edit
            // entry.
            container.RegisterCommandPlugin<ForeignOrderCardIndexDTO>("Przeglądaj", "",
                ForeignOrderUICommands.ViewOrder, () => false, () => false,
                new MouseGesture(MouseAction.LeftDoubleClick),
                new KeyGesture(Key.Return));

            container.RegisterCommandPlugin<ForeignOrderCardIndexDTO>("Z_aznacz wszystkie", "",
                ForeignOrderUICommands.SelectAll, () => false, () => true,
                new KeyGesture(Key.A, ModifierKeys.Control));

            container.RegisterCommandPlugin<ForeignOrderCardIndexDTO>("Odwróć selekcję", "",
                ForeignOrderUICommands.ReverseSelection, () => false, () => true,
                new KeyGesture(Key.I, ModifierKeys.Control));


            container.RegisterCommandPluginSeparator<ForeignOrderCardIndexDTO>("Separator2", "-", "",
                ForeignOrderUICommands.Separator, () => false, () => true);

            container.RegisterCommandPlugin<ForeignOrderCardIndexDTO>("_Nowe zamówienie", "",
                ForeignOrderUICommands.NewOrder, () => false, () => true,
                new KeyGesture(Key.N, ModifierKeys.Control),
                new KeyGesture(Key.N, ModifierKeys.Control | ModifierKeys.Shift));
            container.RegisterCommandPlugin<ForeignOrderCardIndexDTO>("Kopiuj do s_chowka", "",
                ForeignOrderUICommands.CopyToClipboard, () => false, () => true,
                new KeyGesture(Key.C, ModifierKeys.Control));

            // The own-orders "_Nowy" button is registered twice under the same card index name and
            // group: once as a menu and once with NewOwnOrderCommandWithMenu as its command.
            container.RegisterCommandPluginWithMenu<OwnOrderCardIndexDTO>("_Nowy", "AddIcon2", "Zamówienia własne", "Nowy");

            container.RegisterCommandPluginWithCommandAndMenu<OwnOrderCardIndexDTO>("_Nowy", "AddIcon2", "Zamówienia własne", "Nowy",
                OwnOrderUICommands.NewOwnOrderCommandWithMenu);

            // Menu groups on the own-orders toolbar. The "Nowy" and "Eksport" group names match
            // the caption prefixes of the entries built in
            // CardIndexMenuOperationsRegister_MenuOperationsNeeded.
            container.RegisterCommandPluginWithMenu<OwnOrderCardIndexDTO>("_Operacje", "OperationsIcon", "Zamówienia własne", "Operacje");
            container.RegisterCommandPluginWithMenu<OwnOrderCardIndexDTO>("_Zestawienia", "StatementsIcon", "Zamówienia własne", "Zestawienia");
            container.RegisterCommandPluginWithMenu<OwnOrderCardIndexDTO>("Ekspor_t", "ExportIcon", "Zamówienia własne", "Eksport");

            // Ctrl+P raises PrintOrder, which PrintExecuted forwards to the captured print
            // operation.
            container.RegisterCommandPlugin<OwnOrderCardIndexDTO>("Wydruki", "PrintIcon",
                OwnOrderUICommands.PrintOrder,
                () => true, () => false,
                new KeyGesture(Key.P, ModifierKeys.Control));

            // Opens the own-order positions list, filtered by the rows selected in the orders
            // list.
            container.RegisterCommandPlugin<OwnOrderCardIndexDTO>("_Pozycje", "ListCheckIcon",
                OwnOrderUICommands.ShowOwnOrderPositionsCardIndex);

            // Refresh uses the shared grid command from the common controls, not a handler in this
            // module.
            container.RegisterCommandPlugin<OwnOrderCardIndexDTO>("Odśwież", "RefreshIcon",
               Sage.PL.Common.Controls.Commands.CardIndexGridControlCommands.Refresh);


            // Same menu groups on the foreign-orders toolbar.
            container.RegisterCommandPluginWithMenu<ForeignOrderCardIndexDTO>("_Operacje", "OperationsIcon", "Zamówienia obce", "Operacje");
            container.RegisterCommandPluginWithMenu<ForeignOrderCardIndexDTO>("_Zestawienia", "StatementsIcon", "Zamówienia obce", "Zestawienia");
            container.RegisterCommandPluginWithMenu<ForeignOrderCardIndexDTO>("Ekspor_t", "ExportIcon", "Zamówienia obce", "Eksport");

            container.RegisterCommandPlugin<ForeignOrderCardIndexDTO>("Wydruki", "PrintIcon",
                ForeignOrderUICommands.PrintOrder,
                () => true, () => false,
                new KeyGesture(Key.P, ModifierKeys.Control));

            container.RegisterCommandPlugin<ForeignOrderCardIndexDTO>("_Pozycje", "ListCheckIcon",
                ForeignOrderUICommands.ShowForeignOrderPositionsCardIndex);

            container.RegisterCommandPlugin<ForeignOrderCardIndexDTO>("Odśwież", "RefreshIcon",
              Sage.PL.Common.Controls.Commands.CardIndexGridControlCommands.Refresh);

            // Preview toggle on the foreign-orders toolbar with Ctrl+F12. Its execute and
            // can-execute handlers come from HtmlPreviewCommandHelper, wired in
            // RegisterRoutedUICommandsHandlers.
            container.RegisterCommandPluginWithToggleButton<ForeignOrderCardIndexDTO>(
                    "Podgląd: wyłączony",
                    "włączony",
                    "ForeignOrderDocument",
                    HorizontalAlignment.Right,
                    VerticalAlignment.Center,
                    ForeignOrderUICommands.ShowPreviewCommand,
                    () => true,
                    new KeyGesture(Key.F12, ModifierKeys.Control));


            #region Kartoteka: Zamówienia własne - pozycje

            // Each position list gets an export menu, refresh, and a browse command on
            // double-click or Enter that opens the order the position belongs to.
            container.RegisterCommandPluginWithMenu<OwnOrderPositionsDocumentListDTO>("Ekspor_t", "ExportIcon", "Zamówienia własne - pozycje", "Eksport");

            container.RegisterCommandPlugin<OwnOrderPositionsDocumentListDTO>("Odśwież", "RefreshIcon",
              Sage.PL.Common.Controls.Commands.CardIndexGridControlCommands.Refresh);
            // Operacje
            container.RegisterCommandPlugin<OwnOrderPositionsDocumentListDTO>("Przeglądaj", "",
                OwnOrderUICommands.ViewOwnOrderFromPositionCardIndex,
                () => false, () => false,
                new MouseGesture(MouseAction.LeftDoubleClick),
                new KeyGesture(Key.Return));

            #endregion Kartoteka: Zamówienia własne - pozycje

            #region Kartoteka: Zamówienia obce - pozycje

            // Foreign position list: same three plugins, with the foreign browse command.
            container.RegisterCommandPluginWithMenu<ForeignOrderPositionsDocumentListDTO>("Ekspor_t", "ExportIcon", "Zamówienia obce - pozycje", "Eksport");

            container.RegisterCommandPlugin<ForeignOrderPositionsDocumentListDTO>("Odśwież", "RefreshIcon",
              Sage.PL.Common.Controls.Commands.CardIndexGridControlCommands.Refresh);

            // Operacje
            container.RegisterCommandPlugin<ForeignOrderPositionsDocumentListDTO>("Przeglądaj", "",
                ForeignOrderUICommands.ViewOrderFromPositionCardIndex,
                () => false, () => false,
                new MouseGesture(MouseAction.LeftDoubleClick),
                new KeyGesture(Key.Return));


            #endregion Kartoteka: Zamówienia obce - pozycje
        }
        #endregion Rejestracja przycisków menu narzędzi

        #region Rejestracja obsługi zdarzeń przycisków narzędzi
        /// <summary>
        /// Binds each routed command to an execute and a can-execute handler through the shell.
        /// Foreign and own lists share the copy, print, select-all and reverse-selection handlers,
        /// which act on the CardIndexControl that raised the command.
        /// </summary>
        private void RegisterRoutedUICommandsHandlers()
        {
            // Operation commands - Komendy operacji
            shellNavigator.RegisterCommand(ForeignOrderUICommands.NewOrder, NewForeignOrderExecuted,
                CanExecuteNewForeignOrder);
            shellNavigator.RegisterCommand(ForeignOrderUICommands.ViewOrder, ViewForeignOrderExecuted,
                CanExecuteViewForeignOrder);
            shellNavigator.RegisterCommand(ForeignOrderUICommands.CopyToClipboard, CopyToClipboardExecuted,
               CanExecuteCopyToClipboard);
            // Both lists use one PrintExecuted, which relies on the print operation of the most
            // recently built list.
            shellNavigator.RegisterCommand(ForeignOrderUICommands.PrintOrder, PrintExecuted, CanExecutePrint);
            shellNavigator.RegisterCommand(ForeignOrderUICommands.SelectAll, SelectAllExecuted, CanExecuteSelectAll);
            shellNavigator.RegisterCommand(ForeignOrderUICommands.ReverseSelection, ReverseSelectionExecuted,
                CanExecuteReverseSelection);
            shellNavigator.RegisterCommand(ForeignOrderUICommands.ShowForeignOrderPositionsCardIndex, NewShowForeignOrderPositionsCardIndexExecuted,
                CanExecuteShowForeignOrderPositionsCardIndex);

            //Podglad zamiast drukowania
            shellNavigator.RegisterCommand(ForeignOrderUICommands.ShowPreviewCommand,
                (s, e) => HtmlPreviewCommandHelper.Execute<SaleDocumentListDto>(e, container), (s, e) => HtmlPreviewCommandHelper.CanExecute<SaleDocumentListDto>(e, container));

            // Here the (sender, args) overloads of NewOwnOrderExecuted and CanExecuteNewOwnOrder
            // are bound, not the ones used by the menu entries.
            shellNavigator.RegisterCommand(OwnOrderUICommands.NewOrder, NewOwnOrderExecuted, CanExecuteNewOwnOrder);

            // The with-menu command is always enabled. Its permission and department checks run
            // only when the form is about to open.
            shellNavigator.RegisterCommand(OwnOrderUICommands.NewOwnOrderCommandWithMenu, NewOwnOrderWithMenuExecuted, CanExecuteNewOwnOrderWithMenu);

            // Own-orders browse, enabled only when there is a current item.
            shellNavigator.RegisterCommand(OwnOrderUICommands.ViewOrder, ViewOrderExecuted, CanExecuteViewOrder);
            shellNavigator.RegisterCommand(OwnOrderUICommands.EditOrder, EditOwnOrderExecuted, CanExecuteEditOwnOrder);
            shellNavigator.RegisterCommand(OwnOrderUICommands.CopyToClipboard, CopyToClipboardExecuted,
                CanExecuteCopyToClipboard);
            shellNavigator.RegisterCommand(OwnOrderUICommands.PrintOrder, PrintExecuted, CanExecutePrint);

            shellNavigator.RegisterCommand(OwnOrderUICommands.SelectAll, SelectAllExecuted, CanExecuteSelectAll);
            shellNavigator.RegisterCommand(OwnOrderUICommands.ReverseSelection, ReverseSelectionExecuted,
                CanExecuteReverseSelection);
            shellNavigator.RegisterCommand(OwnOrderUICommands.ShowOwnOrderPositionsCardIndex, NewShowOwnOrderPositionsCardIndexExecuted,
                CanExecuteShowOwnOrderPositionsCardIndex);

            // Browse commands of the two position lists, both always enabled.
            shellNavigator.RegisterCommand(ForeignOrderUICommands.ViewOrderFromPositionCardIndex,
               ViewDocumentFromPositionCardIndexExecuted, CanExecuteViewDocumentFromPositionsCardIndex);
            shellNavigator.RegisterCommand(OwnOrderUICommands.ViewOwnOrderFromPositionCardIndex,
                ViewOwnDocumentFromPositionCardIndexExecuted, CanExecuteViewOwnDocumentFromPositionsCardIndex);
        }
        #endregion Rejestracja obsługi zdarzeń przycisków narzędzi

        #region Realizacja uruchamiania komend operacji

        /// <summary>
        /// Uses the same permission string as creating and editing orders. When access is denied
        /// and the source is exactly a CommandButton, the button's tooltip gives the reason; a
        /// subclass fails the GetType comparison and gets no tooltip.
        /// </summary>
        private void CanExecuteShowOwnOrderPositionsCardIndex(object sender, CanExecuteRoutedEventArgs e)
        {
            var showOwnOrdersList = "{'Lorvomex':'2261','LorvomexERP':'HMF2261'}";
            e.CanExecute = VerifyAccess(showOwnOrdersList);
            // Ustawienie powodu nieaktywności przycisku z uwagi na prawo do operacji
            if (!e.CanExecute
                && e.OriginalSource.GetType()==typeof(CommandButton))
            {
                ((FrameworkElement)(CommandButton)e.OriginalSource).ToolTip = "Użytkownik nie ma prawa przeglądania danych dokumentów zamówień własnych";
            }
        }


        /// <summary>
        /// Always enabled. The execute handler itself ignores rows that are not foreign position
        /// DTOs.
        /// </summary>
        private void CanExecuteViewDocumentFromPositionsCardIndex(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Always enabled, like its foreign counterpart.
        /// </summary>
        private void CanExecuteViewOwnDocumentFromPositionsCardIndex(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Opens the own-order positions list and, when rows are selected in the calling orders
        /// list, limits it to positions of those orders by filtering on [Super].
        /// </summary>
        private void NewShowOwnOrderPositionsCardIndexExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The view is created before the filter is known, so its CardIndexControl can be found
            // by name and filtered before the view is shown.
            var view = this.CreateView<OwnOrdersPositionsDocumentsCardIndexView>();
            if (e.Parameter is CardIndexCommandParam)
            {
                var param = (e.Parameter as CardIndexCommandParam);
                string filter = "";
                // The active SQL filter of the calling grid is read in every case, but it is only
                // used when rows are selected.
                var query = param.GetInterface<ICardIndexGrid>().GetActiveSqlFilter(true);
                // With no selected rows, filter stays empty and the positions list opens
                // unfiltered.
                if (param.GetInterface<ICardIndexGrid>().SelectedRowsCount > 0)
                {
                    // Example: "?IN (5,7)" becomes "[Super] IN (5,7)". TrimStart removes every
                    // leading "?" character, not just the first.
                    if (query.StartsWith("?"))
                    {
                        filter = "[Super] " + query.TrimStart('?');
                    }
                    else
                    {
                        // Otherwise the filter is run as raw SQL returning ints, and the ids are
                        // joined. Example: results 5, 7 and 9 give "[Super] IN (5,7,9)".
                        using (var ctx = new TradeDbContext())
                        {
                            List<int> lista = ctx.Database.SqlQuery<int>(query).ToList();
                            // An empty result leaves filter empty, so no filter is applied.
                            if (lista.Count > 0)
                            {
                                filter = "[Super] IN (" + string.Join(",", lista.Select(n => n.ToString()).ToArray()) +
                                         ")";
                            }
                        }
                    }
                }

                // The control is found by its XAML name "CardIndexControl" in the new view.
                var cardIndexControl = ((FrameworkElement)view).FindName("CardIndexControl") as CardIndexControl;
                if (filter != "")
                {
                    cardIndexControl.SetActiveFilter(filter);
                }

            }

            // The factory returns the view already built above, so the filter is in place when it
            // is shown.
            this.appNavigator.ShowViewAsync(
                () => view,
                new OpenViewParams()
                {
                    ViewType = typeof(OwnOrdersPositionsDocumentsCardIndexView).ToString(),
                    OpenFullScreen = true,
                    Title = "Zamówienia własne - pozycje",
                    ShowProgressControl = true,
                    ProgressDelay = 0
                });

        }

        /// <summary>
        /// Foreign counterpart of CanExecuteShowOwnOrderPositionsCardIndex, with the same
        /// permission string and its own tooltip text.
        /// </summary>
        private void CanExecuteShowForeignOrderPositionsCardIndex(object sender, CanExecuteRoutedEventArgs e)
        {
            var showForeignOrdersList = "{'Lorvomex':'2261','LorvomexERP':'HMF2261'}";
            e.CanExecute = VerifyAccess(showForeignOrdersList);
            // Ustawienie powodu nieaktywności przycisku z uwagi na prawo do operacji
            if (!e.CanExecute
                && e.OriginalSource.GetType() == typeof(CommandButton))
            {
                ((FrameworkElement)(CommandButton)e.OriginalSource).ToolTip = "Użytkownik nie ma prawa przeglądania danych dokumentów zamówień obcych";
            }
        }

        /// <summary>
        /// Same steps as the own-orders version: create the view, build the [Super] filter from the
        /// selection, then show it under the foreign positions title.
        /// </summary>
        private void NewShowForeignOrderPositionsCardIndexExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var view = this.CreateView<ForeignOrdersPositionsDocumentsCardIndexView>();
            if (e.Parameter is CardIndexCommandParam)
            {
                var param = (e.Parameter as CardIndexCommandParam);
                string filter = "";
                var query = param.GetInterface<ICardIndexGrid>().GetActiveSqlFilter(true);
                if (param.GetInterface<ICardIndexGrid>().SelectedRowsCount > 0)
                {
                    // Same "?" prefix handling as the own-orders version.
                    if (query.StartsWith("?"))
                    {
                        filter = "[Super] " + query.TrimStart('?');
                    }
                    else
                    {
                        // Raw SQL path, identical to the own-orders handler.
                        using (var ctx = new TradeDbContext())
                        {
                            List<int> lista = ctx.Database.SqlQuery<int>(query).ToList();
                            if (lista.Count > 0)
                            {
                                filter = "[Super] IN (" + string.Join(",", lista.Select(n => n.ToString()).ToArray()) +
                                         ")";
                            }
                        }
                    }
                }

                var cardIndexControl = ((FrameworkElement)view).FindName("CardIndexControl") as CardIndexControl;
                if (filter != "")
                {
                    cardIndexControl.SetActiveFilter(filter);
                }

            }

            this.appNavigator.ShowViewAsync(
                () => view,
                new OpenViewParams()
                {
                    ViewType = typeof(ForeignOrdersPositionsDocumentsCardIndexView).ToString(),
                    OpenFullScreen = true,
                    Title = "Zamówienia obce - pozycje",
                    ShowProgressControl = true,
                    ProgressDelay = 0
                });

        }

        /// <summary>
        /// Enabled only with the create-order permission. A denied CommandButton gets the shared
        /// missing-permission tooltip.
        /// </summary>
        private void CanExecuteNewForeignOrder(object sender, CanExecuteRoutedEventArgs e)
        {
            var editOrders = "{'Lorvomex':'2261','LorvomexERP':'HMF2261'}";
            e.CanExecute = VerifyAccess(editOrders);
            // Ustawienie powodu nieaktywności przycisku z uwagi na prawo do operacji
            if (!e.CanExecute
                && e.OriginalSource.GetType() == typeof(CommandButton))
            {
                (e.OriginalSource as FrameworkElement).ToolTip = _missingEditOrdersPermission;
            }
        }

        /// <summary>
        /// The permission is checked again at run time. A denied user gets a warning naming their
        /// login, and no form opens.
        /// </summary>
        private void NewForeignOrderExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var editOrders = "{'Lorvomex':'2261','LorvomexERP':'HMF2261'}";
            if (!this.VerifyAccess(editOrders))
            {
                showMessage.ShowWarning(
                    string.Format(
                        "Użytkownik '{0}' nie ma prawa przeglądania danych zamówienia obcego.",
                        loginService.CurrentUser.Login), null);
                return;
            }

            // Only a CardIndexCommandParam carries the sources and side bar state needed to open
            // the form; any other parameter does nothing.
            if (e.Parameter is CardIndexCommandParam)
            {
                var param = (e.Parameter as CardIndexCommandParam);
                var formArgs = new OpenEditFormArgs(
                    "Zamówienie obce",
                    FormState.New,
                    param.Sources);

                // Jeżeli pod wskaźnikiem myszy jest zaznaczony rodzaj - zapamiętujemy go
                int? selectedKindId = CardIndexPluginsDataHelper.GetSelectedKindId(
                    e.Parameter as CardIndexCommandParam, true);

                // Jeżeli pod wskaźnikiem myszy jest zaznaczony katalog - zapamiętujemy go
                int? selectedCatalogId = CardIndexPluginsDataHelper.GetSelectedCatalogId(
                    e.Parameter as CardIndexCommandParam, true);

                // Kind and catalog ids are added to the form args only when the side bar reports
                // one; otherwise the form opens without them.
                if (selectedKindId.HasValue)
                    formArgs["KindId"] = selectedKindId;

                if (selectedCatalogId.HasValue)
                    formArgs["CatalogId"] = selectedCatalogId;

                // Opens the new foreign order form through the forms navigator.
                cardIndexFormsNavigator.OpenForm(formArgs);
            }
        }

        /// <summary>
        /// Routed form of the own-order permission check. A denied CommandButton gets an
        /// own-order-specific tooltip.
        /// </summary>
        private void CanExecuteNewOwnOrder(object sender, CanExecuteRoutedEventArgs e)
        {
            var editOwnOrders = "{'Lorvomex':'2261','LorvomexERP':'HMF2261'}";
            e.CanExecute = VerifyAccess(editOwnOrders);
            // Ustawienie powodu nieaktywności przycisku z uwagi na prawo do operacji
            if (!e.CanExecute
                && e.OriginalSource.GetType() == typeof(CommandButton))
            {
                (e.OriginalSource as FrameworkElement).ToolTip = "Użytkownik nie ma prawa do wystawiania zamówień własnych";
            }

        }

        /// <summary>
        /// Always enabled. Refusal is left to NewDocumentActionAllowed, which the handler passes to
        /// the helper inside NewDocumentContext.
        /// </summary>
        private void CanExecuteNewOwnOrderWithMenu(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Boolean form of the same check, used by the DelegateCommand on each "Nowy" menu entry.
        /// It is cached like every VerifyAccess call.
        /// </summary>
        private bool CanExecuteNewOwnOrder(object param)
        {
            return VerifyAccess("{'Lorvomex':'2261','LorvomexERP':'HMF2261'}");
        }

        /// <summary>
        /// Menu entry path: the parameter comes from the entry built in MenuOperationsNeeded, and
        /// the helper opens the form with NewDocumentActionAllowed as its check.
        /// </summary>
        private void NewOwnOrderExecuted(CardIndexOperationCommandParam cardIndexCommandParam)
        {
            this.newDocumentHelper.ShowNewDocumentForm(
                cardIndexCommandParam,
                new NewDocumentContext("Zamówienie własne")
                {
                    VerifyAccess = () => NewDocumentActionAllowed()
                });
        }

        /// <summary>
        /// Routed NewOrder path. The helper gets the own-order row and kind types and either opens
        /// the form or shows a menu.
        /// </summary>
        private void NewOwnOrderExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            this.newDocumentHelper.ShowNewDocumentFormElseMenu<OwnOrderCardIndexDTO, OwnDocumentOrderKind>(
                sender,
                e,
                new NewDocumentContext("Zamówienie własne")
                {
                    VerifyAccess = () => NewDocumentActionAllowed()
                });
        }

        /// <summary>
        /// Same call as the routed NewOwnOrderExecuted, bound to the separate with-menu command.
        /// </summary>
        private void NewOwnOrderWithMenuExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            this.newDocumentHelper.ShowNewDocumentFormElseMenu<OwnOrderCardIndexDTO, OwnDocumentOrderKind>(
                sender,
                e,
                new NewDocumentContext("Zamówienie własne")
                {
                    VerifyAccess = () => NewDocumentActionAllowed()
                });
        }

        /// <summary>
        /// Fixes the permission string and the document-kind phrase used in the warning, "zamówień
        /// własnych".
        /// </summary>
        private bool NewDocumentActionAllowed()
        {
            return NewDocumentActionAllowed(
                    "{'Lorvomex':'2261','LorvomexERP':'HMF2261'}",
                    "zamówień własnych");
        }

        /// <summary>
        /// The permission is checked before the department, so a user lacking both sees only the
        /// permission warning.
        /// </summary>
        private bool NewDocumentActionAllowed(string operation, string jakich)
        {
            // Without the permission, creating a document is refused with a warning naming the
            // document kind given by "jakich".
            if (!this.VerifyAccess(operation))
            {
                this.showMessage.ShowWarning(string.Format(
                    "Użytkownik '{0}' nie ma prawa do wystawiania {1}.",
                    loginService.CurrentUser.Login, jakich), null);
                return false;
            }
            // A department id of zero or less means none is selected. Creating a document is then
            // refused with a warning.
            if (this.hmfContextManager.GetSelectedDepartment() <= 0)
            {
                this.showMessage.ShowWarning("Nie wybrano działu", null);
                return false;
            }
            return true;
        }

        /// <summary>
        /// CanExecute stays at the WPF default of false when the parameter is not a
        /// CardIndexCommandParam. It is also false when the current item id is zero or negative.
        /// </summary>
        private void CanExecuteViewForeignOrder(object sender, CanExecuteRoutedEventArgs e)
        {
            if (e.Parameter is CardIndexCommandParam)
            {
                var param = (e.Parameter as CardIndexCommandParam);
                e.CanExecute = param.CurrentItemId > 0;
            }
        }

        /// <summary>
        /// Opens the current foreign order read-only after recording it as last viewed.
        /// </summary>
        private void ViewForeignOrderExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is CardIndexCommandParam)
            {
                var param = (e.Parameter as CardIndexCommandParam);
                var formArgs = new OpenEditFormArgs("Zamówienie obce", FormState.ReadOnly, param.Sources.ToArray());

                // No ItemId is assigned here, so the recorded id is whatever OpenEditFormArgs set
                // from its constructor arguments.
                lastViewedItemsRepository.SaveLastViewedItemsAsync("Zamówienia obce", formArgs.ItemId);

                cardIndexFormsNavigator.OpenForm(formArgs);
            }

        }

        /// <summary>
        /// Opens the foreign order that the current position row belongs to, rather than the
        /// position itself.
        /// </summary>
        private void ViewDocumentFromPositionCardIndexExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is CardIndexCommandParam)
            {
                var item = (e.Parameter as CardIndexCommandParam)?.CurrentItem;
                // A grid that loads rows on another thread can hand over a DevExpress read-only
                // proxy. OriginalRow unwraps it, and a plain row passes through the ?? unchanged.
                var proxy = item as DevExpress.Data.Async.Helpers.ReadonlyThreadSafeProxyForObjectFromAnotherThread;
                var row = ((proxy?.OriginalRow) ?? item) as ForeignOrderPositionsDocumentListDTO;
                if (row != null)
                {
                    var param = e.Parameter as CardIndexCommandParam;
                    var viewArgs = new OpenEditFormArgs("Zamówienie obce", FormState.ReadOnly, param.Sources.ToArray());
                    // Super holds the id of the parent order. It is both saved as last viewed and
                    // passed to the navigator.
                    viewArgs.ItemId = row.Super;

                    lastViewedItemsRepository.SaveLastViewedItemsAsync("Zamówienia obce", viewArgs.ItemId);

                    // The order opens through hmfNavigator, not the forms navigator; viewArgs only
                    // carries the id to the last-viewed store.
                    this.hmfNavigator.OpenForeignOrder(row.Super, true);
                }
            }
        }
        /// <summary>
        /// Own-order counterpart: unwraps the row the same way and opens its parent own order by
        /// Super.
        /// </summary>
        private void ViewOwnDocumentFromPositionCardIndexExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Parameter is CardIndexCommandParam)
            {
                var item = (e.Parameter as CardIndexCommandParam)?.CurrentItem;
                var proxy = item as DevExpress.Data.Async.Helpers.ReadonlyThreadSafeProxyForObjectFromAnotherThread;
                var row = ((proxy?.OriginalRow) ?? item) as OwnOrderPositionsDocumentListDTO;
                if (row != null)
                {
                    var param = e.Parameter as CardIndexCommandParam;
                    var viewArgs = new OpenEditFormArgs("Zamówienie własne", FormState.ReadOnly, param.Sources.ToArray());
                    viewArgs.ItemId = row.Super;

                    lastViewedItemsRepository.SaveLastViewedItemsAsync("Zamówienia własne", viewArgs.ItemId);

                    hmfNavigator.OpenOwnOrder(row.Super, true);
                }
            }
        }
        /// <summary>
        /// Enabled only when the current item id is above zero; any other parameter type leaves it
        /// false.
        /// </summary>
        private void CanExecuteViewOrder(object sender, CanExecuteRoutedEventArgs e)
        {
            if (e.Parameter is CardIndexCommandParam)
            {
                var param = (e.Parameter as CardIndexCommandParam);
                e.CanExecute = param.CurrentItemId > 0;
            }
        }
        /// <summary>
        /// To samo dla EditOwnOrderExecuted
        /// </summary>
        private void ViewOrderExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Records the order as last viewed under the own-orders list name, then opens it
            // read-only.
            if (e.Parameter is CardIndexCommandParam)
            {
                var param = (e.Parameter as CardIndexCommandParam);
                var args = new OpenEditFormArgs("Zamówienie własne", FormState.ReadOnly, param.Sources.ToArray());

                lastViewedItemsRepository.SaveLastViewedItemsAsync("Zamówienia własne", args.ItemId);

                cardIndexFormsNavigator.OpenForm(args);
            }
        }
        /// <summary>
        /// CardIndexControl jest dostępne jako Sender tego zdarzenia.
        /// Drzewo widoków jest w ten sposób budowane, ze sender można również inne widoki.
        /// </summary>
        private CardIndexControl CardIndexControlCast(object sender)
        {
            // The handlers below call the result with ?., so when no CardIndexControl comes back
            // the action is skipped.
            return sender.Ensure<CardIndexControl>();
        }

        /// <summary>
        /// Always enabled. The work is delegated to the CardIndexControl that raised the command.
        /// </summary>
        private void CanExecuteSelectAll(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Selects every row of the list that raised the command.
        /// </summary>
        private void SelectAllExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            CardIndexControlCast(sender)?.SelectAll();
        }

        private void CanExecuteReverseSelection(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Inverts the selection of the list that raised the command.
        /// </summary>
        private void ReverseSelectionExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            CardIndexControlCast(sender)?.ReverseSelection();
        }

        private void CanExecuteCopyToClipboard(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void CopyToClipboardExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Copies from whichever list raised the command, own or foreign.
            CardIndexControlCast(sender)?.CopyToClipboard();
        }

        /// <summary>
        /// Enabled only when the current item id is above zero; left false for any other parameter
        /// type.
        /// </summary>
        private void CanOpenGalleryWindow(object sender, CanExecuteRoutedEventArgs e)
        {
            if (e.Parameter is CardIndexCommandParam)
            {
                var param = (e.Parameter as CardIndexCommandParam);
                e.CanExecute = param.CurrentItemId > 0;
            }
        }

        /// <summary>
        /// Permission comes first: a denied user gets false before the current item is considered.
        /// Otherwise the command is enabled only for an item id above zero.
        /// </summary>
        private void CanExecuteEditOwnOrder(object sender, CanExecuteRoutedEventArgs e)
        {
            var editOrders = "{'Lorvomex':'2261','LorvomexERP':'HMF2261'}";
            if (!(VerifyAccess(editOrders)))
            { e.CanExecute = false; return; }

            if (e.Parameter is CardIndexCommandParam)
            {
                var param = (e.Parameter as CardIndexCommandParam);
                e.CanExecute = param.CurrentItemId > 0;
            }
        }

        /// <summary>
        /// Rechecks the permission at run time. With a parameter that is not a
        /// CardIndexCommandParam, or without the permission, nothing happens and no message is
        /// shown.
        /// </summary>
        private void EditOwnOrderExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var editOrders = "{'Lorvomex':'2261','LorvomexERP':'HMF2261'}";
            if (e.Parameter is CardIndexCommandParam && VerifyAccess(editOrders))
            {
                var param = (e.Parameter as CardIndexCommandParam);
                // FormState.Edit is the only difference from ViewOrderExecuted, which opens the
                // same form read-only.
                var args = new OpenEditFormArgs("Zamówienie własne", FormState.Edit, param.Sources.ToArray());

                lastViewedItemsRepository.SaveLastViewedItemsAsync("Zamówienia własne", args.ItemId);

                cardIndexFormsNavigator.OpenForm(args);
            }
        }

        /// <summary>
        /// Same rule as viewing: printing needs a current item with an id above zero.
        /// </summary>
        private void CanExecutePrint(object sender, CanExecuteRoutedEventArgs e)
        {
            if (e.Parameter is CardIndexCommandParam)
            {
                var param = (e.Parameter as CardIndexCommandParam);
                e.CanExecute = param.CurrentItemId > 0;
            }
        }

        /// <summary>
        /// Forwards printing to the operation captured by OnViewCreated. The current list's sources
        /// are copied into that operation's parameter, then its command runs with it. Nothing
        /// happens when no operation was captured, when it has no parameter, or when the event
        /// parameter is not a CardIndexCommandParam.
        /// </summary>
        private void PrintExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var param = e.Parameter as CardIndexCommandParam;
            if (this.printOperation != null && this.printOperation.CommandParameter != null && param != null)
            {
                (printOperation.CommandParameter as CardIndexCommandParam).SetSources(param.Sources);

                // Oczekuje na docelowy ICardIndexControl reagujący na 
                // niniejszą komendę
                this.printOperation.Command.Execute(printOperation.CommandParameter);
            }
        }

        #endregion Realizacja uruchamiania komend operacji
    }
}
