/*
 * Wires up the products and price-list card indexes ("Towary" and "Cenniki") as a Prism module.
 * The constructor stores the injected services, hooks CardIndexOpenFormExecuted into the forms
 * navigator and registers the module with the modules container. Initialize then sets up container
 * registrations, side bars, menu operations and commands, and links SQL views and functions to
 * classification definitions; PostInitialize later registers the drop operation services. Menu
 * entries are built on demand through the MenuOperationsNeeded event, and their handlers check the
 * user's permission before exporting grid data or copying a price list.
 */
using System;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Unity;
using Unity.Lifetime;
using Sage.PL.App.Interfaces;
using Sage.PL.Common.Application;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Module;
using Sage.PL.Common.Module.Helpers;
using Sage.PL.Handel.Interfaces.Providers;
using Sage.PL.Navigation.Interfaces;
using Sage.PL.Users.Interfaces.Services;
using Microsoft.Practices.Prism.Modularity;
using System.Windows;
using Sage.PL.Common.Controls;
using Sage.PL.Handel.BusinessLayer.Entities.Pricing.PriceLists;
using Sage.PL.Handel.Interfaces.Repositories.Pricing;
using Sage.PL.Handel.Interfaces.Navigation.Pricing;
using System.Windows.Input;
using System.Runtime.Caching;
using System.Reflection;
using Sage.PL.Common.Tools.Export;
using Sage.PL.Forte.Products.Module.Sources;
using Sage.PL.Common.Metadata.API.Services;
using Sage.PL.Common.Metadata.ApplicationLayer.Server.Services;
using System.Linq.Expressions;
using Lorvomex.Common.StructTree;
using Lorvomex.Common.Defs;
using Sage.PL.HandelBusinessLayer.Entities.Products;
using Sage.PL.Forte.Handel.Products.Interfaces.DTO;
using Sage.PL.Handel.Interfaces.Consts;
using Sage.PL.Common.Metadata.API.Repositories;
using Sage.PL.Handel.ApplicationLayer.Products.Services;
using Sage.PL.Handel.ApplicationLayer.Documents.Services;
using Sage.PL.Products.ViewLayer.Views;
using Sage.PL.Products.ViewLayer.Views.CardIndex;
using Sage.PL.Common.Tools;
using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
using Sage.PL.Handel.Interfaces.Metadata.Repositories;
using IProductRepository = Sage.PL.Handel.Core.Interfaces.Repositories.Products.IProductRepository;
using Sage.PL.Common.SQL.DAL;
using Sage.PL.Handel.Interfaces.DTO.PricesList;

namespace Sage.PL.Forte.Products.Module
{
	public partial class ProductsModule : IModule, IPostInitializableModule
	{
		/// <summary>
		/// Used as the registration target in ConfigureContainer and to resolve services on demand:
		/// the feature switch, the SQL view refresher, the data operations service and
		/// ProductsCardIndexView.
		/// </summary>
		private readonly IUnityContainer container;
		private readonly IShellNavigator shellNavigator;
		private readonly IAppNavigator appNavigator;
		private readonly ILoginService loginService;
		private readonly IPermissionsManager permissionsManager;
		private readonly Sage.PL.Handel.Interfaces.HmfInterop.IHmfNavigator hmfNavigator;
		private readonly ICardIndexMenuOperationsRegister cardIndexMenuOperationsRegister;
		private readonly ICardIndexFormsNavigator cardIndexFormsNavigator;
		private readonly CardIndexSQLViewRefresher cardIndexSQLViewRefresher;
		private readonly IShowMessage showMessage;
		private readonly ICardIndexViewSelector viewSelector;

		/// <summary>
		/// Stays null until the first open-form request that names a serviced view, and is resolved
		/// from the container at that point.
		/// </summary>
		private IHMFCardIndexFeaturesSwitch cardIndexFeaturesSwitch = null;

		/// <summary>
		/// Passed to priceListRepository.GetIQueryable when CopyPriceListExecuted collects the
		/// names of existing price lists.
		/// </summary>
		private WorkingContext workingContext = new WorkingContext();
		private readonly Guid AgriculturalPromotionFundIdDictionaryGuid = new Guid("B0495178-45CA-45c3-880F-3E0579A17AE1");
		private readonly ICardIndexLastViewedItemsRepository lastViewedItemsRepository;
		private readonly IPriceListRepository priceListRepository;
		private readonly IPricingNavigator pricingNavigator;
		private readonly IMetadataDTOFactory metadataDTOFactory;
		private readonly XmlCreationService xmlCreationService;
		/// <summary>
		/// Form names this module answers for; any other FormName makes CardIndexOpenFormExecuted
		/// return false before anything else runs.
		/// </summary>
		private string[] servicedViews = new[] { "Towary", "Cenniki" };
		private readonly IVatRatesRepository vatRatesRepository;
		private readonly IProductRepository productRepository;
		private readonly IMainDataOperationsService mainDataOperationsService;
		private readonly IValidationInfoUIService validationInfoUIService;
		private readonly IUoMRepository uoMRepository;
		private readonly ICurrenciesRepository currenciesRepository;
		private readonly IOperationProgressService operationProgressService;


		private MemoryCache permisionsCache = new MemoryCache("ProductsModule.PermisionsCache", null);
		/// <summary>
		/// Its sliding expiration is set to five seconds in Initialize, so an entry that uses this
		/// policy lasts only while it keeps being read within five seconds.
		/// </summary>
		private CacheItemPolicy cachePolicy = new CacheItemPolicy();

		private CardIndexMenuOperation printOperation;

		/// <summary>
		/// The open-form handler and the module registration happen here, at construction time, not
		/// in Initialize.
		/// </summary>
		public ProductsModule(IUnityContainer container,
						  IModulesContainer modulesContainer,
						  IShellNavigator shellNavigator,
						  IAppNavigator appNavigator,
						  Sage.PL.Handel.Interfaces.HmfInterop.IHmfNavigator hmfNavigator,
						  ILoginService loginService,
						  IPermissionsManager permissionsManager,
						  ICardIndexMenuOperationsRegister cardIndexMenuOperationsRegister,
						  ICardIndexFormsNavigator cardIndexFormsNavigator,
						  CardIndexSQLViewRefresher cardIndexSQLViewRefresher,
						  IShowMessage showMessage,
						  ICardIndexViewSelector viewSelector,
						  ICardIndexLastViewedItemsRepository lastViewedItemsRepository,
						  IPriceListRepository priceListRepository,
						  IPricingNavigator pricingNavigator,
						  IMetadataDTOFactory metadataDTOFactory,
						  XmlCreationService xmlCreationService,
						  IVatRatesRepository vatRatesRepository,
						  IProductRepository productRepository,
						  IMainDataOperationsService mainDataOperationsService,
						  IValidationInfoUIService validationInfoUIService,
						  IUoMRepository uoMRepository,
						  ICurrenciesRepository currenciesRepository,
						  IOperationProgressService operationProgressService)
		{
			this.container = container;
			this.shellNavigator = shellNavigator;
			this.appNavigator = appNavigator;
			this.hmfNavigator = hmfNavigator;
			this.loginService = loginService;
			this.permissionsManager = permissionsManager;
			this.cardIndexMenuOperationsRegister = cardIndexMenuOperationsRegister;
			this.cardIndexFormsNavigator = cardIndexFormsNavigator;
			this.cardIndexSQLViewRefresher = cardIndexSQLViewRefresher;
			this.showMessage = showMessage;
			this.viewSelector = viewSelector;
			this.lastViewedItemsRepository = lastViewedItemsRepository;
			this.priceListRepository = priceListRepository;
			this.pricingNavigator = pricingNavigator;
			this.metadataDTOFactory = metadataDTOFactory;
			this.xmlCreationService = xmlCreationService;
			this.vatRatesRepository = vatRatesRepository;
			this.productRepository = productRepository;
			this.mainDataOperationsService = mainDataOperationsService;
			this.validationInfoUIService = validationInfoUIService;
			this.uoMRepository = uoMRepository;
			this.currenciesRepository = currenciesRepository;
			this.operationProgressService = operationProgressService;


			// Passes 90 as the priority argument; how this ranks against other handlers is up to
			// the forms navigator.
			cardIndexFormsNavigator.RegisterHandler(CardIndexOpenFormExecuted, 90);

			modulesContainer.Register(this);
		}

		/// <summary>
		/// Returns false (implicitly converted to CardIndexViewOpenResult) whenever this module
		/// declines the request, and true once it has started showing a view. Example: FormName
		/// "Cenniki", PreferTab, a selector visibility other than Modal and
		/// NewDocumentFormsAvailable true → the price list card index is shown and the result is
		/// true.
		/// </summary>
		private CardIndexViewOpenResult CardIndexOpenFormExecuted(OpenEditFormArgs args)
		{
			if (!servicedViews.Contains(args.FormName))
				return false;

			if (cardIndexFeaturesSwitch == null)
			{
				cardIndexFeaturesSwitch = container.Resolve<IHMFCardIndexFeaturesSwitch>();
			}
			// PreferModal always declines. PreferTab declines only when the view selector reports
			// Modal for this form. Any other preference falls through to the checks by form name.
			switch (args.PreferredVisibility)
			{
				case PreferredViewVisibility.PreferTab:
					var visibility = viewSelector.GetViewVisibility(args.FormName);
					if (visibility == CardIndexViewVisibility.Modal)
						return false;
					break;
				case PreferredViewVisibility.PreferModal:
					return false;
			}

			if (args.FormName == "Towary")
			{
				// When the feature switch is off, false is returned so the request is not handled
				// here.
				if (cardIndexFeaturesSwitch.NewFormsCardIndexAvailable)
				{
					// A non-null filter string opens the filtered view, and the first key of
					// NamedParams is passed as the product state source; NamedParams must hold at
					// least one key on this path.
					if (args.FilterString != null)
					{
						string ProductStateSource = args.NamedParams.Keys.ElementAt(0);
						ShowProductsOtherElements(args.FilterString, ProductStateSource);
					}
					else
					{
						// The call is not awaited, so true is returned while the view may still be
						// opening.
						ShowProductCardIndexViewAsync();
					}
					return true;
				}

				return false;
			}

			if (args.FormName == "Cenniki")
			{
				if (cardIndexFeaturesSwitch.NewDocumentFormsAvailable)
				{
					ShowPricesListCardIndexViewAsync();
					return true;
				}

				return false;
			}


			return false;

		}

		/// <summary>
		/// ConfigureContainer runs first, so the registrations it makes are already in the
		/// container when the later steps run.
		/// </summary>
		public void Initialize()
		{
			this.ConfigureContainer();
			this.RegisterCardPlugins();
			this.RegisterMenuOperations();
			this.AddNavigationCommands();
			this.RegisterRoutedUICommands();
			this.RegisterRoutedUICommandsHandlers();

			this.cachePolicy.SlidingExpiration = TimeSpan.FromSeconds(5);

			// Sets up refreshing of the products card index SQL view against the products
			// additional-fields classification definition.
			cardIndexSQLViewRefresher.Init("ProductsCardIndexView",
				Clasifications.ProductsAdditonalFieldsClasificationDefinitionGuid, 1);

			// Ties the two contractors views and the products inventory-state function to their
			// additional-fields classification definitions, so the refresher knows which SQL
			// objects depend on which definition.
			var classificationsDependentSqlViewsRefresher =
				container.Resolve<IClassificationsDependentSqlViewsRefresher>();

			classificationsDependentSqlViewsRefresher.RegisterSqlViewClassificationDefDependency(
				"[HM].[ContractorsBaseCFView]",
				Clasifications.ContractorsAdditonalFieldsClasificationDefinitionGuid);

			classificationsDependentSqlViewsRefresher.RegisterSqlViewClassificationDefDependency(
				"[HM].[ContractorsBaseCFViewWithoutGUK]",
				Clasifications.ContractorsAdditonalFieldsClasificationDefinitionGuid);


			classificationsDependentSqlViewsRefresher.RegisterSqlFunctionClassificationDefDependency(
				"[HM].[ft_ProductsShortCFInventoryState]",
				Clasifications.ProductsAdditonalFieldsClasificationDefinitionGuid);
		}
		   
		/// <summary>
		/// Resolves the data operations service from the container instead of using the injected
		/// field, and registers the products and contractors drop services, each with its own
		/// DataXPaths.
		/// </summary>
		public void PostInitialize()
		{
			var dataOps = container.Resolve<IMainDataOperationsService>();
			dataOps.RegisterDataOperationsService<ProductsDropOperationsService>(
				ProductsDropOperationsService.DataXPaths);
			dataOps.RegisterDataOperationsService<ContractorsDropOperationsService>(
				ContractorsDropOperationsService.DataXPaths);
		}

		private void RegisterMenuOperations()
		{
			// The handler runs on each request for menu operations and creates new command objects
			// every time.
			cardIndexMenuOperationsRegister.MenuOperationsNeeded += CardIndexMenuOperationsRegister_MenuOperationsNeeded;
		}

		//metoda rejestruje operacje specyficzne dla kartotek, tylko na ich widokach
		private void CardIndexMenuOperationsRegister_MenuOperationsNeeded(object sender, MenuOperationsNeededEventArgs e)
		{
			// "Towary" gets two export entries: the standard one with Alt+K and the special one
			// with no key gesture. "Cenniki" gets the standard export with Alt+K and price list
			// copying with Alt+C. Any other card index name adds nothing.
			if (e.CardIndexName == "Towary")
            {
				ICommand exportGridDataToExcelDelegateCommand = new DelegateCommand<CardIndexOperationCommandParam>(ExportGridDataToExcelExecuted, CanExecuteExportGridDataToExcel);
				e.MenuOperations.Add(new CardIndexMenuOperation("Eksport~/!E_ksport do excela", new KeyGesture(Key.K, ModifierKeys.Alt),exportGridDataToExcelDelegateCommand,1,"Eksport~/!Eksport do _excela",1));
				
				ICommand exportGridDataToExcelDelegateCommandNew = new DelegateCommand<CardIndexOperationCommandParam>(ExportGridDataToExcelExecutedNew, CanExecuteExportGridDataToExcelNew);
				e.MenuOperations.Add(new CardIndexMenuOperation("Eksport~/!E_ksport specjalny do excela", null, exportGridDataToExcelDelegateCommandNew, 1, "Eksport~/!Eksport specjalny do _excela", 2));


			}
			else if (e.CardIndexName == "Cenniki")
			{
				ICommand exportGridDataToExcelDelegateCommand = new DelegateCommand<CardIndexOperationCommandParam>(ExportGridDataToExcelExecuted, CanExecuteExportGridDataToExcel);
				e.MenuOperations.Add(new CardIndexMenuOperation("Eksport~/!E_ksport do excela", new KeyGesture(Key.K, ModifierKeys.Alt), exportGridDataToExcelDelegateCommand,1,"Eksport~/!Eksport do _excela",1));
				
				ICommand copyPriceListDelegeteCommand = new DelegateCommand<CardIndexOperationCommandParam>(CopyPriceListExecuted, CanExecuteCopyPriceList);
				e.MenuOperations.Add(new CardIndexMenuOperation("Operacje~/!Kopiowanie cennika", new KeyGesture(Key.C, ModifierKeys.Alt), copyPriceListDelegeteCommand,1,"Operacje~/!Kopiowanie cennika",1));
			}

            
        }	

		/// <summary>
		/// Refreshes only when the command's parent is a CardIndexGridControl; any other parent
		/// leaves the grid as it is.
		/// </summary>
		public void RefreshGrid(CardIndexOperationCommandParam obj)
		{
			if (obj.Parent is CardIndexGridControl)
			{
				var grid = obj.Parent as CardIndexGridControl;
				if (grid != null)
				{
					grid.Refresh();
				}
			}
		}

		/// <summary>
		/// Always true, so the permission and selection checks are made in CopyPriceListExecuted.
		/// </summary>
		private bool CanExecuteCopyPriceList(CardIndexOperationCommandParam arg)
		{
			return true;
		}

		/// <summary>
		/// Copies the selected price list under a new "KOPIA" name, saves the copy as an inactive
		/// new record together with the original's notice, refreshes the grid and opens the copy.
		/// Example: no list named "KOPIA - X" yet → the copy is "KOPIA - X"; it exists but no name
		/// contains ") - X" → "KOPIA (2) - X".
		/// </summary>
		private void CopyPriceListExecuted(CardIndexOperationCommandParam obj)
		{
			// A null current item becomes 0, which is treated as "no selection"; the permission
			// check still runs before that case is reported.
			var prceListId = obj.CurrentItemId ?? 0;

			if (!permissionsManager.VerifyAccess("{'Lorvomex':'2352','LorvomexERP':'HMF2352'}"))
			{
				showMessage.ShowWarning($"Użytkownik '{loginService.CurrentUser.Login}' nie ma prawa do zmiany danych cenników.");
				return;
			}

			if (prceListId != 0)
			{				
				var priceList = this.priceListRepository.GetById(prceListId);
				var note = this.priceListRepository.GetNotice(prceListId);

				// Only the names are loaded and materialized with ToList, so the later
				// FirstOrDefault, Contains and LastOrDefault run in memory over that list.
				var names = priceListRepository.GetIQueryable(workingContext)
										.Select(p => new
										{
											p.Name //take only the name, not the whole entity
										}).ToList().AsQueryable();


				var tempName = $"KOPIA - {priceList.Name}";
				var nameCheck = names.FirstOrDefault(n => n.Name == tempName);
				if (nameCheck != null)
				{
					var checkText = $") - {priceList.Name}";
					// "Last" follows the order in which the repository returned the names, so the
					// numbered copy picked here depends on that order.
					var items = names.LastOrDefault(n => n.Name.Contains(checkText));

					if (items != null)
					{
						var lastName = items.Name;
						// The copy number is read between the first '(' of the last matching name
						// and the ')' after it. "KOPIA (3) - X" yields 3 and the next copy becomes
						// "KOPIA (4) - X"; a non-number there makes int.Parse throw.
						int start = lastName.IndexOf('(', 0);
						string copyNo = lastName.Substring(start + 1, lastName.IndexOf(')', start) - start - 1);

						priceList.Name = String.Format(
										$"KOPIA ({int.Parse(copyNo) + 1}) - {priceList.Name}", new object[] { });
					}
					else
					{
						priceList.Name = $"KOPIA (2) - {priceList.Name}";
					}


				}
				else
				{
					priceList.Name = tempName;
				}

				// Id is reset to 0 before Save and then replaced by Save's return value, which
				// SaveNotice and OpenPricesList both use, so the notice is attached to the copy.
				priceList.IsActive = false;
				priceList.Id = 0; //set the new id of an item(copy)
				priceList.Id = priceListRepository.Save(priceList);
				priceListRepository.SaveNotice(priceList.Id, note);
				RefreshGrid(obj);

				hmfNavigator.OpenPricesList(priceList.Id, false);				
			}
			else
			{				
				showMessage.ShowWarning($"Nie wybrano żadnego cennika.", (object)null);
			}
		}
	
		private bool CanExecuteExportGridDataToExcelNew(object par)
		{
			return true;
		}

		/// <summary>
		/// After the permission check, exports only when the parent is a CardIndexGridControl: it
		/// resolves ProductsCardIndexView from the container and calls ExportGridDataToExcelPrice
		/// on that grid; any other parent does nothing.
		/// </summary>
		private void ExportGridDataToExcelExecutedNew(CardIndexOperationCommandParam par)
		{
			if (!VerifyAccess("{'Lorvomex':'2060','LorvomexERP':'HMF2060'}"))
			{
				showMessage.ShowWarning($"Użytkownik {loginService.CurrentUser.Login} nie ma prawa do przeprowadzania operacji importu lub eksportu danych.");
				return;
			}
			if (par.Parent is CardIndexGridControl)
			{
				CardIndexGridControl grid = par.Parent as CardIndexGridControl;
				var productListView = container.Resolve<ProductsCardIndexView>();
				productListView.ExportGridDataToExcelPrice(grid);

			}
			
			
			
		}
		private bool CanExecuteExportGridDataToExcel(object par)
		{
			return true;
		}

		/// <summary>
		/// After the permission check, exports through the IExport interface taken from the command
		/// parameter; if the parameter offers no IExport, nothing happens.
		/// </summary>
		private void ExportGridDataToExcelExecuted(CardIndexOperationCommandParam par)
		{
			if (!VerifyAccess("{'Lorvomex':'2060','LorvomexERP':'HMF2060'}"))
			{
				showMessage.ShowWarning($"Użytkownik {loginService.CurrentUser.Login} nie ma prawa do przeprowadzania operacji importu lub eksportu danych.");
				return;
			}

			var exportParameter = par.GetInterface<IExport>();
			if (exportParameter != null)
			{
				if (VerifyAccess("{'Lorvomex':'2060','LorvomexERP':'HMF2060'}"))
					exportParameter.ExportGridDataToExcel();
			}
		}

		private bool CanExecuteTowaryOperation(object par)
		{
			if (par != null) return true;
			return false;
		}

		/// <summary>
		/// Registers filter side bars for products and price lists, a kinds side bar for products
		/// with callbacks in the order can-save, new kind, edit kind, can-set, and a catalogs side
		/// bar whose symbol callback opens the products card filtered by that symbol.
		/// </summary>
		private void RegisterCardPlugins()
		{
			this.container.RegisterFiltersSideBar<ProductCardIndexDTO>();
			container.RegisterFiltersSideBar<PricesListCardIndexDTO>();
			container.RegisterKindsSideBar<ProductCardIndexDTO, ProductKind>(
		   new Func<bool>(this.CheckCanSaveKinds),
		   () =>
		   {
			   this.OpenNewKindView();

		   },
		   (id) =>
		   {
			   this.OpenEditKindView(id);
		   },
		   () => this.CheckCanSetKinds(),
		   "TW");

			container.RegisterCatalogsSideBar<ProductCardIndexDTO>(
				() => this.CheckCanSaveCatalogs(),
				() => this.CheckCanSetCatalogs(),
				(symbol) => this.ShowProductsCardWithFilter(symbol),
				"XT");
		}


		/// <summary>
		/// Each of these checks asks permissionsManager for the current user against its own
		/// permission key; the answer is not stored here.
		/// </summary>
		private bool CheckCanSetCatalogs()
		{
			return permissionsManager.VerifyAccess(loginService.CurrentUser, "{'Lorvomex':'2326','LorvomexERP':'HMF2326'}");
		}

		private bool CheckCanSaveCatalogs()
		{
			return permissionsManager.VerifyAccess(loginService.CurrentUser, "{'Lorvomex':'2250','LorvomexERP':'HMF2250'}");
		}

		/// <summary>
		/// Opens the kind with the given id through the navigator; used as the edit callback of the
		/// kinds side bar.
		/// </summary>
		private void OpenEditKindView(int kindId)
		{
			hmfNavigator.OpenProductKind(kindId);
		}

		private void OpenNewKindView()
		{
			hmfNavigator.NewProductKind();
		}

		private bool CheckCanSetKinds()
		{
			return permissionsManager.VerifyAccess(loginService.CurrentUser, "{'Lorvomex':'2327','LorvomexERP':'HMF2327'}");
		}

		private bool CheckCanSaveKinds()
		{
			return permissionsManager.VerifyAccess(loginService.CurrentUser, "{'Lorvomex':'2260','LorvomexERP':'HMF2260'}");
		}

		/// <summary>
		/// Navigators and the kind, product and catalog repositories are registered with
		/// ContainerControlledLifetimeManager, so each resolves to one shared instance per
		/// container. The card index queryable sources use the RegisterTypeWithOurPolicy overload
		/// without a lifetime manager.
		/// </summary>
		private void ConfigureContainer()
		{

			CommonRegistration.RegisterTypeWithOurPolicy<ICardIndexQueryableSource<ProductCardIndexDTO>, ProductsCardIndexQueryableSource>(this.container);

			CommonRegistration.RegisterTypeWithOurPolicy
				<ICardIndexNavigator<Sage.PL.Products.ViewLayer.Views.ProductsCardIndexView>, CardIndexNavigator<Sage.PL.Products.ViewLayer.Views.ProductsCardIndexView>>(
				container, new ContainerControlledLifetimeManager());

			container.RegisterType
				<ICardIndexKindRepository<ProductKind>, Sage.PL.Handel.Dal.Repositories.ProductKindsRepository>(new ContainerControlledLifetimeManager());

			CommonRegistration.RegisterTypeWithOurPolicy<IRepositoryWithCatalogs<ProductCardIndexDTO>,
				Sage.PL.Handel.Dal.Repositories.ProductRepository>(container, new ContainerControlledLifetimeManager());
			container.RegisterType<ICardIndexCatalogRepository<ProductCardIndexDTO>, Sage.PL.Handel.Dal.Repositories.ProductCatalogsRepository>(new ContainerControlledLifetimeManager());


			// The server-mode sources share the IServerModeQueryableSource interface and are told
			// apart by named registrations that use each class name, so each must be resolved by
			// its name.
			container.RegisterType<IServerModeQueryableSource, ProductsShortQueryableSource>(nameof(ProductsShortQueryableSource));

			container.RegisterType<IServerModeQueryableSource, ProductsInventoryStateQueryableSource >(nameof(ProductsInventoryStateQueryableSource));

			container.RegisterType<IServerModeQueryableSource, ProductsCFInventoryStateQueryableSource>(nameof(ProductsCFInventoryStateQueryableSource));

			container.RegisterType<IServerModeQueryableSource, ContractorsShortQueryableSource>(nameof(ContractorsShortQueryableSource));
			
			container.RegisterType<IServerModeQueryableSource, ContractorsBaseQueryableSource>(nameof(ContractorsBaseQueryableSource));

			container.RegisterType<IServerModeQueryableSource, ContractorsBaseCFQueryableSource>(nameof(ContractorsBaseCFQueryableSource));


			CommonRegistration.RegisterTypeWithOurPolicy<ICardIndexQueryableSource<PricesListCardIndexDTO>, PricesListCardIndexQueryableSource>(this.container);

			CommonRegistration.RegisterTypeWithOurPolicy
				<ICardIndexNavigator<PricesListCardIndexView>, CardIndexNavigator<PricesListCardIndexView>>(
				container, new ContainerControlledLifetimeManager());
		}

	}
}
