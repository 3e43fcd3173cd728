/*
 * Holds one product row of a price list: the product id, its symbol and name, and an observable
 * collection of price rows whose changes count toward dirty state. Setting ProductId first rejects
 * an id already present in the parent's ProductPrices. It then takes the symbol and name from the
 * parent's ProductsSource, stores the id, raises the change and refreshes the prices. The refresh
 * pulls selling prices from the repository and matches them to rows by price type id.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Sage.PL.Handel.BusinessLayer.Entities.Pricing.PriceLists;
using Sage.PL.Handel.Core.Interfaces.DTO.Products;
using Sage.PL.Common.Wpf.Attributes;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Common.Wpf.Validation.Attributes;
using Sage.PL.Handel.Interfaces.Repositories.Pricing;

namespace Sage.PL.Forte.Handel.Pricing.Module.ViewModels.PriceLists
{
    /// <summary>
    /// Informacje o cenach dla towaru.
    /// </summary>
    public class ProductPricesInfoViewModel : DirtyCheckViewModel
    {
        private int productId;
        /// <summary>
        /// Repozytorium cen dla towarów.
        /// </summary>
        public IProductPricingRepository ProductPricingRepository { get; set; }

        /// <summary>
        /// Pobiera lub ustawia identyfikator towaru.
        /// </summary>
        [DirtyCheck]
        [MinValue(Value = 0, ErrorMessage = "Towar jest wymagany", CanEqual = false)]
        public int ProductId
        {
            get => productId;
            set
            {
                if (productId != value)
                {
                    // The duplicate check runs before any state changes, so a thrown exception
                    // leaves the previous id, symbol and name untouched.
                    VerifyProductBeforSet(value);
                    if (Parent != null)
                    {
                        // Without a parent no lookup happens, and symbol and name keep their
                        // previous values.
                        var product = Parent.ProductsSource.Where(p => p.Id == value).Select(p => new { ProductShortcut = p.Shortcut, ProductName = p.Name }).FirstOrDefault();
                        if(product == null)
                        {
                            throw new Exception("Wskazany towar został usunięty z kartoteki");
                        }

                        ProductShortcut = product.ProductShortcut;
                        ProductName = product.ProductName;
                    }

                    // The field is written only after both checks pass, so a rejected id never
                    // becomes visible.
                    productId = value;
                    OnPropertyChanged("ProductId");
                    // This call comes after the id is stored because the loader reads ProductId;
                    // it does nothing for ids of zero or less.
                    TryLoadPricesFromProduct();
                }
            }
        }

        /// <summary>
        /// Pobiera lub ustawia symbol towaru.
        /// </summary>
        public string ProductShortcut { get; private set; }

        /// <summary>
        /// Pobiera lub ustawia nazwę towaru.
        /// </summary>
        public string ProductName { get; private set; }

        /// <summary>
        /// Pobiera ceny z produktu odpowiadające cenom z listy.
        /// </summary>
        public void TryLoadPricesFromProduct()
        {
            // All four conditions must hold; a missing parent or repository, or a list type other
            // than Product, leaves the prices unchanged.
            if(Parent != null && Parent.Type == PriceListType.Product && ProductId > 0 && this.ProductPricingRepository != null)
            {
                var productsInfos = ProductPricingRepository.GetProductPricingInfos(new System.Collections.Generic.List<int> { this.ProductId });
                var productInfo = productsInfos.FirstOrDefault();
                if (productInfo != null)
                {
                    foreach(var price in this.Prices)
                    {
                        // Example: rows of types 1 and 2 against a product with only type 1 priced
                        // give row 1 the stored value and currency, while row 2 is reset to zero
                        // with an empty currency.
                        var sellingPrice = productInfo.SellingPrices.FirstOrDefault(p => p.Type.Id == price.Type.Id);
                        if(sellingPrice != null)
                        {
                            price.Value = sellingPrice.Value;
                            price.Currency = sellingPrice.Currency;
                        }
                        else
                        {
                            price.Value = decimal.Zero;
                            price.Currency = "";
                        }
                    }
                }
            }
        }

        private ObservableCollection<PriceListPriceViewModel> prices = new ObservableCollection<PriceListPriceViewModel>();
        /// <summary>
        /// Pobiera lub ustawia ceny dla towaru.
        /// </summary>
        [DirtyCheck]
        public ObservableCollection<PriceListPriceViewModel> Prices
        {
            get => prices;
            set
            {
                if(prices != value)
                {
                    // The old collection is untracked before the swap so that only the current
                    // collection affects dirty state.
                    this.UntrackIsObservableCollectionDirty(prices);
                    prices = value;
                    this.TrackIsObservableCollectionDirty(prices);
                    OnPropertyChanged("Prices");
                }
            }
        }        

        /// <summary>
        /// Konstruktor.
        /// </summary>
        public ProductPricesInfoViewModel()
        {
            this.DirtyCheck = true;
            // Tracking starts on the initial empty collection so that rows added before any
            // replacement are noticed.
            this.TrackIsObservableCollectionDirty(prices);
        }

        /// <summary>
        /// Konstruktor ustawiający podstawowe właściwości obiektu.
        /// </summary>
        /// <param name="parent">Opakowujący obiekt.</param>
        /// <param name="productInfo">Obiekt <see cref="PriceListProductInfo"/>.</param>
        public ProductPricesInfoViewModel(PriceListMasterViewModel parent, PriceListProductInfo productInfo)
            : this()
        {
            this.Parent = parent;
            // Parent is assigned first so the setter performs the duplicate check and name lookup;
            // the repository is still unset here, so no prices load until TryLoadPricesFromProduct
            // is called again.
            this.ProductId = productInfo.ProductId;
        }

        /// <summary>
        /// Pobiera lub ustawia obiekt nadrzędny.
        /// </summary>
        public PriceListMasterViewModel Parent { get; set; }

        /// <summary>
        /// Weryfikuje czy indentyfikator towatu już istniejew kopii cenników.
        /// </summary>
        /// <param name="productId">Indentyfikator towaru.</param>
        private void VerifyProductBeforSet(int productId)
        {
            if(Parent != null)
            {
                if(Parent.ProductPrices.Any(c => c.ProductId == productId))
                {
                    throw new Exception("Wskazany towar istnieje już na liście.");
                }
            }
        }
    }
}
