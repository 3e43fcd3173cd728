/*
 * Backs a dialog that sets one base price and currency for a chosen set of products. A caller
 * passes product ids through SetIds, which also fills EmptypricingInfos with a single placeholder
 * row. Saving reads the pricing infos for those ids from the product pricing repository again and
 * stamps every base price with the values in basePriceToSaveToALL and baseCurrencyToSaveToAll. It
 * then writes each queued base price and clears IsDirty. IsDirty decides whether the save and
 * cancel commands are enabled, and cancel closes the dialog by setting DialogResult to false.
 */
namespace Sage.PL.Forte.Handel.Pricing.Module.ViewModels
{
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Input;

    using Microsoft.Practices.Prism.Commands;

    using Sage.PL.Common.Application;
    using Sage.PL.Common.Wpf.ViewModel;
    using Sage.PL.Handel.BusinessLayer.Entities.Pricing;
    using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
    using Sage.PL.Handel.Interfaces.Repositories.Pricing;
    using Sage.PL.HandelBusinessLayer.Entities;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Sage.PL.Forte.Handel.Pricing.Module.Views.PriceLists;

    /// <summary>
    /// Value and currency pair used for the placeholder row in EmptypricingInfos; the Value setter
    /// writes the backing field only when the new value differs, and it raises no change
    /// notification.
    /// </summary>
    public class PP
    {
        public decimal value;
        public string Currency { get; set; }
        public decimal Value
        {
            get
            {
                return value;
            }
            set
            {
                if (value != this.value)
                {
                    this.value = value;
                }
            }
        }
    }


    /// <summary>
    /// View model for the base price dialog; productIds, the basePricesToSave queue and IsDirty are
    /// shared between the loading, change-tracking and save paths.
    /// </summary>
    public class EditBaseListViewModel : ViewModelBase
    {
        private IProductPricingRepository productPricingRepository;
        private ICurrenciesRepository currenciesRepository;
        /// <summary>
        /// Created once per view model and handed to the currencies repository each time the
        /// Currencies query is built.
        /// </summary>
        private WorkingContext workingContext = new WorkingContext();

        /// <summary>
        /// Set by SetIds; every repository read in this class uses this list, so SetIds must run
        /// before any load or save.
        /// </summary>
        private List<int> productIds;

        public EditBaseListViewModel(IProductPricingRepository productPricingRepository, ICurrenciesRepository currenciesRepository)
        {
            this.productPricingRepository = productPricingRepository;
            this.currenciesRepository = currenciesRepository;

            this.saveCommand = new DelegateCommand(OnSaveEexecuted, CanExecuteSave);
            this.cancelCommand = new DelegateCommand(OnCancelEexecuted, CanExecuteCancel);
        }

        /// <summary>
        /// Ustawia ids produktów do pobrania cen
        /// </summary>
        /// <param name="productIds"></param>
        public void SetIds(List<int> productIds)
        {
            this.productIds = productIds;
            LoadEmptyPricingInfos(); //Ten kod jest potrzeby dlatego, że przy wielokrotnym odpaleniu view i viewmodel jest wykrzaczony obraz co wygląda słabo. ładuje dummy danymi
        }

        /// <summary>
        /// Base prices waiting to be written; BasePrice_PropertyChanged and OnSaveEexecuted fill
        /// it, and it is emptied after each save.
        /// </summary>
        private System.Collections.Generic.List<BasePrice> basePricesToSave = new List<BasePrice>();

        #region DialogResult
        /// <summary>
        /// Informuje dialog o zakończeniu działania i o dalszym postępowaniu
        /// Null- dialog pozostaje
        /// False-dialog zamkniety zmiany nie zapisane
        /// True-dialog zamkniety zmiany zapisane
        /// </summary>
        public bool? DialogResult
        {
            get { return dialogResult; }
            set
            {
                // The setter raises PropertyChanged even when the value is unchanged, so assigning
                // false twice notifies the view twice.
                this.dialogResult = value;
                OnPropertyChanged("DialogResult");
            }
        }
        #endregion

        #region Metody zapisu i wyszukiwania listy PricingInfo

        /// <summary>
        /// Przypisuje ceny do obiektu w wątku
        /// </summary>
        private void LoadPricingInfosAsync()
        {
            // Starts LoadPricingInfos as a task that is not awaited, so PricingInfos and
            // InProgress change from inside that task.
            Task task = new Task(() => { LoadPricingInfos(); });
            task.Start();
        }

        public List<PP> EmptypricingInfos { get; set; }

        private void LoadEmptyPricingInfos()
        {
            // Replaces the whole list with a single PP row whose Value is 0, so the property holds
            // exactly one entry after SetIds.
            List<PP> _pricingInfos = new List<PP>();
            _pricingInfos.Add(new PP() { Value = 0, Currency = "" });
            EmptypricingInfos = _pricingInfos;
        }

        private void BasePrice_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Value and Currency edits count, and each BasePrice instance is queued once:
            // editing the same price three times adds it once and sets IsDirty only on the first
            // edit.
            if (e.PropertyName == "Value" || e.PropertyName == "Currency")
            {
                if (!basePricesToSave.Contains((BasePrice)sender))
                {
                    basePricesToSave.Add((BasePrice)sender);
                    this.IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Przypisuje ceny do obiektu
        /// </summary>
        private void LoadPricingInfos()
        {
            try
            {
                // InProgress is raised before the repository call and cleared in finally, so a
                // failed load still clears the flag; ProgressStatus keeps its text.
                InProgress = true;
                ProgressStatus = "Ładowanie cen";

                PricingInfos = productPricingRepository.GetProductPricingInfos(productIds);
                foreach (ProductPricingInfo pricing in PricingInfos)
                {
                    // Every loaded base price and selling price gets a handler so later edits mark
                    // the form dirty; base prices are also queued for saving, selling prices only
                    // set IsDirty.
                    pricing.BasePrice.PropertyChanged += BasePrice_PropertyChanged;
                    foreach (SellingPrice sellingPrice in pricing.SellingPrices)
                    {
                        sellingPrice.PropertyChanged += SellingPrice_PropertyChanged;
                    }
                }
            }
            finally
            {
                InProgress = false;
            }
        }

        private void SellingPrice_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Selling price edits, including toggling IsConnectedWithBasePrice, mark the form
            // dirty but queue nothing, so OnSaveEexecuted writes no selling prices.
            if (e.PropertyName == "Value" || e.PropertyName == "Currency" || e.PropertyName == "IsConnectedWithBasePrice")
            {
                this.IsDirty = true;
            }
        }
        #endregion

        #region IsDirty

        private bool isDirty;

        /// <summary>
        /// Wskazuje czy w stosunku do początkowych danych w formularzu coś zostało zmienione
        /// Wynik IsDirty przekazujemy do obsługi programu modalnego
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return this.isDirty;
            }
            set
            {
                if (this.isDirty != value)
                {
                    this.isDirty = value;
                    OnPropertyChanged("IsDirty");
                    // Both commands are re-evaluated here, so the buttons' enabled state
                    // follows IsDirty.
                    this.saveCommand.RaiseCanExecuteChanged();
                    this.cancelCommand.RaiseCanExecuteChanged();
                }
            }
        }
        #endregion

        #region PricingInfos
        /// <summary>
        /// Kolekcja cenników
        /// </summary>
        private List<ProductPricingInfo> pricingInfos;
        public List<ProductPricingInfo> PricingInfos
        {
            get { return this.pricingInfos; }
            set
            {
                if (this.pricingInfos != value)
                {
                    this.pricingInfos = value;
                    OnPropertyChanged("PricingInfos");
                }
            }
        }

        #endregion

        #region Save, SaveCommand
        /// <summary>
        /// Value and currency written to each selected product's base price on save; these are
        /// public fields, so setting them raises no change notification.
        /// </summary>
        public decimal basePriceToSaveToALL;
        public string baseCurrencyToSaveToAll;
        private DelegateCommand saveCommand;
        /// <summary>
        /// Właściwość zwracająca command z save.
        /// </summary>
        public ICommand SaveCommand { get { return this.saveCommand; } }
        private bool? dialogResult;
        /// <summary>
        /// Builds a new query of active currencies on every read, using the shared workingContext.
        /// </summary>
        public IQueryable<Currency> Currencies { get { return currenciesRepository.GetIQueryable(workingContext).Where(c => c.IsActive == true); } }

        /// <summary>
        /// Wywołuje zapis w repo jeżeli IsDirty
        /// </summary>
        public void OnSaveEexecuted()
        {
            // Pricing infos are read from the repository rather than from PricingInfos, so the
            // save works even if PricingInfos was never loaded; for ids 4 and 9 with
            // basePriceToSaveToALL 12.50, both base prices get 12.50 and the save currency and
            // join any prices already queued.
            foreach (ProductPricingInfo pricingInfos in productPricingRepository.GetProductPricingInfos(productIds))
            {
                // The amount goes into the base price's public value field, while Currency is
                // assigned through its property.
                pricingInfos.BasePrice.value = basePriceToSaveToALL;
                pricingInfos.BasePrice.Currency = baseCurrencyToSaveToAll;
                basePricesToSave.Add(pricingInfos.BasePrice);
            }

            if (basePricesToSave != null)
            {
                foreach (BasePrice basePrice in basePricesToSave)
                {
                    productPricingRepository.SaveBasePrice(basePrice);
                }
            }

            // Emptying the queue and clearing IsDirty after the writes disables both commands
            // until the next edit; the dialog stays open because DialogResult is not set here.
            basePricesToSave.Clear();

            IsDirty = false;
        }
        /// <summary>
        /// Sprawdza czy Save jest dostępny.
        /// </summary>
        public bool CanExecuteSave()
        {
            return IsDirty;
        }

        #endregion

        #region Cancel, CancelCommand
        private DelegateCommand cancelCommand;
        /// <summary>
        /// Właściwość zwracająca command z Cancel
        /// </summary>
        public ICommand CancelCommand { get { return this.cancelCommand; } }

        /// <summary>
        /// Zamyka dialog bez zapisu zmian.
        /// </summary>
        public void OnCancelEexecuted()
        {
            this.DialogResult = false;
        }
        /// <summary>
        /// Command jest dostępny tylko wtedy, gdy coś zostało zmienione.
        /// </summary>
        /// <returns></returns>
        public bool CanExecuteCancel()
        {
            return IsDirty;
        }

        #endregion

        #region Informacja na Header
        /// <summary>
        /// Fixed header text for the dialog.
        /// </summary>
        public string HeaderInfo { get { return "Zmiana ceny bazowej dla wybranych towarów"; } }
        #endregion

        #region Progress

        private string _progressStatus;
        public string ProgressStatus
        {
            get { return _progressStatus; }
            set
            {
                if (value != _progressStatus)
                {
                    _progressStatus = value;
                    OnPropertyChanged(nameof(ProgressStatus));
                }
            }
        }
        private bool inProgress;
        public bool InProgress
        {
            get { return inProgress; }
            set
            {
                if (inProgress != value)
                {
                    inProgress = value;
                    OnPropertyChanged(nameof(InProgress));
                }
            }
        }
        #endregion
    }
}
