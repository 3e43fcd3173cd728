/*
 * Backs a dialog that changes markup, margin, base-price link and VAT rate for many products at
 * once. SetIds stores the product ids and starts background loads of the pricing infos and of the
 * per-type change rows. Between those two loads it reads the active selling price types and the
 * settings; the change rows are built from the selling price types. Edits to change rows are
 * queued and mark the form dirty. Save sets the chosen VAT rate, applies each queued row to the
 * matching selling prices, recalculates them from the base price and writes them, but only for
 * products whose lock TryLockProduct obtains; skipped products produce one message.
 */
namespace Sage.PL.Forte.Handel.Pricing.Module.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows.Input;

    using Microsoft.Practices.Prism.Commands;

    using Sage.PL.Common.Application;
    using Sage.PL.Common.Interfaces;
    using Sage.PL.Common.Wpf.ViewModel;
    using Sage.PL.Forte.Handel.Pricing.Module.Services;
    using Sage.PL.Handel.BusinessLayer.Entities;
    using Sage.PL.Handel.BusinessLayer.Entities.Pricing;
    using Sage.PL.Handel.Core.Interfaces.DTO.Products;
    using Sage.PL.Handel.Core.Interfaces.Repositories.Products;
    using Sage.PL.Handel.Interfaces.DTO.DbLocks;
    using Sage.PL.Handel.Interfaces.Enums.DbLocks;
    using Sage.PL.Handel.Interfaces.Repositories;
    using Sage.PL.Handel.Interfaces.Repositories.Pricing;
    using Sage.PL.HandelBusinessLayer.Entities;
    using System.ComponentModel;
    using System.Threading.Tasks;

    /// <summary>
    /// View model for the group markup, margin and VAT dialog; productIds, the save queues, the
    /// held locks and IsDirty are shared between the loaders, the change handlers and Save.
    /// </summary>
    public class EditMargeListViewModel : ViewModelBase
    {
        private IHmfSettingsRepository settingsRepository;
        private IProductPricingRepository productPricingRepository;
        private ISellingPriceTypesRepository sellingPriceTypesRepository;
        private IProductRepository productRepository;
        private IShowMessage showMessageService;
        private ProductSellingPricesService productSellingPricesService;
        private IVatRatesRepository vatRatesRepository;
        /// <summary>
        /// Passed to every lock request and release, so all locks taken here belong to this one
        /// context.
        /// </summary>
        private WorkingContext workingContext = new WorkingContext();

        private List<BasePrice> basePricesToSave = new List<BasePrice>();
        /// <summary>
        /// Change rows the user edited, each listed once; Save applies them in the order they were
        /// first edited.
        /// </summary>
        private List<SellingPriceTypeChange> sellingPriceTypeChangeToSave = new List<SellingPriceTypeChange>();
        private ObservableCollection<SellingPriceTypeChange> selectedItems = new ObservableCollection<SellingPriceTypeChange>();

        private List<int> productIds;

        public List<ProductPricingInfo> pricingInfos;
        public List<HmfSetting> HmfSettings { get; set; }
        public List<SellingPriceType> SellingTypes { get; set; }
        /// <summary>
        /// Locks currently held; it holds at most one per product id because TryLockProduct returns
        /// early when one exists, and ReleaseLocks hands them all back and empties it.
        /// </summary>
        List<IAppLock> locks = new List<IAppLock>();
        public List<SellingPriceTypeChange> sellingTypesChange;
        /// <summary>
        /// Selling prices recalculated during Save and then written; cleared after a save that
        /// completes.
        /// </summary>
        List<SellingPrice> sellingPricesToSave = new List<SellingPrice>();

        public EditMargeListViewModel(IProductPricingRepository productPricingRepository, ISellingPriceTypesRepository sellingPriceTypesRepository, ICurrenciesRepository currenciesRepository, IVatRatesRepository vatRatesRepository, IHmfSettingsRepository settingsRepository, ProductSellingPricesService productSellingPricesService, IShowMessage showMessageService, IProductRepository productRepository)
        {
            this.productPricingRepository = productPricingRepository;
            this.sellingPriceTypesRepository = sellingPriceTypesRepository;
            this.vatRatesRepository = vatRatesRepository;
            this.settingsRepository = settingsRepository;
            this.productSellingPricesService = productSellingPricesService;

            this.saveCommand = new DelegateCommand(OnSaveEexecuted, CanExecuteSave);
            this.cancelCommand = new DelegateCommand(OnCancelEexecuted, CanExecuteCancel);
            this.showMessageService = showMessageService;
            this.productRepository = productRepository;
        }

        /// <summary>
        /// Ustawia ids produktów do pobrania cen
        /// </summary>
        /// <param name="productIds"></param>
        public void SetIds(List<int> productIds)
        {
            this.productIds = productIds;
            LoadPricingInfosAsync();
            // SellingTypes is filled here, before the change-row task starts, because
            // LoadSellingTypesChange builds its rows from it; the pricing task started above runs
            // alongside these reads.
            SellingTypes = sellingPriceTypesRepository.GetActiveSelingPriceTypes();
            HmfSettings = settingsRepository.GetHmfSettingsList();

            LoadSellingTypesChangeAsync();
            
        }

        private void LoadSellingTypesChangeAsync()
        {
            // Started and not awaited, so SellingTypesChange is set and its handlers attached from
            // inside the task, possibly after the dialog is shown.
            Task task = new Task(() => { LoadSellingTypesChange(); });
            task.Start();
        }

        /// <summary>
        /// Przypisuje ceny do obiektu w wątku
        /// </summary>
        private void LoadPricingInfosAsync()
        {
            Task task = new Task(() => { LoadPricingInfos(); });
            task.Start();
        }

        private void LoadSellingTypesChange()
        {
            // Assigned through the property so the view is notified; the loop then reads the
            // backing field the setter just filled and attaches the handler to every row so edits
            // are tracked.
            SellingTypesChange = productSellingPricesService.GetSelingPriceChangeTypes(SellingTypes);

            foreach (SellingPriceTypeChange priceChange in sellingTypesChange)
            {
                priceChange.PropertyChanged += SellingTypesChange_PropertyChanged;
            }
        }

        /// <summary>
        /// Przypisuje ceny do obiektu
        /// </summary>
        private void LoadPricingInfos()
        {
            try
            {
                InProgress = true;
                ProgressStatus = "Ładowanie cen";

                // Only fills PricingInfos; Save does not use this list and reads the pricing infos
                // from the repository again.
                PricingInfos = productPricingRepository.GetProductPricingInfos(productIds);
            }
            finally
            {
                InProgress = false;
            }
        }
        
        private void BasePrice_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value" || e.PropertyName == "Currency")
            {
                if (!basePricesToSave.Contains((BasePrice)sender))
                {
                    basePricesToSave.Add((BasePrice)sender);
                    this.IsDirty = true;
                }
            }
        }

        private void SellingPrice_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Value" || e.PropertyName == "Currency" || e.PropertyName == "IsConnectedWithBasePrice")
            {
                if (!sellingPricesToSave.Contains((SellingPrice)sender))
                {
                    sellingPricesToSave.Add((SellingPrice)sender);
                    this.IsDirty = true;
                }
            }
        }

        private void SellingTypesChange_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Five property names count as edits, and a row is queued once: changing Margin and
            // then MarkUp on the same row leaves one entry and sets IsDirty on the first change
            // only.
            if (e.PropertyName == "Margin" ||e.PropertyName == "MarkUp" || e.PropertyName == "ConnectedWithBasePrice" || e.PropertyName == "CheckedVal" || e.PropertyName == "VatRateID")
            {
                if (!sellingPriceTypeChangeToSave.Contains((SellingPriceTypeChange)sender))
                {
                    sellingPriceTypeChangeToSave.Add((SellingPriceTypeChange)sender);
                    this.IsDirty = true;
                }
            }
        }

        public ObservableCollection<SellingPriceTypeChange> SelectedItems
        {
            get { return this.selectedItems;}
            set
            {
                if (this.selectedItems != value)
                {
                    this.selectedItems = value;
                    OnPropertyChanged("SelectedItems");
                }
            }
        }

        #region Metody i właściwości

        /// <summary>
        /// Kolekcja cenników
        /// </summary>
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

        public List<SellingPriceTypeChange> SellingTypesChange
        {
            get { return this.sellingTypesChange; }
            set
            {
                if (this.sellingTypesChange != value)
                {
                    this.sellingTypesChange = value;
                    OnPropertyChanged("SellingTypesChange");
                }
            }
        }

        #region DialogResult
        private bool? dialogResult;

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
                this.dialogResult = value;
                OnPropertyChanged("DialogResult");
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
                    this.saveCommand.RaiseCanExecuteChanged();
                    this.cancelCommand.RaiseCanExecuteChanged();
                }
            }
        }
        #endregion

        #region Save, SaveCommand
        private DelegateCommand saveCommand;
        /// <summary>
        /// Właściwość zwracająca command z save.
        /// </summary>
        public ICommand SaveCommand { get { return this.saveCommand; } }

        /// <summary>
        /// Wywołuje zapis w repo jeżeli IsDirty
        /// </summary>
        private void OnSaveEexecuted()
        {
            Save();
        }

        /// <summary>
        /// Returns true when this product is already locked here or a new optimistic-read lock is
        /// granted; returns false for an unknown or inactive product or a refused lock.
        /// </summary>
        public bool TryLockProduct(int productId)
        {
            // An existing lock is reused, so in Save two change rows over three products make six
            // calls but at most three lock requests.
            if (locks.Where(l => l.ResourceId == productId).Count() > 0)
            {
                return true;
            }

            // Only an active product with this id can be locked; a missing or inactive one returns
            // false without a lock request, and Save counts it as skipped, the same as a product
            // locked by another user.
            ProductsShort product = productRepository.GetProductsShortIQueryable().Where(p => p.Id == productId && p.IsActive == true).FirstOrDefault();

            if (product == null)
            {
                return false;
            }

            IAppLock appLock = productPricingRepository.GetProductLock(workingContext, productId, LockModes.OptimisticRead);
            // A null lock means the repository did not grant it; only granted locks are kept, so
            // ReleaseLocks returns exactly those.
            if (appLock != null)
            {
                locks.Add(appLock);
                return true;
            }

            return false;
        }

        private void ReleaseLocks()
        {
            productPricingRepository.ReleaseProductLocks(workingContext, locks);
            locks.Clear();
        }

        /// <summary>
        /// VAT rate to set on every product on save; 0 means the VAT step is skipped.
        /// </summary>
        public int VatRateId;
        /// <summary>
        /// Set whenever a product is skipped for lack of a lock; checked in finally to show the
        /// message, and reset after a save that completes.
        /// </summary>
        public bool AreThereAnyProductsLocks;
        public void Save()
        {
            try
            {
                InProgress = true;
                ProgressStatus = "Przeliczanie cen";


                // Each product is locked before its VAT rate is written; a product that cannot be
                // locked keeps its rate and sets the skip flag, and the loop goes on with the
                // rest.
                if (VatRateId != 0)
                {
                    foreach (int productId in productIds)
                    {
                        if (TryLockProduct(productId))
                        {
                            productPricingRepository.SetProductVatRate(productId, VatRateId);
                        }
                        else
                        {
                            AreThereAnyProductsLocks = true;
                        }
                    }
                }
                
                //Realese locks
                if (sellingPricesToSave.Count <= 0 && locks.Count > 0)
                {
                    ReleaseLocks();
                }

                //Pobiera produkty metodami zoptymizowanymi pod wydajność i przelicza ceny wg zmian narzutu/marży.
                if (sellingPriceTypeChangeToSave.Count > 0)
                {
                    //zamyka locki jezeli VAT tez byl zmieniany
                    if (locks.Count > 0)
                    {
                        // The locks taken for VAT are released, so the loop below requests locks
                        // again starting from an empty list.
                        ReleaseLocks();
                    }

                    // Pricing infos are read again for all product ids; a null result skips the
                    // recalculation, but whatever is already in the selling price queue is still
                    // written.
                    List<ProductPricingInfo> pricings = productPricingRepository.GetProductPricingInfos(productIds);

                    if (pricings != null)
                    {
                        foreach (SellingPriceTypeChange selll in sellingPriceTypeChangeToSave)
                        {
                            // Rows form the outer loop and products the inner one, so each row is
                            // applied to every locked product; a product refused for one row is
                            // tried again for the next row and sets the skip flag each time.
                            foreach (ProductPricingInfo pricing in pricings)
                            {
                                if (TryLockProduct(pricing.ProductId))
                                {
                                    // Only selling prices whose type id equals the row's id are
                                    // changed.
                                    foreach (SellingPrice sp in pricing.SellingPrices.Where(w => w.Type.Id == selll.Id))
                                    {
                                        // A null field in a row means no change: a row with MarkUp
                                        // 20 and Margin null sets only MarkUp, keeps the link flag
                                        // as it was, then recalculates the price from the base
                                        // price.
                                        if (selll.ConnectedWithBasePrice != null)
                                        {
                                            sp.IsConnectedWithBasePrice = (bool)selll.ConnectedWithBasePrice;
                                        }
                                        if (selll.MarkUp != null)
                                        {
                                            sp.MarkUp = Convert.ToDecimal(selll.MarkUp);
                                        }
                                        if (selll.Margin != null)
                                        {
                                            sp.Margin = Convert.ToDecimal(selll.Margin);
                                        }
                                        sp.RecalculatePricesFromBase();
                                        // Each recalculated price is queued; the writes happen
                                        // only after all rows have been applied.
                                        sellingPricesToSave.Add(sp); }
                                }
                                else
                                {
                                    AreThereAnyProductsLocks = true;
                                }
                            } 
                        }
                    }

                    if (sellingPricesToSave != null)
                    {
                        foreach (SellingPrice sellingPrice in sellingPricesToSave)
                        {
                            productPricingRepository.SaveSellingPrice(sellingPrice);
                        }
                    }
                }
            }
            finally
            {
                // Shown in finally, so the message appears even if a step above throws, and only
                // once no matter how many products were skipped.
                if (AreThereAnyProductsLocks)
                {
                    showMessageService.ShowMessage("Niektóre towary zostały pominięte ponieważ zostały pobrane do edycji przez innego użytkownika \n", null);
                }

                InProgress = false;
            }

            // These steps run only when the try block completes without an exception: the locks
            // are released, the selling price queue and the flags are reset, and the cancel
            // command's handler sets DialogResult to false to close the dialog.
            ReleaseLocks();
            sellingPricesToSave.Clear();

            IsDirty = false;
            AreThereAnyProductsLocks = false;
            cancelCommand.Execute();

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

        #region VAT
        /// <summary>
        /// Rebuilt from GetAll on every read; only active rates are kept, ordered by OrderNumber.
        /// </summary>
        public IQueryable<VatRate> VatRate { get { return vatRatesRepository.GetAll().Where(c => c.IsActive == true).AsQueryable().OrderBy(v => v.OrderNumber); } }
        #endregion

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

        #region Informacja na Header
        public string HeaderInfo { get { return "Grupowa zmiana narzutów/marży oraz stawek VAT dla wybranych towarów"; } }
        #endregion
    }
}
