/*
 * Wires the SOD import into the program in two steps. RegisterTypes puts its services,
 * repositories and view models straight onto the Unity container: the settings, API and factory
 * services are shared instances, and everything else is created anew for each resolve.
 * PostInitialize later adds a File menu entry whose command opens the import window. Each time the
 * window opens, it gets fresh view models and is shown without blocking, owned by the main window.
 */
using System.Windows;
using Prism.Commands;
using Prism.Ioc;
using Prism.Modularity;
using Sage.PL.App.Interfaces;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.Forte.HM.Module;
using Sage.PL.Handel.BusinessLayer.Entities.Documents;
using Sage.PL.Handel.Dal.Repositories;
using Sage.PL.Handel.Interfaces.Repositories;
using Sage.PL.SODImport.Common;
using Sage.PL.SODImport.Repositories;
using Sage.PL.SODImport.Services;
using Sage.PL.SODImport.ViewModel;
using Sage.PL.SODImport.Views;
using Lorvomex.HMF.ManagedExtensions.Interfaces;
using Lorvomex.HMF.ManagedExtensions.Interfaces.MenuItems;
using Unity;
using Unity.Lifetime;

namespace Sage.PL.SODImport
{
    /// <summary>
    /// Start of the import from SOD: registers its services, repositories and view models, and, once the program's
    /// menu is built (post-initialization), adds the menu entry that opens the import window.
    /// </summary>
    public class SODImportModule : IModule, IPostInitializableModule
    {
        /// <summary>
        /// All registration and resolution in this module goes through this Unity container, not
        /// through the Prism registry or provider passed to the methods.
        /// </summary>
        private readonly IUnityContainer _container;

        public SODImportModule(IUnityContainer container, IModulesContainer modulesContainer)
        {
            _container = container;
            // The module hands itself to the modules container while it is being constructed,
            // which happens before RegisterTypes runs.
            modulesContainer.Register(this);
        }

        /// <summary>
        /// containerRegistry is left unused; every type is registered on the Unity container
        /// instead.
        /// </summary>
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // These three are shared for the container's lifetime, so every import class that
            // takes them sees the same settings, API client and factory.
            _container.RegisterType<Services.ISettingsService, SettingsService>(new ContainerControlledLifetimeManager());
            _container.RegisterType<ISODApiService, SODApiService>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IFactoryService, FactoryService>(new ContainerControlledLifetimeManager());
            _container.RegisterType<IPurchaseDocumentService, PurchaseDocumentService>();
            _container.RegisterType<IDocumentIssueService, DocumentIssueService>();
            _container.RegisterType<IDecreeService, DecreeService>();
            _container.RegisterType<ILinkSodService, LinkSodService>();
            // Two IBankAccountsRepository interfaces and two BankAccountsRepository classes are in
            // scope, so both registrations use qualified names. This one is the import's own
            // repository; the other follows below.
            _container.RegisterType<Repositories.IBankAccountsRepository, Repositories.BankAccountsRepository>();

            // Repositories the import's classes take and nothing else in the program registers.
            _container.RegisterType<ICashRegistryRepository, CashRegistryRepository>();
            _container.RegisterType<IPaymentFormRepository, PaymentFormRepository>();
            _container.RegisterType<IDocTypeRepository, DocTypeRepository>();
            _container.RegisterType<IDocumentTypePermissionRepository, DocumentTypePermissionRepository>();
            _container.RegisterType<ICommonUserSettingsRepository, CommonUserSettingsRepository>();
            _container.RegisterType<Handel.Core.Interfaces.Repositories.Contractors.IBankAccountsRepository, Handel.Dal.Repositories.BankAccountsRepository>();
            _container.RegisterType<ICardIndexKindRepository<PurchaseDocumentKind>, PurchaseDocumentKindsRepository>();

            // The view models are registered without a lifetime manager, so each resolve creates a
            // new one.
            _container.RegisterType<ImportViewModel>();
            _container.RegisterType<SettingsViewModel>();
            _container.RegisterType<TypeSettingsViewModel>();
        }

        /// <summary>
        /// Nothing to do here; the menu entry is added in PostInitialize.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }

        public void PostInitialize()
        {
            // The entry is visible only while a company is open.
            var menuItem = _container.Resolve<IMenuItemsCreator>().CreateMenuItem(Consts.IMPORT_PURCHASE_TITLE, MenuItemVisibilityCondition.WhenCompanyOpened);
            menuItem.Command = new DelegateCommand(OpenImportWindow);
            _container.Resolve<IShellNavigator>().AddMenuItem(MenuNames.MenuFile, menuItem);
        }

        /// <summary>Opens the import window: the document list with its toolbar, the document panel and the settings.</summary>
        private void OpenImportWindow()
        {
            // Each call resolves three new view models, so opening the window again does not reuse
            // the state of an earlier window.
            var window = new ImportWindow(_container.Resolve<ImportViewModel>(), _container.Resolve<SettingsViewModel>(), _container.Resolve<TypeSettingsViewModel>());
            // Owner is null when there is no application or main window. Show returns at once, so
            // the window stays modeless.
            window.Owner = Application.Current?.MainWindow;
            window.Show();
        }
    }
}
