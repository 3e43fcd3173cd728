/*
 * Wires the product ("Towary") and price-list ("Cenniki") card-index views into the shell as one
 * part of the partial ProductsModule class. AddNavigationCommands adds two menu entries under
 * "Kartoteki", each gated by a predicate that combines a cached permission check from VerifyAccess
 * with a card-index view-visibility setting. RegisterRoutedUICommands adds toolbar, context-menu
 * and gesture plugins for ProductCardIndexDTO and PricesListCardIndexDTO grids.
 * RegisterRoutedUICommandsHandlers binds the routed commands to execute and can-execute handlers
 * through shellNavigator. Product views built through CreateView pass through OnViewCreated, which
 * stores the print menu item in the shared printOperation field. The feature switch is resolved
 * lazily into cardIndexFeaturesSwitch and shared by both visibility checks.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Caching;
using System.Threading.Tasks;
using System.Windows.Input;
using Keys = System.Windows.Forms.Keys;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Modularity;
using Unity;
using Sage.PL.App.ApplicationLayer.Repository;
using Sage.PL.App.Interfaces;
using Sage.PL.App.Interfaces.DTO;
using Sage.PL.Common.Controls;
using Sage.PL.Common.Controls.Helpers;
using Sage.PL.Common.Controls.Views;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.CardIndex;
using Sage.PL.Common.Interfaces.Events;
using Sage.PL.Common.Module.Helpers;
using Sage.PL.Handel.Interfaces;
using Sage.PL.Handel.Interfaces.Contractors;
using Sage.PL.Handel.Interfaces.HmfInterop;
using Sage.PL.Handel.Interfaces.Providers;
using Sage.PL.Handel.Interfaces.DTO.PricesList;
using Sage.PL.Navigation.Interfaces;
using Sage.PL.Products.ViewLayer.Commands;
using Sage.PL.Products.ViewLayer.Views;
using Sage.PL.Products.ViewLayer.Views.CardIndex;
using Sage.PL.Users.Interfaces.Services;
using System.Windows;
using Sage.PL.Common.Application;
using Sage.PL.Common.Business.ViewLayer.HtmlPreview;
using Sage.PL.Forte.Handel.Products.Interfaces.DTO;
using Sage.PL.Handel.Core.Interfaces.Commands.Products;
using PricesLIstUICommands = Sage.PL.Handel.Interfaces.Commands.PricesList.PricesLIstUICommands;
using ProductUICommands = Sage.PL.Handel.Core.Interfaces.Commands.Products.ProductUICommands;

namespace Sage.PL.Forte.Products.Module
{
    public partial class ProductsModule : IModule, IPostInitializableModule
    {
        #region Helpers

        /// <summary>
        /// Returns true only when a user is logged on and permissionsManager grants the permission
        /// string. Both grants and denials are cached, so a changed right is seen only after the
        /// cached entry expires under cachePolicy. Any exception thrown inside the try is swallowed
        /// and turns into false, so callers treat errors as a denial.
        /// </summary>
        bool VerifyAccess(string permission)
        {
            try
            {
                // With no user logged on nothing is read from or written to the cache, and control
                // falls through to return false.
                if (loginService.IsUserLoggedOn())
                {
                    // The cache is keyed by the user's login and the permission string, so a cached
                    // answer is reused only for the same user until the cache policy expires it.
                    var cacheKey = loginService.CurrentUser.Login + "|" + permission;
                    // A cache miss returns null. The result is stored boxed, so a cached false is
                    // a non-null object and is returned here rather than checked again.
                    var value = permisionsCache.Get(cacheKey);
                    if (value != null)
                    {
                        return (bool) value;
                    }
                    else
                    {
                        // Reached only on a miss for this login and permission pair; the answer is
                        // then stored for later calls.
                        var result = permissionsManager.SafeVerifyAccess(permission);
                        // If another call stored the same key in the meantime, ObjectCache.Add
                        // keeps the existing entry and this call still returns its own result.
                        permisionsCache.Add(cacheKey, result, cachePolicy);
                        return result;
                    }
                }

            } catch{ }

            // Reached when no user is logged on or when anything inside the try threw.
            return false;
        }

        /// <summary>
        /// Predicate for the "Towary" navigation item. It returns true only when the new-forms card
        /// index is available, the view selector reports a non-Classic visibility for "Towary", and
        /// the permission check passes. When the switch reports the new card index as unavailable,
        /// visibility is forced to Classic and the result is false regardless of rights.
        /// </summary>
        bool CheckCanViewProductCardIndex()
        {
            // Zero is only a placeholder; both branches below overwrite it before it is read.
            CardIndexViewVisibility viewVisibility = 0;
            // Resolved on first use and then kept in the field, so later calls, including
            // CheckCanShowPriceListCardIndex, reuse the same instance.
            if (cardIndexFeaturesSwitch == null)
            {
                cardIndexFeaturesSwitch = container.Resolve<IHMFCardIndexFeaturesSwitch>();
            }
            if (cardIndexFeaturesSwitch.NewFormsCardIndexAvailable == true)
            {
                viewVisibility = viewSelector.GetViewVisibility("Towary");
            }
            else
            {
                viewVisibility = CardIndexViewVisibility.Classic;
            }

            // The permission is looked up, and therefore cached, even when visibility is Classic
            // and the answer will be false anyway.
            if (VerifyAccess("{'Lorvomex':'2306','LorvomexERP':'HMF2306'}"))
            {
                // Together with the returns below, this is equivalent to returning whether
                // visibility differs from Classic once the permission has passed.
                if(viewVisibility != CardIndexViewVisibility.Classic)
                    return true;
                return false;
            }
            return false;
        }

        /// <summary>
        /// Same rule as CheckCanViewProductCardIndex, applied to the "Cenniki" view key with its
        /// own permission string.
        /// </summary>
        bool CheckCanShowPriceListCardIndex()
        {
            CardIndexViewVisibility viewVisibility = 0;
            if (cardIndexFeaturesSwitch == null)
            {
                cardIndexFeaturesSwitch = container.Resolve<IHMFCardIndexFeaturesSwitch>();
            }
            if (cardIndexFeaturesSwitch.NewFormsCardIndexAvailable == true)
            {
                viewVisibility = viewSelector.GetViewVisibility("Cenniki");
            }
            else
            {
                viewVisibility = CardIndexViewVisibility.Classic;
            }

            // VerifyAccess is the left operand, so it always runs and caches its answer; the
            // visibility comparison only decides the result when access is granted.
            return VerifyAccess("{'Lorvomex':'2350','LorvomexERP':'HMF2350'}") && viewVisibility!=CardIndexViewVisibility.Classic;
        }

        #endregion

        #region AddNavigationCommands

        /// <summary>
        /// Both items go into the same navigation element and category, with order values 19 and 21
        /// placing them relative to other entries. Each item gets a command that opens its view and
        /// a predicate the shell can query for that item.
        /// </summary>
        void AddNavigationCommands()
        {
            this.shellNavigator.AddNavigationItem(
                "ProductsNavigationElement", // NavigationElement.Name
                "Kartoteki", // Category
                "Towary", // LinkText
                new DelegateCommand(() =>
                {
                    // The product view is built through CreateView so that OnViewCreated captures
                    // printOperation. The returned task is not awaited, so the command returns
                    // before the view is shown.
                    this.appNavigator.ShowViewAsync
                    (
                        viewBuilder: () => this.CreateView<ProductsCardIndexView>(),
                        openViewParams: new OpenViewParams
                        {
                            ViewType = typeof(ProductsCardIndexView).ToString(),
                            OpenFullScreen = true,
                            Title = "Towary",
                            ShowProgressControl = true,
                            ProgressDelay = 0 
                        }
                    );
                }),
                () => this.CheckCanViewProductCardIndex(),
                19); // order

            this.shellNavigator.AddNavigationItem(
                "ProductsNavigationElement", // NavigationElement.Name
                "Kartoteki", // Category
                "Cenniki", // LinkText
                new DelegateCommand(() =>
                {
                    // The price-list view is resolved straight from the container. OnViewCreated
                    // only acts on ProductsCardIndexView, so skipping CreateView changes nothing
                    // for this type.
                    this.appNavigator.ShowViewAsync
                    (
                        viewBuilder: () => this.container.Resolve<PricesListCardIndexView>(),
                        openViewParams: new OpenViewParams
                        {
                            ViewType = typeof(PricesListCardIndexView).ToString(),
                            OpenFullScreen = true,
                            Title = "Cenniki",
                            ShowProgressControl = true,
                            ProgressDelay = 0 
                        }
                    );
                }),
                () => this.CheckCanShowPriceListCardIndex(),
                 21); // order
        }

        /// <summary>
        /// Uses the same open parameters as the "Towary" navigation command, but returns the task
        /// so a caller can await the shown view.
        /// </summary>
        private Task<ProductsCardIndexView> ShowProductCardIndexViewAsync()
        {
            return this.appNavigator.ShowViewAsync
            (
                viewBuilder: () => this.CreateView<ProductsCardIndexView>(),
                openViewParams: new OpenViewParams
                {
                    ViewType = typeof(ProductsCardIndexView).ToString(),
                    OpenFullScreen = true,
                    Title = "Towary",
                    ShowProgressControl = true,
                    ProgressDelay = 0
               }
            );
        }

        /// <summary>
        /// Built through CreateView, where OnViewCreated leaves a PricesListCardIndexView
        /// unchanged.
        /// </summary>
        private Task<PricesListCardIndexView> ShowPricesListCardIndexViewAsync()
        {
            return this.appNavigator.ShowViewAsync
            (
                viewBuilder: () => this.CreateView<PricesListCardIndexView>(),
                openViewParams: new OpenViewParams
                {
                    ViewType = typeof(PricesListCardIndexView).ToString(),
                    OpenFullScreen = true,
                    Title = "Cenniki",
                    ShowProgressControl = true,
                    ProgressDelay = 0
               }
            );
        }

        /// <summary>
        /// The view is created and filtered before ShowViewAsync is called, so the builder only
        /// hands back the prepared instance. The ViewType gets a " - Filter" suffix, which makes it
        /// differ from the ViewType used by the full-screen card index, and OpenNewIfExists is set.
        /// No title is given, unlike ShowProductsOtherElements.
        /// </summary>
        private void ShowProductsCardWithFilter(string filterString)
        {
            ProductsCardIndexView view = CreateView<ProductsCardIndexView>();
            // The next line requires an element named "CardIndexControl" of that type in the view;
            // otherwise the as-cast yields null and SetActiveFilter throws.
            var cardIndex = (view.FindName("CardIndexControl") as CardIndexControl);
            cardIndex.SetActiveFilter(filterString);
            this.appNavigator.ShowViewAsync
            (
                viewBuilder: () => view,
                openViewParams: new OpenViewParams
                {
                    ViewType = typeof(ProductsCardIndexView).ToString() + " - Filter",
                    OpenFullScreen = false,
                    OpenNewIfExists = true,
                    ShowProgressControl = false,
                    ProgressDelay = 0 
                }
            );
        }

        /// <summary>
        /// Same flow as ShowProductsCardWithFilter, plus a title built from ProductName. For
        /// example, "ABC" gives "Towary zawierające towar: ABC", and a null name leaves the text
        /// ending after the colon.
        /// </summary>
        private void ShowProductsOtherElements(string filterString, string ProductName)
        {
            ProductsCardIndexView view = CreateView<ProductsCardIndexView>();
            var cardIndex = (view.FindName("CardIndexControl") as CardIndexControl);
            cardIndex.SetActiveFilter(filterString);
            this.appNavigator.ShowViewAsync
            (
                viewBuilder: () => view,
                openViewParams: new OpenViewParams
                {
                    ViewType = typeof(ProductsCardIndexView).ToString() + " - Filter",
                    OpenFullScreen = false,
                    OpenNewIfExists = true,
                    ShowProgressControl = false,
                    Title = "Towary zawierające towar: " + ProductName,
                    ProgressDelay = 0 
                }
            );
        } 
        #endregion


        /// <summary>
        /// Resolves the view and runs OnViewCreated before returning it.
        /// </summary>
        T CreateView<T>() where T : System.Windows.Controls.Control
        {
            // Resolution goes through the Unity container, so the view's constructor dependencies
            // are supplied by the container's registrations.
            T view = this.container.Resolve<T>();
            // OnViewCreated runs on the calling thread before the view is returned, so
            // printOperation is already set when the view is shown.
            this.OnViewCreated(view);

            // Retorna la vista
            return view;
        }

        /// <summary>
        /// Only ProductsCardIndexView is handled; any other control passes through unchanged. The
        /// printOperation field is overwritten on every products view created, so it always refers
        /// to the menu item built for the most recently created one.
        /// </summary>
        void OnViewCreated(System.Windows.Controls.Control view)
        {
            if (view is ProductsCardIndexView)
            {
                
                // The "Towary" key matches the card-index key used by the product menu plugins
                // registered in RegisterRoutedUICommands.
                var ctxMenu = new CardIndexContextMenu(cardIndexMenuOperationsRegister, "Towary", "ContextMenu");
                printOperation = ctxMenu.GetSpecificMenuItem("Towary", "Toolbar~/!Print");
            }
        }

        #region Register Commands

        /// <summary>
        /// Registers grid plugins per DTO type. Items under the context-menu heading pass a first
        /// predicate returning false and a second returning true, while the toolbar items pass the
        /// reverse. Items such as Refresh pass no predicates. Ctrl+N is given to NewProduct in both
        /// groups, which bind the same command.
        /// </summary>
        void RegisterRoutedUICommands()
        {

            // Registering context menu on rightclick and toolbar
            this.container.RegisterCommandPlugin<ProductCardIndexDTO>(
                "Przeglądaj", "",
                Sage.PL.Handel.Core.Interfaces.Commands.Products.ProductUICommands.ViewProduct,
                () => { return false; },
                () => { return false; },
                new MouseGesture(MouseAction.LeftDoubleClick), new KeyGesture(System.Windows.Input.Key.Return));


            this.container.RegisterCommandPlugin<ProductCardIndexDTO>(
                "_Edytuj", "",
                Sage.PL.Handel.Core.Interfaces.Commands.Products.ProductUICommands.EditProduct,
                () => { return false; },
                () => { return true; });

            // Separator1 and Separator2 share the Separator command and differ only by name.
            this.container.RegisterCommandPluginSeparator<ProductCardIndexDTO>
                ("Separator1", "-", "", Sage.PL.Handel.Core.Interfaces.Commands.Products.ProductUICommands.Separator, () => { return false; },
                () => { return true; });

            this.container.RegisterCommandPlugin<ProductCardIndexDTO>(
                "Z_aznacz wszystkie", "",
                Sage.PL.Handel.Core.Interfaces.Commands.Products.ProductUICommands.SelectAllProducts,
                () => { return false; },
                () => { return true; },
                new KeyGesture(System.Windows.Input.Key.A, ModifierKeys.Control));

            this.container.RegisterCommandPlugin<ProductCardIndexDTO>(
                "Odwróć selekcję", "",
                Sage.PL.Handel.Core.Interfaces.Commands.Products.ProductUICommands.ReverseSelection,
                () => { return false; },
                () => { return true; },
                new KeyGesture(System.Windows.Input.Key.I, ModifierKeys.Control));


            this.container.RegisterCommandPluginSeparator<ProductCardIndexDTO>
                ("Separator2", "-", "", Sage.PL.Handel.Core.Interfaces.Commands.Products.ProductUICommands.Separator, () => { return false; },
                () => { return true; });

            this.container.RegisterCommandPlugin<ProductCardIndexDTO>(
                "_Nowy towar", "",
                Sage.PL.Handel.Core.Interfaces.Commands.Products.ProductUICommands.NewProduct,
                () => { return false; },
                () => { return true; }, new KeyGesture(System.Windows.Input.Key.N, ModifierKeys.Control));

            this.container.RegisterCommandPlugin<ProductCardIndexDTO>(
                "Kopiuj do s_chowka", "",
                Sage.PL.Handel.Core.Interfaces.Commands.Products.ProductUICommands.CopyProductToClipboard,
                () => { return false; },
                () => { return true; },
                new KeyGesture(System.Windows.Input.Key.C, ModifierKeys.Control));

            this.container.RegisterCommandPlugin<ProductCardIndexDTO>(
                "_Kopia towaru", "",
                Sage.PL.Handel.Core.Interfaces.Commands.Products.ProductUICommands.NewProductCopy,
                () => { return false; },
                () => { return true; },
                new KeyGesture(System.Windows.Input.Key.K, ModifierKeys.Control));


            //Register commands for Toolbar
            this.container.RegisterCommandPlugin<ProductCardIndexDTO>(
                "_Nowy", "AddIcon2",
                Sage.PL.Handel.Core.Interfaces.Commands.Products.ProductUICommands.NewProduct,
                () => { return true; },
                () => { return false; }, new KeyGesture(System.Windows.Input.Key.N, ModifierKeys.Control));

            // Each menu button is identified by the card-index key "Towary" and a menu name; for
            // prices lists the key is "Cenniki".
            this.container.RegisterCommandPluginWithMenu<ProductCardIndexDTO>(
                "_Operacje",
                "OperationsIcon",
                "Towary",
                "Operacje");

            this.container.RegisterCommandPluginWithMenu<ProductCardIndexDTO>(
                "_Zestawienia",
                "StatementsIcon",
                "Towary",
                "Zestawienia");

            this.container.RegisterCommandPluginWithMenu<ProductCardIndexDTO>(
                "Wyk_resy",
                "SpreadsheetIcon",
                "Towary",
                "Wykresy");

            this.container.RegisterCommandPluginWithMenu<ProductCardIndexDTO>(
               "Ekspor_t",
               "ExportIcon",
               "Towary",
               "Eksport");

            this.container.RegisterCommandPlugin<ProductCardIndexDTO>(
               "_Import", "ImportIcon",
               Sage.PL.Handel.Core.Interfaces.Commands.Products.ProductUICommands.ImportProducts,
               () => { return true; },
               () => { return false; }, new KeyGesture(System.Windows.Input.Key.I, ModifierKeys.Control));

            this.container.RegisterCommandPlugin<ProductCardIndexDTO>(
                "Wydruki",
                "PrintIcon",
                Sage.PL.Handel.Core.Interfaces.Commands.Products.ProductUICommands.PrintProduct,
                () => { return true; },
                () => { return false; },
                new KeyGesture(System.Windows.Input.Key.P, ModifierKeys.Control));

            // Refresh uses the shared grid command rather than a product command, and
            // RegisterRoutedUICommandsHandlers binds no handler for it.
            this.container.RegisterCommandPlugin<ProductCardIndexDTO>(
               "Odśwież", "RefreshIcon",
               Sage.PL.Common.Controls.Commands.CardIndexGridControlCommands.Refresh);

            //Register button on toolbar to show preview
            this.container.RegisterCommandPluginWithToggleButton<ProductCardIndexDTO>(
                "Podgląd: wyłączony",
                "włączony",
                "Product", HorizontalAlignment.Right, VerticalAlignment.Center,
                ProductUICommands.ShowPreviewCommand,
                () => { return true; },
                new KeyGesture(System.Windows.Input.Key.F12, ModifierKeys.Control));

            // The price-list "_Nowy" button passes only a label, an icon and a command, with no
            // predicates or gestures.
            this.container.RegisterCommandPlugin<PricesListCardIndexDTO>(
               "_Nowy", "AddIcon2",
               Sage.PL.Handel.Interfaces.Commands.PricesList.PricesLIstUICommands.NewPricesList); 

            // Mirrors the ViewProduct plugin for the price-list grid: both predicates return
            // false, and the double-click and Return gestures are kept.
            this.container.RegisterCommandPlugin<PricesListCardIndexDTO>(
             "Przeglądaj", "",
             Sage.PL.Handel.Interfaces.Commands.PricesList.PricesLIstUICommands.ViewPricesList,
             () => { return false; },
             () => { return false; },
             new MouseGesture(MouseAction.LeftDoubleClick), new KeyGesture(System.Windows.Input.Key.Return));

            this.container.RegisterCommandPluginWithMenu<PricesListCardIndexDTO>(
                "_Operacje",
                "OperationsIcon",
                "Cenniki",
                "Operacje");

            this.container.RegisterCommandPluginWithMenu<PricesListCardIndexDTO>(
              "Ekspor_t",
              "ExportIcon",
              "Cenniki",
              "Eksport");
            this.container.RegisterCommandPlugin<PricesListCardIndexDTO>(
               "Odśwież", "RefreshIcon",
               Sage.PL.Common.Controls.Commands.CardIndexGridControlCommands.Refresh);
        }


        /// <summary>
        /// Binds each routed command to its execute and can-execute handlers through
        /// shellNavigator. ShowGalleryCommand is bound here but has no plugin in
        /// RegisterRoutedUICommands, while Separator and the grid Refresh command get no binding
        /// here.
        /// </summary>
        void RegisterRoutedUICommandsHandlers()
       {
            shellNavigator.RegisterCommand(
                                             ProductUICommands.NewProduct,
                                            (s, e) => NewProductExecuted(s, e),
                                            (s, e) => CanExecuteNewProduct(s, e));
            shellNavigator.RegisterCommand(
                                            Sage.PL.Handel.Core.Interfaces.Commands.Products.ProductUICommands.NewProductCopy,
                                            (s, e) => NewProductCopyExecuted(s, e),
                                            (s, e) => CanExecuteNewProductCopy(s, e));

            shellNavigator.RegisterCommand(
                                            ProductUICommands.ViewProduct,
                                            (s, e) => ViewProductExecuted(s, e),
                                            (s, e) => CanExecuteViewProduct(s, e));

            shellNavigator.RegisterCommand(
                                           Sage.PL.Handel.Core.Interfaces.Commands.Products.ProductUICommands.EditProduct,
                                           (s, e) => EditProductExecuted(s, e),
                                           (s, e) => CanExecuteEditProduct(s, e));

            shellNavigator.RegisterCommand(
                                            ProductCommands.ShowGalleryCommand,
                                            (s, e) => OpenGalleryWindow(s, e),
                                            (s, e) => CanOpenGalleryWindow(s, e));

            shellNavigator.RegisterCommand(
                                            ProductUICommands.CopyProductToClipboard,
                                            (s, e) => CopyProductToClipboardExecuted(s, e),
                                            (s, e) => CanExecuteCopyProductToClipboard(s, e));

            shellNavigator.RegisterCommand(
                                            ProductUICommands.PrintProduct,
                                            (s, e) => NewPrintExecuted(s, e),
                                            (s, e) => CanExecuteNewPrint(s, e));

            shellNavigator.RegisterCommand(
                                            ProductUICommands.SelectAllProducts,
                                            (s, e) => SelectAllProductsExecuted(s, e),
                                            (s, e) => CanExecuteSelectAllProducts(s, e));

            shellNavigator.RegisterCommand(
                                            ProductUICommands.ReverseSelection,
                                            (s, e) => ReverseSelectionExecuted(s, e),
                                            (s, e) => CanExecuteReverseSelection(s, e));

            // Preview handling is delegated to HtmlPreviewCommandHelper, typed to
            // ProductCardIndexDTO and given the container.
            shellNavigator.RegisterCommand(
                                ProductUICommands.ShowPreviewCommand,
                                (sender, e) => HtmlPreviewCommandHelper.Execute<ProductCardIndexDTO>(e, this.container),
                                (sender, e) => HtmlPreviewCommandHelper.CanExecute<ProductCardIndexDTO>(e, this.container));

            shellNavigator.RegisterCommand(
                                           ProductUICommands.ImportProducts,
                                            (s, e) => ImportProductsExecuted(s, e),
                                            (s, e) => CanExecuteImportProducts(s, e));

            shellNavigator.RegisterCommand(
                                            PricesLIstUICommands.NewPricesList,
                                           (s, e) => NewPricesListExecuted(s, e),
                                           (s, e) => CanExecuteNewPricesList(s, e));

            shellNavigator.RegisterCommand(
                                           Sage.PL.Handel.Interfaces.Commands.PricesList.PricesLIstUICommands.ViewPricesList,
                                           (s, e) => ViewPricesListExecuted(s, e),
                                           (s, e) => CanExecuteViewPricesList(s, e));
        }

        #region UICommands
        /// <summary>
        /// Accepts two parameter shapes: a CardIndexCommandParam from the grid, or a plain int id.
        /// In both cases any id above zero enables the command, so 0 or -1 disable it. Any other
        /// parameter, including null, leaves CanExecute at the default false of
        /// CanExecuteRoutedEventArgs.
        /// </summary>
        void CanExecuteViewProduct(object sender, CanExecuteRoutedEventArgs e)
        {
            if (e.Parameter is CardIndexCommandParam)
            {
                var param = e.Parameter as CardIndexCommandParam;
                e.CanExecute = param.CurrentItemId > 0;
            }
            else if (e.Parameter is int)
            {
                e.CanExecute = (int)e.Parameter > 0;
            }
        }
        /// <summary>
        /// Checks the view permission first and warns with the current login if it is denied. A
        /// CardIndexCommandParam opens the read-only product form with its Sources. A plain int
        /// goes to hmfNavigator with false as the second argument. Any other parameter does
        /// nothing.
        /// </summary>
        void ViewProductExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            if (!VerifyAccess("{'Lorvomex':'2150','LorvomexERP':'HMF2150'}"))
            {
                showMessage.ShowWarning($"Użytkownik '{loginService.CurrentUser.Login}' nie ma prawa przeglądania danych towaru.", null);
                return;
            }
            var commandParam = e.Parameter as CardIndexCommandParam;
            if (commandParam != null)
            {
                OpenNewProductForm(FormState.ViewOnly, commandParam.Sources);
                return;
            }
            if (e.Parameter is int)
            {
                // This repeats the check made at the top; once granted, the answer is taken from
                // the cache entry written by that first call.
                if (VerifyAccess("{'Lorvomex':'2150','LorvomexERP':'HMF2150'}"))
                {
                    this.hmfNavigator.OpenProduct((int)e.Parameter, false);
                }
            }
        }

        /// <summary>
        /// Copies namedParams into the form arguments first and sets DataName and TableName
        /// afterwards, so those two keys always end up as "Product" and "TW". For example, a
        /// namedParams entry of TableName "X" is replaced by "TW".
        /// </summary>
        private void OpenNewProductForm(FormState formState, IEnumerable<object> openArgs, Dictionary<string, object> namedParams = null)
        {
            var param = new OpenEditFormArgs("Towar", formState, openArgs);
            if (namedParams != null)
            {
                foreach (var key in namedParams.Keys)
                {
                    param[key] = namedParams[key];
                }
            }
            param["DataName"] = "Product";
            param["TableName"] = "TW";
            // The save task is not awaited, so the form opens without waiting for the last-viewed
            // list to be stored.
            lastViewedItemsRepository.SaveLastViewedItemsAsync("Towary", param.ItemId);
            this.cardIndexFormsNavigator.OpenForm(param);
        }

        /// <summary>
        /// Always enabled; SelectAllProductsExecuted copes on its own when no card-index control is
        /// found.
        /// </summary>
        void CanExecuteSelectAllProducts(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// The Executed handlers call members on the result with ?., so they treat a null result as
        /// nothing to do.
        /// </summary>
        CardIndexControl CardIndexControlCast(object sender)
        {
            return VisualTreeHelpers.Ensure<CardIndexControl>(sender);
        }

        void SelectAllProductsExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // The sender is the element that raised the routed command, and the card-index control
            // is located from it.
            CardIndexControlCast(sender)?.SelectAll();
        }

        void CanExecuteReverseSelection(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        void ReverseSelectionExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Same lookup as SelectAllProductsExecuted; nothing happens if no card-index control
            // is found from the sender.
            CardIndexControlCast(sender)?.ReverseSelection();
        }

        #endregion


        #endregion
    }
}
