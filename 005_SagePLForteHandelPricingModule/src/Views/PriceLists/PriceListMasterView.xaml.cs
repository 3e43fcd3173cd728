/*
 * Drives a WPF price-list editor built on DevExpress grids, with a PriceListMasterViewModel as its
 * DataContext. Each time the view model's selling price types or list type change, it rebuilds one
 * band per price type in the two price grids. New-row, cell-edit and selection events from the
 * four grids go to the view model, and a validation policy registered with the view model adds
 * grid-level errors to whole-object validation. The rest serves the hosting frame: activate,
 * minimize and close calls guarded by one closing flag, an unsaved-changes prompt in CanClose, and
 * link-client callbacks that a counter blocks while a link action runs or the frame is closing.
 */
using DevExpress.Xpf.Core.Serialization;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using Sage.PL.Common.Controls;
using Sage.PL.Common.Interfaces;
using Sage.PL.Common.Styles.Generic.Behaviors;
using Sage.PL.Common.Wpf.Validation.ErrorInformation;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.App.Interfaces;
using Sage.PL.App.Interfaces.DTO;
using Sage.PL.App.Interfaces.Links;
using Sage.PL.Forte.Handel.Pricing.Module.ViewModels.PriceLists;
using Sage.PL.Handel.BusinessLayer.Entities.Pricing;
using Sage.PL.Handel.BusinessLayer.Entities.Pricing.PriceLists;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Sage.PL.Forte.Handel.Pricing.Module.Views.PriceLists
{
    public partial class PriceListMasterView : UserControl, IFrameManager, ICustomZoomAreas, IDisposable, IClosingAware, IAskBeforeClose, IClosingFrame, ILinkClient
    {
        /// <summary>
        /// Also the DataContext; the view reads SellingPriceTypes and Type from it to build columns
        /// and pushes grid selections and new rows into it.
        /// </summary>
        private PriceListMasterViewModel viewModel;
        private IShowMessage showMessageService;
        private bool disposedValue;
        /// <summary>
        /// Static and shared by every instance; names of dependency properties that
        /// AllowSavePropertyInLayout keeps out of a saved grid layout.
        /// </summary>
        private static List<string> exludedFromSaveProperties = new List<string> { "FilterString", "Header" };
        /// <summary>
        /// Holds one PriceColumnViewOption per price type for each price grid; band and column
        /// visibility are bound to these objects, so they must live as long as the bands do.
        /// </summary>
        private PriceListMasterViewOptions viewOptions = new PriceListMasterViewOptions();
        /// <summary>
        /// The order matters: the named grids exist only after InitializeComponent, and the columns
        /// are built from the view model's current price types before PropertyChanged is
        /// subscribed, so later changes rebuild them.
        /// </summary>
        public PriceListMasterView(PriceListMasterViewModel viewModel, IShowMessage showMessageService)
        {
            InitializeComponent();
            this.viewModel = viewModel;
            this.showMessageService = showMessageService;
            DataContext = viewModel;

            // Builds the price bands for the price types and list type the view model holds at
            // construction time.
            SetSellingPricesColumns();
            FillPriceListsConnectionTypeListBoxEdit();
            FillPriceListTypeComboBoxEdit();
            // Rebuilds the price bands when the data they depend on changes.
            viewModel.PropertyChanged += ViewModel_PropertyChanged;
            // Lets the view model's validation also report errors that exist only in the grids'
            // editors (see HasViewErrorsPolicy).
            viewModel.RegisterValidationPolicy(HasViewErrorsPolicy);
            viewModel.BackgroundExceptionOccured += ViewModel_BackgroundExceptionOccured;
            // Deferred, because focus cannot be set reliably while the control is still being
            // constructed.
            SetFocusOnNameTextEdit();
        }

        /// <summary>
        /// Dispatcher.Invoke runs the message on the UI thread synchronously, so the thread that
        /// raised the event waits until ShowError returns.
        /// </summary>
        private void ViewModel_BackgroundExceptionOccured(Exception exception)
        {
            Dispatcher.Invoke(() => showMessageService.ShowError(exception.Message));
        }

        /// <summary>
        /// Both the number of bands (SellingPriceTypes) and the column kinds (Type: discount or
        /// price) depend on these two properties; other property changes leave the grids alone.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(PriceListMasterViewModel.SellingPriceTypes) || e.PropertyName == nameof(PriceListMasterViewModel.Type))
            {
                SetSellingPricesColumns();
            }
        }
        /// <summary>
        /// Queued at Input priority, so it runs after the pending layout and loading work, when
        /// NameTextEdit can take focus; it sets NameTextEdit as the focused element of its own
        /// focus scope.
        /// </summary>
        void SetFocusOnNameTextEdit()
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Input,
                        new System.Action(() =>
                        {
                            System.Windows.Input.FocusManager.SetFocusedElement(NameTextEdit, NameTextEdit);
                        }));
        }
        /// <summary>
        /// Rebuilds the per-price-type bands in both ProductPricesGrid and ProductKindsPricesGrid.
        /// Example: price types with Id 1 and Id 3 give bands ProductPriceBand1 and
        /// ProductPriceBand3 in each grid, and the columns in the second band bind to Prices[1],
        /// because binding uses the list position i, not the Id. Each row's Prices list must
        /// therefore be in the same order as SellingPriceTypes. For a Discount list each band has
        /// one percentage column; otherwise it has a price column and a currency column.
        /// </summary>
        private void SetSellingPricesColumns()
        {
            List<SellingPriceType> priceTypes = viewModel.SellingPriceTypes;
            // Only bands whose name starts with ProductPriceBand are removed, so bands declared in
            // XAML stay; ToList takes a copy first because Bands is modified inside the loop.
            ProductPricesGrid.Bands.Where(b => b.Name.StartsWith("ProductPriceBand")).ToList().ForEach(band =>
            {
                ProductPricesGrid.Bands.Remove(band);
            });
            // The old option objects are replaced by new ones in the loop below, so visibility
            // chosen before a rebuild is not carried over.
            viewOptions.ProductPriceColumnsViewOptions.PriceColumnViewOptions.Clear();

            ProductKindsPricesGrid.Bands.Where(b => b.Name.StartsWith("ProductPriceBand")).ToList().ForEach(band =>
            {
                ProductKindsPricesGrid.Bands.Remove(band);
            });
            viewOptions.ProductKindPriceColumnsViewOptions.PriceColumnViewOptions.Clear();

            // With no price types the grids end up with no price bands at all.
            for (int i = 0; i < priceTypes.Count; i++)
            {
                // One option object per band; the band's and its columns' Visible properties are
                // bound to it.
                var priceColumnViewOption = new PriceColumnViewOption
                {
                    SellingPriceTypeName = priceTypes[i].Name
                };
                viewOptions.ProductPriceColumnsViewOptions.PriceColumnViewOptions.Add(priceColumnViewOption);
                // The band name carries the price type Id so that the next rebuild can find it by
                // prefix; the header object is shown through the PriceGridHeader template.
                var productPriceBand = new GridControlBand()
                {
                    Header = CreatePriceHeader(priceTypes[i]),
                    HorizontalHeaderContentAlignment = HorizontalAlignment.Center,
                    HeaderTemplate = ProductPricesGrid.FindResource("PriceGridHeader") as DataTemplate,
                    Name = "ProductPriceBand" + priceTypes[i].Id.ToString()
                };

                // Hooks the DevExpress layout serializer so that FilterString and Header of this
                // generated band are not written to a saved layout.
                productPriceBand.AddHandler(DXSerializer.AllowPropertyEvent, new AllowPropertyEventHandler(AllowSavePropertyInLayout));
                // TwoWay, so hiding or showing the band in the grid UI writes back into IsVisible
                // on the option object.
                productPriceBand.SetBinding(BaseColumn.VisibleProperty, new System.Windows.Data.Binding
                {
                    Source = priceColumnViewOption,
                    Path = new PropertyPath(nameof(PriceColumnViewOption.IsVisible)),
                    Mode = System.Windows.Data.BindingMode.TwoWay

                });
                productPriceBand.PrintBandHeaderStyle = ProductPricesGrid.FindResource("DefaultPriceColumnHeaderPrintingStyle") as Style;
                // Discount lists get a single percentage column per price type; other types get a
                // price column plus a currency column.
                if (viewModel.Type == PriceListType.Discount)
                {
                    // Percent mask with two decimals, capped at 99.99, shown with the same mask
                    // when not editing.
                    var spinSettings = new SpinEditSettings
                    {
                        Mask = "P2",
                        MaskType = MaskType.Numeric,
                        MaskUseAsDisplayFormat = true,
                        MaxValue = 99.99m
                    };
                    // The path indexes Prices with the loop position i, tying this column to the
                    // i-th price of each row.
                    var discountColumn = new GridColumn()
                    {
                        Binding = new System.Windows.Data.Binding
                        {
                            Path = new PropertyPath($"RowData.Row.Prices[{i}].Value"),
                            Mode = System.Windows.Data.BindingMode.TwoWay
                        },
                        Header = "Rabat",
                        HorizontalHeaderContentAlignment = HorizontalAlignment.Center,
                        Width = 100,
                        EditSettings = spinSettings,
                        Name = "DiscountColumn" + priceTypes[i].Id.ToString()
                    };
                    // OneWay by default, so the column follows IsPriceVisible but does not write
                    // back to it.
                    discountColumn.SetBinding(BaseColumn.VisibleProperty, new System.Windows.Data.Binding
                    {
                        Source = priceColumnViewOption,
                        Path = new PropertyPath(nameof(PriceColumnViewOption.IsPriceVisible))
                    });
                    productPriceBand.Columns.Add(discountColumn);
                }
                else
                {
                    // Numeric mask with grouped thousands, at least two and up to four decimals,
                    // also used as the display format.
                    var textSettings = new TextEditSettings
                    {
                        Mask = "### ### ### ##0.00##;",
                        MaskType = MaskType.Numeric,
                        MaskUseAsDisplayFormat = true
                    };
                    var priceColumn = new GridColumn()
                    {
                        Binding = new System.Windows.Data.Binding
                        {
                            Path = new PropertyPath($"RowData.Row.Prices[{i}].Value"),
                            Mode = System.Windows.Data.BindingMode.TwoWay
                        },
                        Header = "Cena",
                        HorizontalHeaderContentAlignment = HorizontalAlignment.Center,
                        Width = 100,
                        EditSettings = textSettings,
                        Name = "PriceColumn" + priceTypes[i].Id.ToString()
                    };
                    priceColumn.SetBinding(BaseColumn.VisibleProperty, new System.Windows.Data.Binding
                    {
                        Source = priceColumnViewOption,
                        Path = new PropertyPath(nameof(PriceColumnViewOption.IsPriceVisible))
                    });
                    productPriceBand.Columns.Add(priceColumn);
                    // UpdateSourceTrigger PropertyChanged pushes the chosen currency to the row on
                    // every change instead of waiting for the editor to lose focus.
                    var currencyColumn = new GridColumn()
                    {
                        Binding = new System.Windows.Data.Binding
                        {
                            Path = new PropertyPath($"RowData.Row.Prices[{i}].Currency"),
                            Mode = System.Windows.Data.BindingMode.TwoWay,
                            UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                        },
                        Header = "Waluta",
                        HorizontalHeaderContentAlignment = HorizontalAlignment.Center,
                        Width = 50,
                        CellTemplate = ProductPricesGrid.FindResource("CurrencyCellTemplate") as DataTemplate,
                        Name = "CurrencyColumn" + priceTypes[i].Id.ToString()
                    };
                    // The currency column has its own visibility flag, so the price can stay
                    // visible while the currency is hidden.
                    currencyColumn.SetBinding(BaseColumn.VisibleProperty, new System.Windows.Data.Binding
                    {
                        Source = priceColumnViewOption,
                        Path = new PropertyPath(nameof(PriceColumnViewOption.IsCurrencyVisible))
                    });
                    productPriceBand.Columns.Add(currencyColumn);
                }
                // The product band is complete; the same steps follow for the product-kind grid,
                // with an option object of its own so that the two grids hide columns
                // independently.
                ProductPricesGrid.Bands.Add(productPriceBand);
                var productKindPriceColumnViewOption = new PriceColumnViewOption
                {
                    SellingPriceTypeName = priceTypes[i].Name
                };
                viewOptions.ProductKindPriceColumnsViewOptions.PriceColumnViewOptions.Add(productKindPriceColumnViewOption);
                // Uses the same band name prefix as the product grid, so the removal at the start
                // of a rebuild also finds these bands in ProductKindsPricesGrid.
                var productKindPriceBand = new GridControlBand()
                {
                    Header = CreatePriceHeader(priceTypes[i]),
                    HorizontalHeaderContentAlignment = HorizontalAlignment.Center,
                    HeaderTemplate = ProductPricesGrid.FindResource("PriceGridHeader") as DataTemplate,
                    Name = "ProductPriceBand" + priceTypes[i].Id.ToString()
                };
                productKindPriceBand.AddHandler(DXSerializer.AllowPropertyEvent, new AllowPropertyEventHandler(AllowSavePropertyInLayout));
                productKindPriceBand.SetBinding(BaseColumn.VisibleProperty, new System.Windows.Data.Binding
                {
                    Source = productKindPriceColumnViewOption,
                    Path = new PropertyPath(nameof(PriceColumnViewOption.IsVisible)),
                    Mode = System.Windows.Data.BindingMode.TwoWay
                });
                productKindPriceBand.PrintBandHeaderStyle = ProductPricesGrid.FindResource("DefaultPriceColumnHeaderPrintingStyle") as Style;
                if (viewModel.Type == PriceListType.Discount)
                {
                    var spinSettings = new SpinEditSettings
                    {
                        Mask = "P2",
                        MaskType = MaskType.Numeric,
                        MaskUseAsDisplayFormat = true,
                        MaxValue = 99.99m
                    };
                    var discountColumn = new GridColumn()
                    {
                        Binding = new System.Windows.Data.Binding
                        {
                            Path = new PropertyPath($"RowData.Row.Prices[{i}].Value"),
                            Mode = System.Windows.Data.BindingMode.TwoWay
                        },
                        Header = "Rabat",
                        HorizontalHeaderContentAlignment = HorizontalAlignment.Center,
                        Width = 100,
                        EditSettings = spinSettings,
                        Name = "DiscountColumn" + priceTypes[i].Id.ToString()
                    };
                    discountColumn.SetBinding(BaseColumn.VisibleProperty, new System.Windows.Data.Binding
                    {
                        Source = productKindPriceColumnViewOption,
                        Path = new PropertyPath(nameof(PriceColumnViewOption.IsPriceVisible))
                    });
                    productKindPriceBand.Columns.Add(discountColumn);
                }
                else
                {
                    var textSettings = new TextEditSettings
                    {
                        Mask = "### ### ### ##0.00##;",
                        MaskType = MaskType.Numeric,
                        MaskUseAsDisplayFormat = true
                    };
                    var priceColumn = new GridColumn()
                    {
                        Binding = new System.Windows.Data.Binding
                        {
                            Path = new PropertyPath($"RowData.Row.Prices[{i}].Value"),
                            Mode = System.Windows.Data.BindingMode.TwoWay
                        },
                        Header = "Cena",
                        HorizontalHeaderContentAlignment = HorizontalAlignment.Center,
                        Width = 100,
                        EditSettings = textSettings,
                        Name = "PriceColumn" + priceTypes[i].Id.ToString()
                    };
                    priceColumn.SetBinding(BaseColumn.VisibleProperty, new System.Windows.Data.Binding
                    {
                        Source = productKindPriceColumnViewOption,
                        Path = new PropertyPath(nameof(PriceColumnViewOption.IsPriceVisible))
                    });
                    productKindPriceBand.Columns.Add(priceColumn);
                    var currencyColumn = new GridColumn()
                    {
                        Binding = new System.Windows.Data.Binding
                        {
                            Path = new PropertyPath($"RowData.Row.Prices[{i}].Currency"),
                            Mode = System.Windows.Data.BindingMode.TwoWay,
                            UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.PropertyChanged,
                        },
                        Header = "Waluta",
                        HorizontalHeaderContentAlignment = HorizontalAlignment.Center,
                        Width = 50,
                        CellTemplate = ProductPricesGrid.FindResource("CurrencyCellTemplate") as DataTemplate,
                        Name = "CurrencyColumn" + priceTypes[i].Id.ToString()
                    };
                    currencyColumn.SetBinding(BaseColumn.VisibleProperty, new System.Windows.Data.Binding
                    {
                        Source = productKindPriceColumnViewOption,
                        Path = new PropertyPath(nameof(PriceColumnViewOption.IsCurrencyVisible))
                    });
                    productKindPriceBand.Columns.Add(currencyColumn);
                }
                // Bands are appended after the bands already in the grid, in the order of
                // SellingPriceTypes.
                ProductKindsPricesGrid.Bands.Add(productKindPriceBand);
            }
        }
        /// <summary>
        /// Handler for the serializer's AllowProperty event; it only ever disallows, and properties
        /// not in the list keep whatever Allow value they arrive with.
        /// </summary>
        private void AllowSavePropertyInLayout(object sender, AllowPropertyEventArgs e)
        {
            if (e.DependencyProperty != null && exludedFromSaveProperties.Contains(e.DependencyProperty.Name))
            {
                e.Allow = false;
            }
        }
        /// <summary>
        /// Builds the band header from a price type: Text is the name followed by brutto or netto
        /// depending on IsGross, so a type named A with IsGross true gives "A brutto".
        /// </summary>
        private PriceGridHeader CreatePriceHeader(SellingPriceType sellingPriceType)
        {
            DrawingImage icon = null;
            // Each listed Id is looked up as an application-level DrawingImage resource; an Id not
            // listed, or a resource that is not a DrawingImage, leaves icon null and the header
            // has no icon.
            switch (sellingPriceType.Id)
            {
                case 1:
                    {
                        icon = Application.Current.FindResource("PriceGroupAIcon") as DrawingImage;
                        break;
                    }
                case 2:
                    {
                        icon = Application.Current.FindResource("PriceGroupBIcon") as DrawingImage;
                        break;
                    }
                case 3:
                    {
                        icon = Application.Current.FindResource("PriceGroupCIcon") as DrawingImage;
                        break;
                    }
                case 4:
                    {
                        icon = Application.Current.FindResource("PriceGroupDIcon") as DrawingImage;
                        break;
                    }
                case 5:
                    {
                        icon = Application.Current.FindResource("PriceGroupIndividualIcon") as DrawingImage;
                        break;
                    }
                case 16:
                    {
                        icon = Application.Current.FindResource("PriceGroupEIcon") as DrawingImage;
                        break;
                    }
                case 17:
                    {
                        icon = Application.Current.FindResource("PriceGroupFIcon") as DrawingImage;
                        break;
                    }
                case 18:
                    {
                        icon = Application.Current.FindResource("PriceGroupGIcon") as DrawingImage;
                        break;
                    }
                case 19:
                    {
                        icon = Application.Current.FindResource("PriceGroupHIcon") as DrawingImage;
                        break;
                    }
                case 20:
                    {
                        icon = Application.Current.FindResource("PriceGroupIIcon") as DrawingImage;
                        break;
                    }
                case 21:
                    {
                        icon = Application.Current.FindResource("PriceGroupJIcon") as DrawingImage;
                        break;
                    }
                case 22:
                    {
                        icon = Application.Current.FindResource("PriceGroupKIcon") as DrawingImage;
                        break;
                    }
                case 23:
                    {
                        icon = Application.Current.FindResource("PriceGroupLIcon") as DrawingImage;
                        break;
                    }
                case 24:
                    {
                        icon = Application.Current.FindResource("PriceGroupMIcon") as DrawingImage;
                        break;
                    }
                case 25:
                    {
                        icon = Application.Current.FindResource("PriceGroupNIcon") as DrawingImage;
                        break;
                    }
                case 26:
                    {
                        icon = Application.Current.FindResource("PriceGroupOIcon") as DrawingImage;
                        break;
                    }
                case 27:
                    {
                        icon = Application.Current.FindResource("PriceGroupPIcon") as DrawingImage;
                        break;
                    }
                case 28:
                    {
                        icon = Application.Current.FindResource("PriceGroupQIcon") as DrawingImage;
                        break;
                    }
                case 29:
                    {
                        icon = Application.Current.FindResource("PriceGroupRIcon") as DrawingImage;
                        break;
                    }
                case 30:
                    {
                        icon = Application.Current.FindResource("PriceGroupSIcon") as DrawingImage;
                        break;
                    }
                case 31:
                    {
                        icon = Application.Current.FindResource("PriceGroupTIcon") as DrawingImage;
                        break;
                    }
            }
            // The header object is used as band content and shown by the PriceGridHeader data
            // template set on the band.
            var result = new PriceGridHeader
            {
                Text = $"{sellingPriceType.Name} {(sellingPriceType.IsGross ? "brutto" : "netto")}",
                Icon = icon,
            };
            return result;
        }
        /// <summary>
        /// Called when the grid creates a new row; the type check skips any row object of another
        /// type, so only product-kind rows get the view model's defaults.
        /// </summary>
        private void ProductKindsPricesGridTableView_InitNewRow(object sender, InitNewRowEventArgs e)
        {
            if (ProductKindsPricesGrid.GetRow(e.RowHandle) is ProductKindPricesInfoViewModel productPrice)
            {
                viewModel.InitializeProductKindPosition(productPrice);
            }
        }
        /// <summary>
        /// Same as for product kinds: a new product row is handed to the view model to fill in its
        /// initial values.
        /// </summary>
        private void ProductPricesGridTableView_InitNewRow(object sender, InitNewRowEventArgs e)
        {
            if (ProductPricesGrid.GetRow(e.RowHandle) is ProductPricesInfoViewModel productPrice)
            {
                viewModel.InitializeProductPosition(productPrice);
            }
        }

        /// <summary>
        /// A new contractor row is handed to the view model for its initial values; rows of another
        /// type are ignored.
        /// </summary>
        private void ContractorsGridTableView_InitNewRow(object sender, InitNewRowEventArgs e)
        {
            if (ContractorsGrid.GetRow(e.RowHandle) is PriceListContractorViewModel contractor)
            {
                viewModel.InitializeContractorPosition(contractor);
            }
        }
        /// <summary>
        /// A new contractor-kind row is handed to the view model for its initial values; rows of
        /// another type are ignored.
        /// </summary>
        private void ContractorKindsGridTableView_InitNewRow(object sender, InitNewRowEventArgs e)
        {
            if (ContractorKindsGrid.GetRow(e.RowHandle) is PriceListContractorKindViewModel kontractorKind)
            {
                viewModel.InitializeContractorKindPosition(kontractorKind);
            }
        }


        /// <summary>
        /// Items are anonymous objects with the enum value in Id and the label in Name; the
        /// editor's mapping to these members is set outside this method.
        /// </summary>
        private void FillPriceListsConnectionTypeListBoxEdit()
        {
            var priceListsConnectionTypes = new List<object>
            {
                 new
                {
                    Id = PriceListsConnectionType.Independent,
                     Name = "samodzielny"
                },
                 new
                {
                    Id = PriceListsConnectionType.ConnectedWithCustomerAndContractorDiscounts,
                     Name = "łączony z upustami kartotekowymi i indywidualnymi"
                },
                 new
                {
                    Id = PriceListsConnectionType.ConnectedWithCustomerAndContractorDiscountsAndOtherPriceLists,
                     Name = "łączony z upustami kartotekowymi i indywidualnymi oraz innymi cennikami"
                },
            };
            PriceListsConnectionTypeEdit.ItemsSource = priceListsConnectionTypes;
        }
        /// <summary>
        /// Two list types, Margin and Discount, with their labels; the chosen Type drives which
        /// columns SetSellingPricesColumns builds.
        /// </summary>
        private void FillPriceListTypeComboBoxEdit()
        {
            var priceListTypes = new List<object>
            {
                 new
                {
                    Id = PriceListType.Margin,
                     Name = "CENOWY"
                },
                 new
                {
                    Id = PriceListType.Discount,
                     Name = "RABATOWY"
                }
            };
            PriceListTypeComboBoxEdit.ItemsSource = priceListTypes;
        }
        /// <summary>
        /// Forwards the record id to the view model, which loads the price list to edit.
        /// </summary>
        public void Edit(int id)
        {
            viewModel.Edit(id);
        }

        /// <summary>
        /// PostEditor pushes the editor's value into the row at once rather than when the cell is
        /// left. In the new-item row the row is also committed, made current, and its editor
        /// reopened at Render priority, so the reopen runs after the commit has been processed and
        /// typing continues in the committed row.
        /// </summary>
        private void ContractorKindsGridTableView_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            ContractorKindsGridTableView.PostEditor();
            // Only the new-item row needs committing; rows that already exist are posted and left
            // as they are.
            if (e.RowHandle == DataControlBase.NewItemRowHandle)
            {
                object currentItem = e.Row;
                // e.Row is kept before committing so that the same object can be made current
                // after it has moved out of the new-item row.
                ContractorKindsGridTableView.CommitEditing();
                ContractorKindsGrid.CurrentItem = currentItem;
                this.Dispatcher.BeginInvoke(new Action(() => { ContractorKindsGridTableView.ShowEditor(false); }),
                    System.Windows.Threading.DispatcherPriority.Render);
            }
        }
        /// <summary>
        /// For contractors the value is only posted; the new row is made current later, in
        /// ContractorsGridTableView_RowUpdated.
        /// </summary>
        private void ContractorsGridTableView_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            ContractorsGridTableView.PostEditor();
        }
        /// <summary>
        /// Same commit-and-reopen steps as for contractor kinds, applied to the product-kind price
        /// grid.
        /// </summary>
        private void ProductKindsPricesGridTableView_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            ProductKindsPricesGridTableView.PostEditor();
            if (e.RowHandle == DataControlBase.NewItemRowHandle)
            {
                object currentItem = e.Row;
                ProductKindsPricesGridTableView.CommitEditing();
                ProductKindsPricesGrid.CurrentItem = currentItem;
                this.Dispatcher.BeginInvoke(new Action(() => { ProductKindsPricesGridTableView.ShowEditor(false); }),
                    System.Windows.Threading.DispatcherPriority.Render);
            }
        }
        /// <summary>
        /// Same commit-and-reopen steps as for contractor kinds, applied to the product price grid.
        /// </summary>
        private void ProductPricesGridTableView_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            ProductPricesGridTableView.PostEditor();
            if (e.RowHandle == DataControlBase.NewItemRowHandle)
            {
                object currentItem = e.Row;
                ProductPricesGridTableView.CommitEditing();
                ProductPricesGrid.CurrentItem = currentItem;
                this.Dispatcher.BeginInvoke(new Action(() => { ProductPricesGridTableView.ShowEditor(false); }),
                    System.Windows.Threading.DispatcherPriority.Render);
            }
        }
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            ValidationHelper.ShowErrors(this, true);
        }

        /// <summary>
        /// Validation policy called by the view model. It adds an error only for whole-object
        /// validation (null or empty property name) and only for a grid whose editors hold an error
        /// while the view model reports none for the matching collection, so the same problem is
        /// not shown twice. The parameter viewModel hides the field of the same name.
        /// </summary>
        private List<ValidationErrorInfo> HasViewErrorsPolicy(ViewModelBase viewModel, string propertyName)
        {
            var result = new List<ValidationErrorInfo>();
            // For a single property the list stays empty, so an empty list means no view-level
            // errors.
            if (string.IsNullOrEmpty(propertyName))
            {
                string errorMessage = null;
                // The view model's indexer returns the error text for a property; an empty result
                // means it has found nothing wrong with that collection.
                if (ProductPricesGridTableView.HasValidationError && string.IsNullOrEmpty(viewModel[nameof(PriceListMasterViewModel.ProductPrices)]))
                {
                    errorMessage = "Lista cen dla towarów zawiera błędy.";
                }
                // Each later match overwrites errorMessage, so with several grids in error only
                // the message of the last grid checked is reported.
                if (ProductKindsPricesGridTableView.HasValidationError && string.IsNullOrEmpty(viewModel[nameof(PriceListMasterViewModel.ProductKindPrices)]))
                {
                    errorMessage = "Lista cen dla rodzajów towarów zawiera błędy.";
                }
                if (ContractorsGridTableView.HasValidationError && string.IsNullOrEmpty(viewModel[nameof(PriceListMasterViewModel.Contractors)]))
                {
                    errorMessage = "Lista kontrahentów zawiera błędy.";
                }
                if (ContractorKindsGridTableView.HasValidationError && string.IsNullOrEmpty(viewModel[nameof(PriceListMasterViewModel.ContractorKinds)]))
                {
                    errorMessage = "Lista rodzajów kontrahentów zawiera błędy.";
                }
                // At most one error item is produced per call, carrying the empty property name
                // passed in.
                if (!String.IsNullOrEmpty(errorMessage))
                {
                    var item = new ValidationErrorInfo()
                    {
                        Message = errorMessage,
                        Severity = ErrorSeverity.Error,
                        PropertyName = propertyName
                    };
                    result.Add(item);
                }
            }
            return result;
        }
        private void ProductPricesGrid_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        // The grid commands read the selection from the view model, so each grid's selected rows
        // are copied into it whenever they change.
        private void ProductPricesGrid_SelectionChanged(object sender, EventArgs e) => CopySelection(ProductPricesGrid, viewModel.SelectedProducts);
        private void ProductKindsPricesGrid_SelectionChanged(object sender, EventArgs e) => CopySelection(ProductKindsPricesGrid, viewModel.SelectedProductKinds);
        private void ContractorsGrid_SelectionChanged(object sender, EventArgs e) => CopySelection(ContractorsGrid, viewModel.SelectedContractors);
        private void ContractorKindsGrid_SelectionChanged(object sender, EventArgs e) => CopySelection(ContractorKindsGrid, viewModel.SelectedContractorKinds);

        /// <summary>
        /// Replaces the contents of <paramref name="selection"/> with the grid's selected rows (the
        /// new-item row left out) and asks WPF to re-query the commands' CanExecute.
        /// </summary>
        private static void CopySelection<T>(GridControl grid, ICollection<T> selection)
        {
            selection.Clear();
            foreach (T item in grid.SelectedItems.OfType<T>())
            {
                selection.Add(item);
            }
            System.Windows.Input.CommandManager.InvalidateRequerySuggested();
        }


        /// <summary>
        /// Standard dispose pattern: disposedValue makes repeated calls do nothing, and the view
        /// model is disposed only on an explicit Dispose, not from a finalizer path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    viewModel.Dispose();
                }
                disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(disposing: true);
        }
        /// <summary>
        /// Stops read-only popup editors from opening their dropdown, so no value can be picked
        /// from it; Handled keeps other handlers from acting on the event.
        /// </summary>
        private void PopupBaseEdit_PopupOpening(Object sender, OpenPopupEventArgs e)
        {
            PopupBaseEdit popupEdit = sender as PopupBaseEdit;
            if (popupEdit != null && popupEdit.IsReadOnly)
            {
                e.Cancel = true;
                e.Handled = true;
            }
        }
        /// <summary>
        /// Set once by CloseFrame or ClosingFrame and never reset; after that the frame calls do
        /// nothing and link actions are refused.
        /// </summary>
        private bool closingFrame_ = false;
        /// <summary>
        /// Link proxy set by the host through ClientLink or Client_SetLink and ended in
        /// Client_EndLink.
        /// </summary>
        private ILinkClientProxy control_;
        /// <summary>
        /// Nesting counter behind LinkActionLock; any value above zero means a link action or link
        /// swap is in progress.
        /// </summary>
        private int linkActionLock_ = 0;
        /// <summary>
        /// The frame calls go through ViewHelper only while the frame is not closing.
        /// </summary>
        public void ActivateFrame()
        {
            if (!closingFrame_)
            {
                ViewHelper.ActivateView(this);
            }
        }
        public void BuryFrame()
        {
            if (!closingFrame_)
            {
                ViewHelper.BuryView(this);
            }
        }
        public void MinimizeFrame()
        {
            if (!closingFrame_)
            {
                ViewHelper.MinimizeView(this);
            }
        }
        /// <summary>
        /// The flag is set before CloseView is called, so a repeated call made while closing does
        /// not close the view a second time.
        /// </summary>
        public void CloseFrame()
        {
            if (!closingFrame_)
            {
                closingFrame_ = true;
                ViewHelper.CloseView(this, true);
            }
        }
        /// <summary>
        /// Asks only when the view model has unsaved changes. Yes returns the result of Save, so a
        /// failed save keeps the view open; No discards and allows closing; Cancel, the default
        /// answer, or any other result keeps it open.
        /// </summary>
        public bool CanClose()
        {
            if (viewModel.IsDirty)
            {
                MessageResult messageResult = showMessageService.ShowMessage("Dane opisujące cennik zostały zmodyfikowane.\nCzy zapamiętać zmiany?",
                    "Vendex Lorvomex Handel",
                    PossibleResults.YesNoCancel,
                    MessageType.Question,
                    MessageResult.Cancel);
                if (messageResult == MessageResult.Yes)
                {
                    return viewModel.Save();
                }
                else if (messageResult == MessageResult.No)
                {
                    return true;
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Marks the frame as closing and ends any active link, telling the proxy the frame is
        /// closing; an exception from ending the link is swallowed so it cannot stop the close.
        /// </summary>
        public void ClosingFrame()
        {
            try
            {
                if (!closingFrame_)
                {
                    closingFrame_ = true;
                    Client_EndLink();
                }
            }
            catch { }
        }
        public ILinkClientProxy ClientLink
        {
            get { return control_; }
            set { control_ = value; }
        }
        private Action<UseLinkData> UseLinkAction { get; set; }
        /// <summary>
        /// Setting true increments the counter and setting false decrements it but not below zero,
        /// so nested lock and unlock pairs work: two locks need two unlocks before link actions run
        /// again.
        /// </summary>
        private bool LinkActionLock
        {
            get { return linkActionLock_ != 0; }
            set
            {
                if (value)
                {
                    linkActionLock_++;
                }
                else if (0 < linkActionLock_)
                {
                    linkActionLock_--;
                }
            }
        }
        /// <summary>
        /// Link callbacks act only while the frame is not closing and no link action is running,
        /// which also blocks a use action from re-entering itself.
        /// </summary>
        private bool EnableLinkAction
        {
            get
            {
                return !closingFrame_ && !LinkActionLock;
            }
        }
        /// <summary>
        /// Stores the callback that Client_UseLink invokes; Client_CloseLink clears it.
        /// </summary>
        public void Client_SetUseAction(Action<UseLinkData> action)
        {
            UseLinkAction = action;
        }
        /// <summary>
        /// The lock is held while the previous link is ended and the new one stored, so link
        /// callbacks that arrive during the swap are ignored; finally releases the lock even when
        /// EndLink throws.
        /// </summary>
        public void Client_SetLink(ILinkClientProxy control)
        {
            try
            {
                LinkActionLock = true;
                Client_EndLink();
                ClientLink = control;
            }
            finally
            {
                LinkActionLock = false;
            }
        }
        /// <summary>
        /// Clears the callback and the proxy in every case; the frame is activated only if the
        /// caller asks for it and no link action or closing is under way.
        /// </summary>
        public void Client_CloseLink(bool activateFrame)
        {
            UseLinkAction = null;
            ClientLink = null;
            if (EnableLinkAction && activateFrame)
            {
                ActivateFrame();
            }
        }
        /// <summary>
        /// Ignored while closing or while another link action runs; a null UseLinkAction makes the
        /// call do nothing, and the lock is released in finally even if the action throws.
        /// </summary>
        public void Client_UseLink(UseLinkData data)
        {
            if (EnableLinkAction)
            {
                try
                {
                    LinkActionLock = true;
                    UseLinkAction?.Invoke(data);
                }
                finally
                {
                    LinkActionLock = false;
                }
            }
        }
        /// <summary>
        /// Tells the current proxy to end the link and passes whether the frame is closing; with no
        /// proxy set nothing happens. ClientLink itself is not cleared here.
        /// </summary>
        private void Client_EndLink()
        {
            if (ClientLink != null)
            {
                ClientLink.EndLink(closingFrame_);
            }
        }

        /// <summary>
        /// After a row typed into the new-item row is committed, it is made the current row so the
        /// selection stays on it.
        /// </summary>
        private void ContractorsGridTableView_RowUpdated(object sender, RowEventArgs e)
        {
            if (e.RowHandle == DataControlBase.NewItemRowHandle)
            {
                var currentItem = e.Row;
                ContractorsGrid.CurrentItem = currentItem;
            }
        }
    }
}
