using Sage.PL.Handel.BusinessLayer.Entities.Pricing;
using Sage.PL.Common.Wpf.Attributes;
using Sage.PL.Common.Wpf.ViewModel;

namespace Sage.PL.Forte.Handel.Pricing.Module.ViewModels.PriceLists
{
    /// <summary>
    /// Przechowuje informację o cenie sprzedaży towaru lub grupy towarowej.
    /// </summary>
    public class PriceListPriceViewModel : DirtyCheckViewModel
    {
        /// <summary>
        /// Type has no DirtyCheck attribute, so changing it does not mark the entry as edited; only
        /// Value and Currency do.
        /// </summary>
        private SellingPriceType type;

        /// <summary>
        /// Pobiera lub ustawia typ ceny sprzedaży.
        /// </summary>
        public SellingPriceType Type
        {
            get => type;
            set
            {
                if (type != value)
                {
                    type = value;
                    OnPropertyChanged("Type");
                }
            }
        }

        private decimal value;

        /// <summary>
        /// Pobiera lub ustawia wartość ceny sprzedaży.
        /// </summary>
        [DirtyCheck]
        public decimal Value
        {
            get => value;
            set
            {
                // The equality guard keeps a reload of identical prices from raising
                // PropertyChanged and marking the entry dirty.
                if (this.value != value)
                {
                    this.value = value;
                    OnPropertyChanged("Value");
                }
            }
        }

        private string currency;

        /// <summary>
        /// Pobiera lub ustawia symbol waluty ceny sprzedaży. 
        /// </summary>
        [DirtyCheck]
        public string Currency
        {
            get => currency;
            set
            {
                // Ordinal string comparison, so a symbol differing only in letter case counts as a
                // change.
                if(currency != value)
                {
                    currency = value;
                    OnPropertyChanged("Currency");
                }
            }
        }
    }
}
