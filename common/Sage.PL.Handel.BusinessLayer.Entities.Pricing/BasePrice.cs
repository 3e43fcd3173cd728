using System.ComponentModel;

namespace Sage.PL.Handel.BusinessLayer.Entities.Pricing
{
    /// <summary>
    /// The base (purchase) price of a product, from which the linked selling prices are calculated.
    /// </summary>
    public class BasePrice : INotifyPropertyChanged
    {
        /// <summary>The price; setting the field directly raises no change notification.</summary>
        public decimal value;

        private string currency;

        public event PropertyChangedEventHandler PropertyChanged;

        public int ProductId { get; set; }

        public decimal Value
        {
            get => value;
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
                }
            }
        }

        /// <summary>The currency; empty for the company currency.</summary>
        public string Currency
        {
            get => currency;
            set
            {
                if (currency != value)
                {
                    currency = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Currency)));
                }
            }
        }
    }
}
