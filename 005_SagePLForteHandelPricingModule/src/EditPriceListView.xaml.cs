/*
 * Builds and runs a WPF price-list editing view around a DevExpress grid, with one band of columns
 * for each selling price type the view model supplies. The constructor creates those bands, then
 * restores a saved grid layout, subscribes to a save-layout event and hands the view model a
 * callback for reloading named layouts. Each column's visibility and position are two-way bound to
 * a per-type option object held in ViewOptions. Cell edits lock the product before the row is
 * marked dirty. On close the user is asked whether to keep unsaved prices, and in every closing
 * path the current grid layout is written back to settings.
 */
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Interfaces.Enums;
using Sage.PL.Common.Controls;
using DevExpress.Xpf.Core.Serialization;
using Unity;
using Sage.PL.App.Interfaces;
using Sage.PL.App.Interfaces.Enums;
using Microsoft.Practices.Prism.Events;
using Sage.PL.Forte.Handel.Pricing.Module.Events;
using Sage.PL.Forte.Handel.Pricing.Module.ViewModels;
using Sage.PL.Forte.Handel.Pricing.Module.Views;

namespace Sage.PL.Forte.Handel.Pricing.Module
{
    /// <summary>
    /// Interaction logic for EditPriceListView.xaml
    /// </summary>
    public partial class EditPriceListView : UserControl, ICustomZoomAreas, IAskBeforeClose, IDisposable
    {
        /// <summary>
        /// Injected services are kept for the view's lifetime; the event aggregator is reused in
        /// Dispose to unsubscribe from the layout event.
        /// </summary>
        private readonly EditPriceListViewModel viewModel;
        private readonly IShowMessage showMessageService;
        private readonly ISettingsService settingsService;
        private readonly IUnityContainer unityContainer;
        private readonly IShellNavigator shellNavigator;
        private readonly IEventAggregator eventAggregator;
        private readonly ILayoutSettingsService layoutSettingsService;

        /// <summary>
        /// Guards RestoreGridLayout so the user-level layout is applied at most once per view
        /// instance.
        /// </summary>
        private bool layoutRestored;
        private bool disposedValue;

        public EditPriceListView(EditPriceListViewModel viewModel,
                                 IShowMessage showMessageService,
                                 ISettingsService settingsService,
                                 IUnityContainer unityContainer,
                                 IShellNavigator shellNavigator,
                                 IEventAggregator eventAggregator,
                                 ILayoutSettingsService layoutSettingsService)
        {
            // InitializeComponent must run first because the following steps use PricesGrid and
            // its XAML resources.
            InitializeComponent();
            this.viewModel = viewModel;
            this.settingsService = settingsService;
            this.showMessageService = showMessageService;
            this.unityContainer = unityContainer;
            this.shellNavigator = shellNavigator;
            this.eventAggregator = eventAggregator;
            this.layoutSettingsService = layoutSettingsService;

            // The grid and every band added later use AllowSavePropertyInLayout, so filter and
            // header values are left out of saved layouts.
            this.DataContext = viewModel;
            this.PricesGrid.AddHandler(DXSerializer.AllowPropertyEvent, new AllowPropertyEventHandler(AllowSavePropertyInLayout));
            // Columns are created before the layout is restored so the saved layout can find them
            // by their Name, which embeds the price type Id.
            AddSellingPricesColumns();
            this.PricesGrid.Loaded += PricesGrid_Loaded;
            RestoreGridLayout();

            // UIThread delivery is needed because the handler serializes the grid; the false flag
            // makes Prism hold the subscriber weakly.
            eventAggregator.GetEvent<CompositePresentationEvent<SavePricesGridLayoutEvent>>().Subscribe(obj => SavePriceListGridLayout(obj), ThreadOption.UIThread, false);

            PrepareViewModel();
        }

        private void PrepareViewModel()
        {
            // The view's type name is the settings key used for all of its layouts.
            viewModel.InitializePriceGridLayouts(GetType().Name);
            // Lets the view model restore a named layout without a reference to the grid.
            viewModel.ReloadGridLayout = RestoreGridLayoutBySettingName;
        }

        private void PricesGrid_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// For each selling price type at index i, builds a band with five columns: base-price
        /// link, price, currency, margin and markup. Every binding path indexes
        /// RowData.Row.SellingPrices[i], so each row's SellingPrices list must follow the same
        /// order as viewModel.SellingPriceTypes. For example, the type at index 2 is bound to
        /// SellingPrices[2].Value. A row with fewer entries yields failed bindings for those
        /// columns.
        /// </summary>
        private void AddSellingPricesColumns()
        {
            var sellingPriceTypes = viewModel.SellingPriceTypes;
            for (int i = 0; i < sellingPriceTypes.Count; i++)
            {
                // One option object per price type acts as the binding source for the visibility
                // and order of the band and its columns.
                SellingPriceColumnViewOption sellingPriceColumnViewOption = new SellingPriceColumnViewOption();
                sellingPriceColumnViewOption.SellingPriceTypeName = sellingPriceTypes[i].Name;
                
                // viewOptions is set by its field initializer, which runs before the constructor
                // body, so it already exists here.
                viewOptions.AddSellingPriceTypeColumnViewOption(sellingPriceColumnViewOption);

                GridControlBand band = new GridControlBand()
                {
                    Header = CreatePriceHeader(sellingPriceTypes[i]),
                    HorizontalHeaderContentAlignment = System.Windows.HorizontalAlignment.Center,
                    HeaderTemplate = PricesGrid.FindResource("PriceGridHeader") as DataTemplate,
                    Name = "PriceBand"+ sellingPriceTypes[i].Id.ToString(),

                };
                band.AddHandler(DXSerializer.AllowPropertyEvent, new AllowPropertyEventHandler(AllowSavePropertyInLayout));

                // TwoWay means changing IsVisible in the options hides the band, and hiding the
                // band in the grid updates the option.
                band.SetBinding(BaseColumn.VisibleProperty, new Binding() { Source = sellingPriceColumnViewOption, Path = new PropertyPath("IsVisible"), Mode = BindingMode.TwoWay });

                CheckEditSettings checkEditSettings = new CheckEditSettings();
                // Check-box column tied to IsConnectedWithBasePrice; PropertyChanged pushes each
                // click to the row at once instead of waiting for the cell editor to close.
                GridColumn columnConnect = new GridColumn()
                {
                    Binding = new Binding() { Path = new PropertyPath(string.Format("RowData.Row.SellingPrices[{0}].IsConnectedWithBasePrice", i)), Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged },
                    Header = " ",
                    Width = 30,
                    EditSettings = checkEditSettings,
                    Name = "ConnectionColumn"+ sellingPriceTypes[i].Id.ToString(),
                    Fixed = FixedStyle.Left,
                    HeaderToolTip = "Powiązanie z ceną bazową",
                    AllowPrinting = false
                };

                columnConnect.CellTemplate = PricesGrid.FindResource("IsConnectedWithBasePriceCellTemplateWithToolTip") as DataTemplate;

                columnConnect.SetBinding(BaseColumn.VisibleProperty, new Binding() { Source = sellingPriceColumnViewOption, Path = new PropertyPath("IsConnectionVisible"), Mode = BindingMode.TwoWay });
                // VisibleIndex is also two-way bound, so reordering columns in the grid and in the
                // options stay in step.
                columnConnect.SetBinding(BaseColumn.VisibleIndexProperty, new Binding() { Source = sellingPriceColumnViewOption, Path = new PropertyPath("ConnectionVisibleIndex"), Mode = BindingMode.TwoWay });

                band.Columns.Add(columnConnect);

                // MaskUseAsDisplayFormat applies the same numeric mask to display as well as
                // editing.
                TextEditSettings textEditSettingsPrice = new TextEditSettings()
                {
                    Mask = "### ### ### ##0.00##;",
                    MaskType = MaskType.Numeric,
                    MaskUseAsDisplayFormat = true,
                };

                GridColumn columnPrice = new GridColumn()
                {
                    Binding = new Binding() { Path = new PropertyPath(string.Format("RowData.Row.SellingPrices[{0}].Value", i)), Mode = BindingMode.TwoWay },
                    Header = "Cena",
                    HorizontalHeaderContentAlignment = System.Windows.HorizontalAlignment.Center,
                    Width = 100,
                    EditSettings = textEditSettingsPrice,
                    Name = "PriceColumn" + sellingPriceTypes[i].Id.ToString(),
                };

                columnPrice.SetBinding(BaseColumn.VisibleProperty, new Binding() { Source = sellingPriceColumnViewOption, Path = new PropertyPath("IsPriceVisible"), Mode = BindingMode.TwoWay });
                columnPrice.SetBinding(BaseColumn.VisibleIndexProperty, new Binding() { Source = sellingPriceColumnViewOption, Path = new PropertyPath("PriceVisibleIndex"), Mode = BindingMode.TwoWay });


                band.Columns.Add(columnPrice);


                GridColumn columnCurrency = new GridColumn()
                {
                    Binding = new Binding() { Path = new PropertyPath(string.Format("RowData.Row.SellingPrices[{0}].Currency", i)), Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged },
                    Header = "Waluta",
                    HorizontalHeaderContentAlignment = System.Windows.HorizontalAlignment.Center,
                    Width = 50,
                    Name = "CurrencyColumn" + sellingPriceTypes[i].Id.ToString(),
                };

                columnCurrency.CellTemplate = PricesGrid.FindResource("CurrencyCellTemplate") as DataTemplate;

                columnCurrency.SetBinding(BaseColumn.VisibleProperty, new Binding() { Source = sellingPriceColumnViewOption, Path = new PropertyPath("IsCurrencyVisible"), Mode = BindingMode.TwoWay });
                columnCurrency.SetBinding(BaseColumn.VisibleIndexProperty, new Binding() { Source = sellingPriceColumnViewOption, Path = new PropertyPath("CurrencyVisibleIndex"), Mode = BindingMode.TwoWay });

                band.Columns.Add(columnCurrency);

                // Margin and markup columns get their own numeric masks but otherwise follow the
                // price column's pattern.
                TextEditSettings textEditSettingsMargin = new TextEditSettings()
                {
                    Mask = "#0.00",
                    MaskType = MaskType.Numeric,
                    MaskUseAsDisplayFormat = true,
                };

                GridColumn columnMargin = new GridColumn()
                {
                    Binding = new Binding() { Path = new PropertyPath(string.Format("RowData.Row.SellingPrices[{0}].Margin", i)), Mode = BindingMode.TwoWay },
                    Header = "Marża",
                    HorizontalHeaderContentAlignment = System.Windows.HorizontalAlignment.Center,
                    Width = 100,
                    EditSettings = textEditSettingsMargin,
                    Name = "MarginColumn" + sellingPriceTypes[i].Id.ToString(),
                };

                columnMargin.SetBinding(BaseColumn.VisibleProperty, new Binding() { Source = sellingPriceColumnViewOption, Path = new PropertyPath("IsMarginVisible"), Mode = BindingMode.TwoWay });
                columnMargin.SetBinding(BaseColumn.VisibleIndexProperty, new Binding() { Source = sellingPriceColumnViewOption, Path = new PropertyPath("MarginVisibleIndex"), Mode = BindingMode.TwoWay });

                band.Columns.Add(columnMargin);

                TextEditSettings textEditSettingsMarkup = new TextEditSettings()
                {
                    Mask = "# ##0.00",
                    MaskType = MaskType.Numeric,
                    MaskUseAsDisplayFormat = true,
                };

                GridColumn columnMarkup = new GridColumn()
                {
                    Binding = new Binding() { Path = new PropertyPath(string.Format("RowData.Row.SellingPrices[{0}].MarkUp", i)), Mode = BindingMode.TwoWay },
                    Header = "Narzut",
                    HorizontalHeaderContentAlignment = System.Windows.HorizontalAlignment.Center,
                    Width = 100,
                    EditSettings = textEditSettingsMarkup,
                    Name = "MarkupColumn" + sellingPriceTypes[i].Id.ToString(),
                };

                columnMarkup.SetBinding(BaseColumn.VisibleProperty, new Binding() { Source = sellingPriceColumnViewOption, Path = new PropertyPath("IsMarkupVisible"), Mode = BindingMode.TwoWay });
                columnMarkup.SetBinding(BaseColumn.VisibleIndexProperty, new Binding() { Source = sellingPriceColumnViewOption, Path = new PropertyPath("MarkupVisibleIndex"), Mode = BindingMode.TwoWay });

                band.Columns.Add(columnMarkup);

                // The band is added to the grid only after all five columns are in it.
                this.PricesGrid.Bands.Add(band);
            }
        }

        /// <summary>
        /// Returns the band header: the type name followed by brutto when IsGross is true and netto
        /// otherwise, so a type named A with IsGross true gives "A brutto". The icon is looked up
        /// in application resources by price type Id. An Id with no case leaves Icon null, and a
        /// missing resource also gives null through the as cast.
        /// </summary>
        private PriceGridHeader CreatePriceHeader(Sage.PL.Handel.BusinessLayer.Entities.Pricing.SellingPriceType sellingPriceType)
        {
            DrawingImage drawingIcon = null;

            switch (sellingPriceType.Id)
            {
                case 1:
                    drawingIcon = Application.Current.FindResource("PriceGroupAIcon") as DrawingImage;
                    break;
                case 2:
                    drawingIcon = Application.Current.FindResource("PriceGroupBIcon") as DrawingImage;
                    break;
                case 3:
                    drawingIcon = Application.Current.FindResource("PriceGroupCIcon") as DrawingImage;
                    break;
                case 4:
                    drawingIcon = Application.Current.FindResource("PriceGroupDIcon") as DrawingImage;
                    break;
                case 5:
                    drawingIcon = Application.Current.FindResource("PriceGroupIndividualIcon") as DrawingImage;
                    break;
                case 16:
                    drawingIcon = Application.Current.FindResource("PriceGroupEIcon") as DrawingImage;
                    break;
                case 17:
                    drawingIcon = Application.Current.FindResource("PriceGroupFIcon") as DrawingImage;
                    break;
                case 18:
                    drawingIcon = Application.Current.FindResource("PriceGroupGIcon") as DrawingImage;
                    break;
                case 19:
                    drawingIcon = Application.Current.FindResource("PriceGroupHIcon") as DrawingImage;
                    break;
                case 20:
                    drawingIcon = Application.Current.FindResource("PriceGroupIIcon") as DrawingImage;
                    break;
                case 21:
                    drawingIcon = Application.Current.FindResource("PriceGroupJIcon") as DrawingImage;
                    break;
                case 22:
                    drawingIcon = Application.Current.FindResource("PriceGroupKIcon") as DrawingImage;
                    break;
                case 23:
                    drawingIcon = Application.Current.FindResource("PriceGroupLIcon") as DrawingImage;
                    break;
                case 24:
                    drawingIcon = Application.Current.FindResource("PriceGroupMIcon") as DrawingImage;
                    break;
                case 25:
                    drawingIcon = Application.Current.FindResource("PriceGroupNIcon") as DrawingImage;
                    break;
                case 26:
                    drawingIcon = Application.Current.FindResource("PriceGroupOIcon") as DrawingImage;
                    break;
                case 27:
                    drawingIcon = Application.Current.FindResource("PriceGroupPIcon") as DrawingImage;
                    break;
                case 28:
                    drawingIcon = Application.Current.FindResource("PriceGroupQIcon") as DrawingImage;
                    break;
                case 29:
                    drawingIcon = Application.Current.FindResource("PriceGroupRIcon") as DrawingImage;
                    break;
                case 30:
                    drawingIcon = Application.Current.FindResource("PriceGroupSIcon") as DrawingImage;
                    break;
                case 31:
                    drawingIcon = Application.Current.FindResource("PriceGroupTIcon") as DrawingImage;
                    break;
                default: break;
            }

            // Text and Icon are presumably shown by the PriceGridHeader data template set on each
            // band.
            return new PriceGridHeader() { Text = string.Format("{0} {1}", sellingPriceType.Name, sellingPriceType.IsGross ? "brutto" : "netto"), Icon = drawingIcon };
        }

        /// <summary>
        /// Passes the product ids straight to the view model, which decides which products the grid
        /// shows.
        /// </summary>
        public void SetIds(List<int> productIds)
        {
            viewModel.SetIds(productIds);
        }

        /// <summary>
        /// Runs while a cell value is changing. The edited row's product has to be locked through
        /// the view model before the edit counts.
        /// </summary>
        private void PricesGridTableView_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            Sage.PL.Handel.BusinessLayer.Entities.Pricing.ProductPricingInfo row = e.Row as Sage.PL.Handel.BusinessLayer.Entities.Pricing.ProductPricingInfo;

            // The lock is keyed by ProductId and is tried on every change, not only on the first
            // edit of a row.
            var lockedSuccessfully = viewModel.TryLockProduct(row.ProductId);

            if (!lockedSuccessfully)
            {
                // When locking fails, the row edit is cancelled and the event is marked handled,
                // so the new value is discarded and IsDirty stays unchanged.
                PricesGridTableView.CancelRowEdit();
                e.Handled = true;
                return;
            }

            // Reached only after a successful lock; CanClose uses this flag to decide whether to
            // ask about unsaved prices.
            viewModel.IsDirty = true;
        }

        /// <summary>
        /// Returns whether the view may close. With unsaved changes, Yes saves the prices and
        /// closes, No discards them and closes, and Cancel, the default answer, keeps the view
        /// open. The layout is saved under an empty name on every path that returns true.
        /// </summary>
        public bool CanClose()
        {
            if(viewModel.IsDirty)
            {
                MessageResult messageResult = showMessageService.ShowMessage("Ceny towarów zostały zmienione. Czy zachować zmiany?", "Sage Lorvomex Handel", PossibleResults.YesNoCancel, MessageType.Question, MessageResult.Cancel);
                if(messageResult == MessageResult.Yes)
                {
                    viewModel.Save();
                    // The empty name writes the default layout and does not add an entry to the
                    // view model's list of named layouts.
                    SaveGridLayout(string.Empty);
                    return true;
                }
                else if (messageResult == MessageResult.No)
                {
                    SaveGridLayout(string.Empty);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else 
            {
                SaveGridLayout(string.Empty);
                return true;
            }
        }

        /// <summary>
        /// Serializes the grid layout into a memory stream and passes it to the layout settings
        /// service under the view type name and the given layout name. The stream is disposed when
        /// the using block ends, so the service must finish reading it during the call.
        /// </summary>
        private void SaveGridLayout(string layoutName)
        {
            using (var stream = new System.IO.MemoryStream())
            {
                PricesGrid.SaveLayoutToStream(stream);

                layoutSettingsService.SaveLayoutSettings(this.GetType().Name, layoutName, stream);
            }

            // Only non-empty names are registered with the view model as selectable layouts.
            if (!string.IsNullOrEmpty(layoutName))
            {
                viewModel.AddProceGridLayout(layoutName);
            }
        }

        /// <summary>
        /// Event handler that saves the layout under the name carried by the event, which also
        /// registers it as a named layout.
        /// </summary>
        private void SavePriceListGridLayout(SavePricesGridLayoutEvent obj)
        {
            string priceListViewOptionsName = obj.PriceListViewOptionsName;
            SaveGridLayout(priceListViewOptionsName);
        }

        /// <summary>
        /// Loads the user-level setting stored under the view type name, if one exists, and applies
        /// it to the grid. The flag is set even when nothing was found, so no later call tries
        /// again.
        /// </summary>
        private void RestoreGridLayout()
        {
            if (layoutRestored) { return; }

            if (settingsService.IsExist(SettingsLevel.User, this.GetType().Name))
            {
                System.IO.MemoryStream stream = null;
                settingsService.ReadSettings(SettingsLevel.User, this.GetType().Name, out stream);

                if (stream != null)
                {
                    // Restoring needs the bands created by AddSellingPricesColumns, which the
                    // constructor runs first.
                    this.PricesGrid.RestoreLayoutFromStream(stream);
                    stream.Close();
                }
            }

            layoutRestored = true;
        }

        /// <summary>
        /// Installed as viewModel.ReloadGridLayout. It reads the named layout through the layout
        /// settings service and, if a stream comes back, applies it. A null stream leaves the
        /// current layout unchanged.
        /// </summary>
        private void RestoreGridLayoutBySettingName(string layoutName)
        {
            System.IO.MemoryStream stream = null;
            layoutSettingsService.ReadLayoutSettings(this.GetType().Name, layoutName, out stream);

            if (stream != null)
            {
                this.PricesGrid.RestoreLayoutFromStream(stream);
                stream.Close();
            }
        }

        /// <summary>
        /// Serializer callback for the grid and each band. It blocks only properties whose names
        /// are in exludedFromSaveProperties; all other properties, and calls without a dependency
        /// property, keep their default Allow value.
        /// </summary>
        private void AllowSavePropertyInLayout(object sender, AllowPropertyEventArgs e)
        {
            if(e.DependencyProperty != null)
            {
                // nie zapisuj do layoutu filtra i Header, poniewaz po przywróceniu layatu grid filtruje i sortuje na innym zestawie wierszy
                if (exludedFromSaveProperties.Contains(e.DependencyProperty.Name))
                {
                    e.Allow = false;
                }
            }
        }

        /// <summary>
        /// Static and shared by all instances; the names are matched exactly against
        /// DependencyProperty.Name.
        /// </summary>
        private static List<string> exludedFromSaveProperties = new List<string>() { "FilterString", "Header" };

        /// <summary>
        /// Resolves a new name-entry dialog from the container and shows it modally. The options
        /// view passed in is closed only when the dialog returns true; false or null leaves it
        /// open. This method does not write the layout itself.
        /// </summary>
        public void SavePriceGridLayout(EditPriceListViewOptionsView view)
        {
            var savePriceGridLayoutByNameView = unityContainer.Resolve<SavePriceGridLayoutByNameView>();
            bool? dialogResult = shellNavigator.ShowDialog(savePriceGridLayoutByNameView, string.Format("Nazwa widoku"), WindowLayoutType.Message);

            if (dialogResult != null && dialogResult.Value == true)
            {
                view.CloseDialog();
            }
        }

        /// <summary>
        /// Holds one SellingPriceColumnViewOption per price type, filled by AddSellingPricesColumns
        /// and exposed read-only for the options UI.
        /// </summary>
        private EditPriceListViewOptions viewOptions = new EditPriceListViewOptions();
        public EditPriceListViewOptions ViewOptions { get => viewOptions; }

        /// <summary>
        /// disposedValue makes repeated calls do nothing. Disposing the view model and
        /// unsubscribing happen only when disposing is true; otherwise only the flag is set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    viewModel.Dispose();

                    // Unsubscribe is given a new lambda instance, not the delegate passed to
                    // Subscribe.
                    eventAggregator.GetEvent<CompositePresentationEvent<SavePricesGridLayoutEvent>>().Unsubscribe(obj => SavePriceListGridLayout(obj));
                }
                disposedValue = true;
            }
        }

        /// <summary>
        /// Public entry point; it always takes the disposing path.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
        }
    }
}
