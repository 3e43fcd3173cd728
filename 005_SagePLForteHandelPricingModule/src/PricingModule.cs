/*
 * A Prism module that adds price list features to the application. Initialize registers the
 * pricing services and a set of named Unity command plugins, and each plugin wraps a
 * DelegateCommand whose handlers live in this class. Hosts collect the plugins by resolving an
 * IEnumerable of the plugin type. At run time the handlers receive parameter objects carrying the
 * view, view model, grid and selected rows, and use them to remove rows, add products picked
 * through the HMF navigator, print or export the grid, edit view options, or open a product on
 * double-click. The constructor only stores dependencies, so every command field stays null until
 * Initialize runs.
 */
namespace Sage.PL.Forte.Handel.Pricing.Module
{
    using DevExpress.XtraPrinting;
    using DevExpress.Xpf.Printing;
    using DevExpress.Xpf.Printing.Native;
    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.Modularity;
    using Unity;
    using Unity.Injection;
    using Unity.Lifetime;
    using Sage.PL.App.Interfaces.Commands;
    using Sage.PL.App.Interfaces.DTO;
    using Sage.PL.App.Interfaces.Links;
    using Sage.PL.Common.Controls.Commands;
    using Sage.PL.Forte.Handel.Pricing.Module.Plugins.PriceList;
    using Sage.PL.Forte.Handel.Pricing.Module.Services;
    using Sage.PL.Forte.Handel.Pricing.Module.ViewModels.PriceLists;
    using Sage.PL.Forte.Handel.Pricing.Module.Views.PriceLists;
    using Sage.PL.Handel.BusinessLayer.Entities.Pricing;
    using Sage.PL.Handel.BusinessLayer.Entities.Pricing.PriceLists;
    using Sage.PL.Handel.BusinessLayer.Interfaces.Pricing;
    using Sage.PL.Handel.Interfaces.HmfInterop;
    using Sage.PL.Handel.Interfaces.Navigation.Pricing;
    using Sage.PL.Handel.Interfaces.Services.Pricing;
    using Sage.PL.Users.Interfaces.Services;
    using System;
    using System.Collections.Generic;
    using System.Drawing.Printing;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Prism constructs this through the container and then calls Initialize, so anything needing
    /// the command fields must run after Initialize.
    /// </summary>
    public class PricingModule : IModule
    {
        private IHmfViewRegistry hmfViewRegistry;
        private ILoginService loginService;
        private App.Interfaces.IShellNavigator shellNavigator;
        private IUnityContainer container;
        private IHmfNavigator hmfNavigator;
        private EventHandler requerySuggestedHandler;

        #region Commands
        /// <summary>
        /// Each command is created in Initialize and passed into a plugin registration, so the
        /// instance the UI executes is the same one the requery handler refreshes.
        /// </summary>
        private DelegateCommand<PriceListCommandParameters> PricingListViewOptions;
        private DelegateCommand<PriceListCommandParameters> PrintPricingListView;
        private DelegateCommand<PriceListCommandParameters> ExportToExcelPricingListView;
        private DelegateCommand<PriceListProductsCommandParameters> DeletePriceListProductCommand;
        private DelegateCommand<PriceListProductsCommandParameters> AddProductsFromCardIndexCommand;
        private DelegateCommand<PriceListProductKindsCommandParameters> DeletePriceListProductKindCommand;
        private DelegateCommand<PriceListContractorsCommandParameters> DeletePriceListContractorCommand;
        private DelegateCommand<PriceListContractorKindsCommandParameters> DeletePriceListContractorKindCommand;
        #endregion

        /// <summary>
        /// Enabled only when a view model is present and it is not read-only, and it does not
        /// depend on the selection; for example, a null arg gives false.
        /// </summary>
        private bool CanExecuteAddProductsFromCardIndex(PriceListProductsCommandParameters arg)
        {
            if (arg != null && arg.ViewModel != null && !arg.ViewModel.IsReadOnly)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Opens the product picker and feeds the chosen ids back into the view model
        /// asynchronously through the callback; nothing happens without both a view and a view
        /// model.
        /// </summary>
        private void AddProductsFromCardIndexExecuted(PriceListProductsCommandParameters obj)
        {
            ILinkClient view = obj.View;
            PriceListMasterViewModel viewModel = obj.ViewModel;

            if (view != null && viewModel != null)
            {
                // The callback closes over viewModel, so products land in the view model captured
                // when the command ran, even if the screen has changed since.
                Action<UseLinkData> action = delegate (UseLinkData data)
                {
                    if (data != null)
                    {
                        List<int> ids;

                        // A multi-selection in Items wins; otherwise a single Id is used. For
                        // example, Items null with Id 5 gives [5], and Items null with Id 0 gives
                        // an empty list, which is still passed to AddProducts.
                        if (data.Items != null)
                        {
                            ids = new List<int>(data.Items);
                        }
                        else
                        {
                            ids = new List<int>();

                            if (data.Id != 0)
                            {
                                ids.Add(data.Id);
                            }
                        }

                        viewModel.AddProducts(ids);
                    }
                };

                // The picker is opened relative to the view as its link client, and the action
                // runs only if the picker invokes it.
                hmfNavigator.ChooseProducts(view, action);
            }
        }

        /// <summary>
        /// True only for a non-null arg with at least one selected row and a view model that is not
        /// read-only; for example, an empty selection gives false.
        /// </summary>
        private bool CanExecuteDeletePriceListContractorKind(PriceListContractorKindsCommandParameters arg)
        {
            if ((arg != null) && (arg.SelectedItems != null)
                && (arg.SelectedItems.Count() > 0) && !arg.ViewModel.IsReadOnly)
            {
                return true;
            }

            return false;
        }

        private void DeletePriceListContractorKindExecuted(PriceListContractorKindsCommandParameters obj)
        {
            // The selection is copied first, so removals from ContractorKinds cannot change the
            // sequence being enumerated.
            foreach (PriceListContractorKindViewModel priceListContractorKind in obj.SelectedItems.ToList())
            {
                obj.ViewModel.ContractorKinds.Remove(priceListContractorKind);
            }
        }

        /// <summary>
        /// Same rule as the contractor-kind check: a non-null arg, at least one selected row, and
        /// an editable view model.
        /// </summary>
        private bool CanExecuteDeletePriceListContractor(PriceListContractorsCommandParameters arg)
        {
            if ((arg != null) && (arg.SelectedItems != null)
                && (arg.SelectedItems.Count() > 0) && !arg.ViewModel.IsReadOnly)
            {
                return true;
            }

            return false;
        }

        private void DeletePriceListContractorExecuted(PriceListContractorsCommandParameters obj)
        {
            // The selection is snapshotted with ToList before removal, for the same reason as in
            // the contractor-kind delete.
            foreach (PriceListContractorViewModel priceListContractor in obj.SelectedItems.ToList())
            {
                obj.ViewModel.Contractors.Remove(priceListContractor);
            }
        }

        /// <summary>
        /// Enabled under the same conditions as the other delete commands.
        /// </summary>
        private bool CanExecuteDeletePriceListProductKind(PriceListProductKindsCommandParameters arg)
        {
            if ((arg != null) && (arg.SelectedItems != null)
                && (arg.SelectedItems.Count() > 0) && !arg.ViewModel.IsReadOnly)
            {
                return true;
            }

            return false;
        }

        private void DeletePriceListProductKindExecuted(PriceListProductKindsCommandParameters obj)
        {
            // The selected product-kind rows are copied before being removed from
            // ProductKindPrices.
            foreach (ProductKindPricesInfoViewModel productKindPriceInfo in obj.SelectedItems.ToList())
            {
                obj.ViewModel.ProductKindPrices.Remove(productKindPriceInfo);
            }
        }

        /// <summary>
        /// Enabled under the same conditions as the other delete commands.
        /// </summary>
        private bool CanExecuteDeletePriceListProduct(PriceListProductsCommandParameters arg)
        {
            if ((arg != null) && (arg.SelectedItems != null)
                && (arg.SelectedItems.Count() > 0) && !arg.ViewModel.IsReadOnly)
            {
                return true;
            }

            return false;
        }

        private void DeletePriceListProductExecuted(PriceListProductsCommandParameters obj)
        {
            // The selected product rows are copied before being removed from ProductPrices.
            foreach (ProductPricesInfoViewModel productPriceInfo in obj.SelectedItems.ToList())
            {
                obj.ViewModel.ProductPrices.Remove(productPriceInfo);
            }
        }

        /// <summary>
        /// The view is resolved fresh and switched into edit mode for the fixed value 1 inside the
        /// factory handed to ShowView.
        /// </summary>
        private void OpenPriceListExecuted()
        {
            this.shellNavigator.ShowView<PriceListMasterView>(() =>
            {
                var view = this.container.Resolve<PriceListMasterView>();
                view.Edit(1);
                return view;
            }, true, null);
        }

        #region Row Command Parameters
        /// <summary>
        /// Always returns true, which is why this command is left out of the requery handler.
        /// </summary>
        private bool CanExecutePrintPricingListView(PriceListCommandParameters arg)
        {
            return true;
        }

        /// <summary>
        /// Builds a landscape A4 preview of the grid's current view and shows it in a dialog; a
        /// null parameter or grid does nothing.
        /// </summary>
        private void PrintPricingListViewExecuted(PriceListCommandParameters obj)
        {
            if (obj != null && obj.OfferPositionsGridControl != null)
            {
                // The flag is reset on every call. With two rows selected, only those two rows
                // print; with none, every row prints. The flag stays on the grid view afterwards,
                // and export sets it the same way.
                if (obj.SelectedItems != null && obj.SelectedItems.Count() > 0)
                    obj.OfferPositionsGridControl.View.PrintSelectedRowsOnly = true;
                else
                    obj.OfferPositionsGridControl.View.PrintSelectedRowsOnly = false;

                PrintableControlLink link = new PrintableControlLink(obj.OfferPositionsGridControl.View as IPrintableControl);
                // Smart splitting lets DevExpress choose page breaks for wide content, and
                // landscape A4 fixes the page size regardless of printer defaults.
                link.VerticalContentSplitting = VerticalContentSplitting.Smart;
                link.PaperKind = PaperKind.A4;
                link.Landscape = true;
                // The preview control is bound to the link before CreateDocument is called, and
                // the true argument asks for the pages to be built in the background.
                DocumentPreviewControl documentPreviewControl = new DocumentPreviewControl { DocumentSource = link };
                link.CreateDocument(true);
                // The host control caps the preview at 2000 by 2000 and keeps it at least 600 high
                // inside the dialog window.
                UserControl userControl = new UserControl { MaxHeight = 2000, MaxWidth = 2000, MinHeight = 600 };
                userControl.Content = documentPreviewControl;
                shellNavigator.ShowDialog(userControl, "Podgląd wydruku", App.Interfaces.Enums.WindowLayoutType.Window600);
            }
        }

        /// <summary>
        /// Always returns true, so this command is likewise left out of the requery handler.
        /// </summary>
        private bool CanExecuteExportToExcelPricingListView(PriceListCommandParameters arg)
        {
            return true;
        }

        /// <summary>
        /// Exports the grid view to a user-chosen Excel file and then tries to open it; the
        /// selected-rows rule is the same as for printing.
        /// </summary>
        private void ExportToExcelPricingListViewExecuted(PriceListCommandParameters obj)
        {
            if (obj != null && obj.OfferPositionsGridControl != null)
            {
                if (obj.SelectedItems != null && obj.SelectedItems.Count() > 0)
                    obj.OfferPositionsGridControl.View.PrintSelectedRowsOnly = true;
                else
                    obj.OfferPositionsGridControl.View.PrintSelectedRowsOnly = false;

                // No paper settings are applied here because the link is used only for file
                // export.
                PrintableControlLink link = new PrintableControlLink(obj.OfferPositionsGridControl.View as IPrintableControl);
                link.VerticalContentSplitting = VerticalContentSplitting.Smart;

                // The WinForms dialog sits in a using block so its handle is released after the
                // file name is read.
                using (System.Windows.Forms.SaveFileDialog fileDialog = new System.Windows.Forms.SaveFileDialog())
                {
                    fileDialog.Filter = "Dokument programu Excel|*.xlsx|Dokument programu Excel 97-2003|*.xls";
                    // Only Cancel aborts; any other dialog result carries on with the chosen path.
                    if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.Cancel)
                        return;

                    var fileName = fileDialog.FileName;
                    var fileInfo = new FileInfo(fileName);
                    // The extension must match exactly. "prices.xlsx" gives ".xlsx" and goes to
                    // ExportToXlsx, while any other extension writes nothing.
                    switch (fileInfo.Extension)
                    {
                        case ".xls":
                            link.ExportToXls(fileName);
                            break;
                        case ".xlsx":
                            link.ExportToXlsx(fileName);
                            break;
                        default:
                            break;
                    }

                    // Opening uses the shell's default handler for the file type, and only happens
                    // if the file exists on disk at this point.
                    if (File.Exists(fileName))
                    {
                        // Any failure to start the viewer is caught, so the command returns
                        // normally.
                        try { System.Diagnostics.Process.Start(fileName); }
                        catch { string StartFileErrorMessage = "The file could not be opened." + Environment.NewLine + Environment.NewLine + "Path: " + fileName; }
                    }
                    else
                    {
                        string SaveFileErrorMessage = "The file could not be saved." + Environment.NewLine + Environment.NewLine + "Path: " + fileName;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Re-raises CanExecuteChanged on the six commands whose state can change, so bound buttons
        /// recheck read-only state and selection whenever WPF suggests a requery.
        /// </summary>
        private void CommandManager_RequerySuggested(object sender, EventArgs e)
        {
            PricingListViewOptions.RaiseCanExecuteChanged();
            DeletePriceListProductCommand.RaiseCanExecuteChanged();
            AddProductsFromCardIndexCommand.RaiseCanExecuteChanged();
            DeletePriceListProductKindCommand.RaiseCanExecuteChanged();
            DeletePriceListContractorCommand.RaiseCanExecuteChanged();
            DeletePriceListContractorKindCommand.RaiseCanExecuteChanged();
        }

        #region Options region
        /// <summary>
        /// Always returns true; the real guard is in the execute method.
        /// </summary>
        private bool CanExecutePricingListViewOptions(PriceListCommandParameters arg)
        {
            return true;
        }

        /// <summary>
        /// Opens a fresh options dialog for the price list view; it requires the view and its
        /// ViewOptions to be non-null.
        /// </summary>
        private void PricingListViewOptionsExecuted(PriceListCommandParameters obj)
        {
            if (obj != null && obj.View != null && obj.View.ViewOptions != null)
            {
                EditPriceListViewOptionsView view = new EditPriceListViewOptionsView();

                var priceListView = obj.View;
                // SavePriceGridLayout is taken from the price list view, so the dialog can call
                // back into the view that owns the grid.
                view.SavePriceGridLayout = priceListView.SavePriceGridLayout;

                // The dialog's bindings resolve against the price list view's own ViewOptions
                // object.
                view.DataContext = priceListView.ViewOptions;
                shellNavigator.ShowDialog(view, "Ustawienia widoku", App.Interfaces.Enums.WindowLayoutType.Window600);
            }
        }
        #endregion

        /// <summary>
        /// Runs on a left double-click through the gesture plugin and opens the product behind the
        /// grid's current row.
        /// </summary>
        private void PricingRecordDoubleClick(PriceListCommandParameters parameters)
        {
            if (parameters != null && parameters.OfferPositionsGridControl != null && parameters.OfferPositionsGridControl.CurrentItem != null)
            {
                // A current item that is not a ProductPricingInfo is ignored.
                var position = parameters.OfferPositionsGridControl.CurrentItem as ProductPricingInfo;
                if (position != null)
                {
                    // The product is opened by its ProductId through the HMF navigator.
                    hmfNavigator.OpenProduct(position.ProductId, false);
                }
            }
        }

        #region Initialization
        /// <summary>
        /// Initializes a new instance of the <see cref="PricingModule"/> class.
        /// </summary>
        public PricingModule(
            IUnityContainer container, 
            IHmfViewRegistry hmfViewRegistry, 
            ILoginService loginService, 
            App.Interfaces.IShellNavigator shellNavigator,
            IHmfNavigator hmfNavigator)
        {
            // The dependencies are only stored here; no commands or registrations exist until
            // Initialize.
            this.hmfViewRegistry = hmfViewRegistry;
            this.loginService = loginService;
            this.shellNavigator = shellNavigator;
            this.container = container;
            this.hmfNavigator = hmfNavigator;
            // This subscription ties the module's lifetime to the login service.
            this.loginService.UserLoggedOn += this.LoginService_UserLoggedOn;
        }

        private void LoginService_UserLoggedOn(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Initializes the module.
        /// </summary>
        public void Initialize()
        {
            // Both interfaces map to PriceService with the default transient lifetime, so each
            // resolution creates its own instance.
            this.container.RegisterType<IPriceService, PriceService>();
            this.container.RegisterType<IDiscountService, PriceService>();
            // Unity resolves an array type to all named registrations of the element type, so
            // hosts asking for IEnumerable receive every named plugin registered below. That is
            // why each plugin registration carries a name.
            container.RegisterType<IEnumerable<ICommandPlugin<ProductPricingInfo>>, ICommandPlugin<ProductPricingInfo>[]>();

            // ContainerControlledLifetimeManager makes the navigator a single shared instance for
            // this container.
            container.RegisterType<IPricingNavigator, Navigation.PricingNavigator>(new ContainerControlledLifetimeManager());

            // The currency rate provider is likewise shared as one instance per container.
            container.RegisterType<ICurrencyRateProvider, CurrencyRateProvider>(new ContainerControlledLifetimeManager());

            // The command is created before the registration so the InjectionConstructor can
            // capture this exact instance.
            PrintPricingListView = new DelegateCommand<PriceListCommandParameters>(
                PrintPricingListViewExecuted,
                CanExecutePrintPricingListView);
            // Each resolved plugin gets this command through its constructor, and the header and
            // icon name through property injection.
            container.RegisterType<ICommandPlugin<ProductPricingInfo>, PriceListCommandWrapperPlugin>("PrintPricingInfoCommand",
                new InjectionConstructor(PrintPricingListView),
                new InjectionProperty("HeaderInfo", "Drukuj"),
                new InjectionProperty("ImageSourceName", "PrintIcon"));

            ExportToExcelPricingListView = new DelegateCommand<PriceListCommandParameters>(
                ExportToExcelPricingListViewExecuted,
                CanExecuteExportToExcelPricingListView);
            container.RegisterType<ICommandPlugin<ProductPricingInfo>, PriceListCommandWrapperPlugin>("ExportToExcelPricingInfoCommand",
                new InjectionConstructor(ExportToExcelPricingListView),
                new InjectionProperty("HeaderInfo", "Eksport do Excel"),
                new InjectionProperty("ImageSourceName", "ExcelIcon"));

            PricingListViewOptions = new DelegateCommand<PriceListCommandParameters>(
                PricingListViewOptionsExecuted,
                CanExecutePricingListViewOptions);
            container.RegisterType<ICommandPlugin<ProductPricingInfo>, PriceListCommandWrapperPlugin>("PricingListViewOptionsCommand",
                new InjectionConstructor(PricingListViewOptions),
                new InjectionProperty("HeaderInfo", "Widok"),
                new InjectionProperty("ImageSourceName", "SettingIcon"));

            // This plugin is bound to a left double-click gesture. Its command has no CanExecute
            // delegate, so Prism treats it as always executable, and it is not stored in a field
            // or refreshed on requery.
            container.RegisterType<ICommandPlugin<ProductPricingInfo>, GesturedCommandWrapperPlugin<ProductPricingInfo>>("PricingRecordDoubleClick",
            new InjectionConstructor(
                new DelegateCommand<PriceListCommandParameters>(PricingRecordDoubleClick),
                new Func<bool>(() => false),
                new Func<bool>(() => false),
                new MouseGesture(MouseAction.LeftDoubleClick)),
            new InjectionProperty("CommandParameterProperyName", "CurrentItemId"));


            // Enables resolving all product-row plugins as a sequence, as for the grid plugins
            // above.
            container.RegisterType<IEnumerable<ICommandPlugin<PriceListProductPrice>>, ICommandPlugin<PriceListProductPrice>[]>();
            DeletePriceListProductCommand = new DelegateCommand<PriceListProductsCommandParameters>(
                DeletePriceListProductExecuted,
                CanExecuteDeletePriceListProduct);
            container.RegisterType<ICommandPlugin<PriceListProductPrice>, PriceListProductsCommandWrapperPlugin>("DeletePriceListProductCommand",
                new InjectionConstructor(DeletePriceListProductCommand),
                new InjectionProperty("HeaderInfo", "Usuń"),
                new InjectionProperty("ImageSourceName", "DeleteIcon"));

            AddProductsFromCardIndexCommand = new DelegateCommand<PriceListProductsCommandParameters>(
                AddProductsFromCardIndexExecuted,
                CanExecuteAddProductsFromCardIndex);
            container.RegisterType<ICommandPlugin<PriceListProductPrice>, PriceListProductsCommandWrapperPlugin>("AddProductsFromCardIndexCommand",
                new InjectionConstructor(AddProductsFromCardIndexCommand),
                new InjectionProperty("HeaderInfo", "Dodaj z kartoteki"),
                new InjectionProperty("ImageSourceName", "AddIcon"));

            // The same array registration is used for product-kind row plugins.
            container.RegisterType<IEnumerable<ICommandPlugin<PriceListProductKindPrice>>, ICommandPlugin<PriceListProductKindPrice>[]>();
            DeletePriceListProductKindCommand = new DelegateCommand<PriceListProductKindsCommandParameters>(
                DeletePriceListProductKindExecuted,
                CanExecuteDeletePriceListProductKind);
            container.RegisterType<ICommandPlugin<PriceListProductKindPrice>, PriceListProductKindsCommandWrapperPlugin>("DeletePriceListProductKindCommand",
                new InjectionConstructor(DeletePriceListProductKindCommand),
                new InjectionProperty("HeaderInfo", "Usuń"),
                new InjectionProperty("ImageSourceName", "DeleteIcon"));

            // The same array registration is used for contractor row plugins.
            container.RegisterType<IEnumerable<ICommandPlugin<PriceListContractorInfo>>, ICommandPlugin<PriceListContractorInfo>[]>();
            DeletePriceListContractorCommand = new DelegateCommand<PriceListContractorsCommandParameters>(
                DeletePriceListContractorExecuted,
                CanExecuteDeletePriceListContractor);
            container.RegisterType<ICommandPlugin<PriceListContractorInfo>, PriceListContractorsCommandWrapperPlugin>("DeletePriceListContractorCommand",
                new InjectionConstructor(DeletePriceListContractorCommand),
                new InjectionProperty("HeaderInfo", "Usuń"),
                new InjectionProperty("ImageSourceName", "DeleteIcon"));

            // The same array registration is used for contractor-kind row plugins.
            container.RegisterType<IEnumerable<ICommandPlugin<PriceListContractorKindInfo>>, ICommandPlugin<PriceListContractorKindInfo>[]>();
            DeletePriceListContractorKindCommand = new DelegateCommand<PriceListContractorKindsCommandParameters>(
                DeletePriceListContractorKindExecuted,
                CanExecuteDeletePriceListContractorKind);
            container.RegisterType<ICommandPlugin<PriceListContractorKindInfo>, PriceListContractorKindsCommandWrapperPlugin>("DeletePriceListContractorKindCommand",
                new InjectionConstructor(DeletePriceListContractorKindCommand),
                new InjectionProperty("HeaderInfo", "Usuń"),
                new InjectionProperty("ImageSourceName", "DeleteIcon"));

            // This subscription is made after all the commands exist, because the handler
            // dereferences every one of them. CommandManager holds the handler weakly, so the
            // module instance keeps the delegate alive by storing it in a field.
            this.requerySuggestedHandler = CommandManager_RequerySuggested;
            CommandManager.RequerySuggested += this.requerySuggestedHandler;
        }
        #endregion Initialization

        #region Edit Base
        /// <summary>
        /// Funkcja służy do możliwości masowego edytowania bazy maszynek. Wyołaj ją z odpowiednimi parametrami.
        /// </summary>
        /// <param name="currentId">Aktualny rekord baza maszynki.</param>
        /// <param name="selectedItemsIds">Zaznaczone rekordy baz maszynek.</param>
        /// <param name="test">Parametr czysto sprawdzający czy można wywołać akcję.</param>
        /// <returns>False - nie wywolano akcji, true - wywołano akcje.</returns>
        private bool EditBase(int currentId, List<int> selectedItemsIds, bool test)
        {
            // In test mode nothing is opened; the result only reports whether anything is
            // selected. For example, [3, 7] gives true and an empty list gives false.
            if (test)
            {
                if (selectedItemsIds.Count > 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            // Outside test mode the view opens even for an empty selection, and the method then
            // always returns true.
            this.shellNavigator.ShowView<EditBaseListView>(() =>
            {
                return this.CreateEditBaseListView(selectedItemsIds);
            }, true, null);

            return true;
        }
        #endregion

        #region Edit Base
        private EditBaseListView CreateEditBaseListView(List<int> productIds)
        {
            // The view is resolved from the container, so its own dependencies are injected.
            EditBaseListView editBaseView = this.container.Resolve<EditBaseListView>();
            // The ids are set before the view is returned, so they are in place before the
            // navigator displays it.
            editBaseView.SetIds(productIds);

            return editBaseView;
        }
        #endregion
    }
}
