using System;
using System.ComponentModel;

namespace Sage.PL.Handel.BusinessLayer.Entities.Pricing
{
    /// <summary>
    /// The selling price of a product for one selling price type, with its markup and margin over the
    /// base price and whether it follows the base price.
    /// </summary>
    public class SellingPrice : INotifyPropertyChanged
    {
        private decimal value;
        private string currency;
        private bool isConnectedWithBasePrice;
        private decimal markUp;
        private decimal margin;

        /// <summary>Whether the margin, not the markup, was set last and so drives the price.</summary>
        private bool isMarginDriven;

        public event PropertyChangedEventHandler PropertyChanged;

        public int ProductId { get; set; }

        public SellingPriceType Type { get; set; }

        /// <summary>The product's base price the selling price is calculated from.</summary>
        public BasePrice BasePrice { get; set; }

        /// <summary>The product's VAT rate in percent, used for gross price types.</summary>
        public decimal VatRate { get; set; }

        public decimal Value
        {
            get => value;
            set => Set(ref this.value, value, nameof(Value));
        }

        public string Currency
        {
            get => currency;
            set => Set(ref currency, value, nameof(Currency));
        }

        public bool IsConnectedWithBasePrice
        {
            get => isConnectedWithBasePrice;
            set => Set(ref isConnectedWithBasePrice, value, nameof(IsConnectedWithBasePrice));
        }

        /// <summary>Markup in percent of the base price.</summary>
        public decimal MarkUp
        {
            get => markUp;
            set
            {
                isMarginDriven = false;
                Set(ref markUp, value, nameof(MarkUp));
            }
        }

        /// <summary>Margin in percent of the net selling price.</summary>
        public decimal Margin
        {
            get => margin;
            set
            {
                isMarginDriven = true;
                Set(ref margin, value, nameof(Margin));
            }
        }

        /// <summary>
        /// For a price linked with the base price: the net price is the base price raised by the markup, or
        /// by the margin when that was set last; the other rate follows. A gross type adds the VAT rate.
        /// The price takes the base price's currency and is rounded to 2 places.
        /// </summary>
        public void RecalculatePricesFromBase()
        {
            if (!IsConnectedWithBasePrice || BasePrice == null)
            {
                return;
            }

            decimal basePrice = BasePrice.Value;
            decimal net;
            if (isMarginDriven)
            {
                net = margin < 100 ? basePrice / (1 - margin / 100) : 0;
                markUp = basePrice != 0 ? Math.Round((net - basePrice) / basePrice * 100, 2) : 0;
            }
            else
            {
                net = basePrice * (1 + markUp / 100);
                margin = net != 0 ? Math.Round((net - basePrice) / net * 100, 2) : 0;
            }

            decimal price = Type != null && Type.IsGross ? net * (1 + VatRate / 100) : net;
            Value = Math.Round(price, 2, MidpointRounding.AwayFromZero);
            Currency = BasePrice.Currency;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(MarkUp)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Margin)));
        }

        private void Set<T>(ref T field, T newValue, string propertyName)
        {
            if (!Equals(field, newValue))
            {
                field = newValue;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
