using System;
using System.Collections.ObjectModel;
using System.Linq;
using Sage.PL.Handel.BusinessLayer.Entities.Pricing.PriceLists;
using Sage.PL.Common.Wpf.Attributes;
using Sage.PL.Common.Wpf.ViewModel;
using Sage.PL.Common.Wpf.Validation.Attributes;

namespace Sage.PL.Forte.Handel.Pricing.Module.ViewModels.PriceLists
{
    /// <summary>
    /// Informacje o cenach dla grupy towarowej.
    /// </summary>
    public class ProductKindPricesInfoViewModel : DirtyCheckViewModel
    {
        private int productKindId;                

        /// <summary>
        /// Pobiera lub ustawia identyfikator grupy towarowej.
        /// </summary>
        [DirtyCheck]
        [MinValue(Value = 0, ErrorMessage = "Rodzaj towaru jest wymagany", CanEqual = false)]
        public int ProductKindId
        {
            get => productKindId;
            set
            {
                if (productKindId != value)
                {
                    // The duplicate check runs before any state changes, so a rejected id leaves
                    // the name, symbol and id untouched.
                    VerifyProductKindBeforSet(value);
                    if (Parent != null)
                    {
                        // Without a Parent the id is stored with no lookup, so ProductKindName
                        // stays unset until one is assigned.
                        var productKind = Parent.ProductKindsSource.FirstOrDefault(p => p.Id == value);
                        if(productKind == null)
                        {
                            // The throw comes after the duplicate check but before the id is
                            // stored, so a missing group leaves the entry unchanged.
                            throw new Exception("Wskazany towar został usunięty z kartoteki");
                        }
                        ProductKindName = productKind.Name;
                        OnPropertyChanged("ProductKindName");
                        // The symbol field is written directly and its change is announced
                        // explicitly, as is the name's.
                        this._shortcut = productKind.Shortcut;
                        OnPropertyChanged("Shortcut");
                    }

                    productKindId = value;
                    OnPropertyChanged("ProductKindId");
                }
            }
        }
        private string _shortcut;

        private ObservableCollection<PriceListPriceViewModel> prices = new ObservableCollection<PriceListPriceViewModel>();
        /// <summary>
        /// Pobiera lub ustawia ceny dla grupy towarowej.
        /// </summary>
        [DirtyCheck]
        public ObservableCollection<PriceListPriceViewModel> Prices
        {
            get => prices;
            set
            {
                if(prices != value)
                {
                    // The old collection is untracked before replacing it so its later edits no
                    // longer affect this entry's dirty state.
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
        public ProductKindPricesInfoViewModel()
        {
            // The constructor tracks the initial empty collection, so prices added before any
            // replacement still count as edits.
            this.DirtyCheck = true;
            this.TrackIsObservableCollectionDirty(prices);
        }

        /// <summary>
        /// Pobiera lub ustawia nazwę grupy towarowej.
        /// </summary>
        public string ProductKindName { get; private set; }

        /// <summary>
        /// Pobiera lub ustawia symbol grupy towarowej.
        /// </summary>
        public string Shortcut
        {
            // Lazily filled from the parent's groups when the id was set before Parent; it stays
            // null while no parent or match exists.
            get => _shortcut ?? (_shortcut = this.Parent?.ProductKindsSource.FirstOrDefault(p => p.Id == this.ProductKindId)?.Shortcut);
            private set
            {
                if(value != this._shortcut)
                {
                    this._shortcut = value;
                    OnPropertyChanged("ProductKindName");
                }
            }
        }

        /// <summary>
        /// Pobiera lub ustawia obiekt nadrzędny.
        /// </summary>
        public PriceListMasterViewModel Parent { get; set; }

        /// <summary>
        /// Weryfikuje czy indentyfikator grupy towarowej już istniejew kopii cenników.
        /// </summary>
        /// <param name="productKindId">Indentyfikator grupy towarowej.</param>
        private void VerifyProductKindBeforSet(int productKindId)
        {
            if(Parent != null)
            {
                // The entry itself, once in ProductKindPrices with its current id, is never hit
                // here because the setter only calls this when the id changes.
                if(Parent.ProductKindPrices.Where(c => c.ProductKindId == productKindId).Count() > 0)
                {
                    throw new Exception("Wskazany rodzaj towaru istnieje już na liście.");
                }
            }
        }
    }
}
