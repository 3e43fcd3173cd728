namespace Sage.PL.Forte.Handel.Pricing.Module.ViewModels
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;

    using Sage.PL.App.Interfaces.Commands;
    using Sage.PL.Common.Application;
    using Sage.PL.Common.Interfaces;
    using Sage.PL.Common.Wpf.ViewModel;
    using Sage.PL.Handel.BusinessLayer.Entities.Pricing;
    using Sage.PL.Handel.Core.Interfaces.DTO.Products;
    using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
    using Sage.PL.Handel.Interfaces.DTO.DbLocks;
    using Sage.PL.Handel.Interfaces.Enums.DbLocks;
    using Sage.PL.Handel.Interfaces.Repositories.Pricing;

    /// <summary>
    /// Bulk edit of the selected products' selling prices: loads their base and selling prices, tracks
    /// the edited ones, locks each product before its first edit and saves the edits through the pricing
    /// repository. It also keeps the named grid layouts of the view.
    /// </summary>
    public class EditPriceListViewModel : ViewModelBase
    {
        private readonly IProductPricingRepository productPricingRepository;
        private readonly ISellingPriceTypesRepository sellingPriceTypesRepository;
        private readonly IProductRepository productRepository;
        private readonly ILayoutSettingsService layoutSettingsService;
        private readonly WorkingContext workingContext = new WorkingContext();

        private readonly List<IAppLock> locks = new List<IAppLock>();
        private readonly List<SellingPrice> sellingPricesToSave = new List<SellingPrice>();
        private readonly List<BasePrice> basePricesToSave = new List<BasePrice>();

        private List<int> productIds = new List<int>();
        private List<SellingPriceType> sellingPriceTypes;
        private List<ProductPricingInfo> productPricingInfos;
        private ObservableCollection<ProductPricingInfo> selectedItems = new ObservableCollection<ProductPricingInfo>();
        private ObservableCollection<string> priceGridLayouts = new ObservableCollection<string>();
        private string selectedPriceGridLayout;
        private bool isDirty;
        private bool disposedValue;
        /// <summary>Set while a price is recalculated, which reports its markup and margin again.</summary>
        private bool recalculating;

        public EditPriceListViewModel(IProductPricingRepository productPricingRepository,
                                      ISellingPriceTypesRepository sellingPriceTypesRepository,
                                      IProductRepository productRepository,
                                      ILayoutSettingsService layoutSettingsService)
        {
            this.productPricingRepository = productPricingRepository;
            this.sellingPriceTypesRepository = sellingPriceTypesRepository;
            this.productRepository = productRepository;
            this.layoutSettingsService = layoutSettingsService;
        }

        /// <summary>
        /// The commands of the prices grid (print, export, view options, double click), registered by the module.
        /// </summary>
        [Unity.OptionalDependency]
        public IEnumerable<ICommandPlugin<ProductPricingInfo>> PricingInfoCommands { get; set; }

        /// <summary>
        /// The active selling price types; each product's SellingPrices follow their order.
        /// </summary>
        public List<SellingPriceType> SellingPriceTypes
        {
            get
            {
                if (sellingPriceTypes == null)
                {
                    sellingPriceTypes = sellingPriceTypesRepository.GetActiveSelingPriceTypes();
                }
                return sellingPriceTypes;
            }
        }

        /// <summary>
        /// Sets the products to edit and loads their prices.
        /// </summary>
        public void SetIds(List<int> productIds)
        {
            this.productIds = productIds;
            ProductPricingInfos = productPricingRepository.GetProductPricingInfos(productIds);
            foreach (ProductPricingInfo pricing in ProductPricingInfos)
            {
                if (pricing.BasePrice != null)
                {
                    pricing.BasePrice.PropertyChanged += BasePrice_PropertyChanged;
                }
                foreach (SellingPrice sellingPrice in pricing.SellingPrices)
                {
                    sellingPrice.PropertyChanged += SellingPrice_PropertyChanged;
                }
            }
            IsDirty = false;
        }

        /// <summary>The prices of the products, one row a product.</summary>
        public List<ProductPricingInfo> ProductPricingInfos
        {
            get { return productPricingInfos; }
            private set
            {
                if (productPricingInfos != value)
                {
                    productPricingInfos = value;
                    OnPropertyChanged(nameof(ProductPricingInfos));
                }
            }
        }

        /// <summary>The rows selected in the grid.</summary>
        public ObservableCollection<ProductPricingInfo> SelectedItems
        {
            get { return selectedItems; }
            set
            {
                if (selectedItems != value)
                {
                    selectedItems = value;
                    OnPropertyChanged(nameof(SelectedItems));
                }
            }
        }

        /// <summary>Whether prices were edited since loading or saving.</summary>
        public bool IsDirty
        {
            get { return isDirty; }
            set
            {
                if (isDirty != value)
                {
                    isDirty = value;
                    OnPropertyChanged(nameof(IsDirty));
                }
            }
        }

        /// <summary>
        /// A changed selling price is queued once for saving; a markup or margin typed on it recalculates
        /// the price from the base price, as the bulk markup/margin edit does.
        /// </summary>
        private void SellingPrice_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            bool rateChanged = e.PropertyName == nameof(SellingPrice.MarkUp) || e.PropertyName == nameof(SellingPrice.Margin);
            if (rateChanged || e.PropertyName == nameof(SellingPrice.Value) || e.PropertyName == nameof(SellingPrice.Currency)
                || e.PropertyName == nameof(SellingPrice.IsConnectedWithBasePrice))
            {
                var sellingPrice = (SellingPrice)sender;
                if (rateChanged && !recalculating)
                {
                    recalculating = true;
                    try
                    {
                        sellingPrice.RecalculatePricesFromBase();
                    }
                    finally
                    {
                        recalculating = false;
                    }
                }
                if (!sellingPricesToSave.Contains(sellingPrice))
                {
                    sellingPricesToSave.Add(sellingPrice);
                }
                IsDirty = true;
            }
        }

        /// <summary>
        /// A changed base price is queued once for saving, and the selling prices linked with it follow it.
        /// </summary>
        private void BasePrice_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BasePrice.Value) || e.PropertyName == nameof(BasePrice.Currency))
            {
                var basePrice = (BasePrice)sender;
                if (!basePricesToSave.Contains(basePrice))
                {
                    basePricesToSave.Add(basePrice);
                }
                foreach (SellingPrice sellingPrice in ProductPricingInfos.Where(p => p.BasePrice == basePrice)
                    .SelectMany(p => p.SellingPrices).Where(s => s.IsConnectedWithBasePrice))
                {
                    sellingPrice.RecalculatePricesFromBase();
                }
                IsDirty = true;
            }
        }

        /// <summary>
        /// Locks the product for editing. A lock already held counts as success; an inactive or missing
        /// product, or one another user holds, cannot be locked.
        /// </summary>
        public bool TryLockProduct(int productId)
        {
            if (locks.Any(l => l.ResourceId == productId))
            {
                return true;
            }

            ProductsShort product = productRepository.GetProductsShortIQueryable().Where(p => p.Id == productId && p.IsActive == true).FirstOrDefault();
            if (product == null)
            {
                return false;
            }

            IAppLock appLock = productPricingRepository.GetProductLock(workingContext, productId, LockModes.OptimisticRead);
            if (appLock != null)
            {
                locks.Add(appLock);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Saves the edited base and selling prices, then releases the locks and clears the dirty flag.
        /// </summary>
        public void Save()
        {
            foreach (BasePrice basePrice in basePricesToSave)
            {
                productPricingRepository.SaveBasePrice(basePrice);
            }
            foreach (SellingPrice sellingPrice in sellingPricesToSave)
            {
                productPricingRepository.SaveSellingPrice(sellingPrice);
            }
            basePricesToSave.Clear();
            sellingPricesToSave.Clear();
            ReleaseLocks();
            IsDirty = false;
        }

        private void ReleaseLocks()
        {
            if (locks.Count > 0)
            {
                productPricingRepository.ReleaseProductLocks(workingContext, locks);
                locks.Clear();
            }
        }

        #region Grid layouts

        private string layoutsViewName;

        /// <summary>
        /// Called with a layout name to load it into the grid; set by the view, which holds the grid.
        /// </summary>
        public System.Action<string> ReloadGridLayout { get; set; }

        /// <summary>The names of the saved grid layouts.</summary>
        public ObservableCollection<string> PriceGridLayouts
        {
            get { return priceGridLayouts; }
            private set
            {
                if (priceGridLayouts != value)
                {
                    priceGridLayouts = value;
                    OnPropertyChanged(nameof(PriceGridLayouts));
                }
            }
        }

        /// <summary>The chosen layout; choosing one loads it into the grid.</summary>
        public string SelectedPriceGridLayout
        {
            get { return selectedPriceGridLayout; }
            set
            {
                if (selectedPriceGridLayout != value)
                {
                    selectedPriceGridLayout = value;
                    OnPropertyChanged(nameof(SelectedPriceGridLayout));
                    if (!string.IsNullOrEmpty(value))
                    {
                        ReloadGridLayout?.Invoke(value);
                    }
                }
            }
        }

        /// <summary>Loads the names of the layouts saved for the view.</summary>
        public void InitializePriceGridLayouts(string viewName)
        {
            layoutsViewName = viewName;
            PriceGridLayouts = new ObservableCollection<string>(layoutSettingsService.GetLayoutNames(viewName) ?? new List<string>());
        }

        /// <summary>Adds the name of a layout just saved, once.</summary>
        public void AddProceGridLayout(string layoutName)
        {
            if (!PriceGridLayouts.Contains(layoutName))
            {
                PriceGridLayouts.Add(layoutName);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    ReleaseLocks();
                    workingContext.Dispose();
                }
                base.Dispose(disposing);
                disposedValue = true;
            }
        }
    }
}
