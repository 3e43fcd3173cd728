using System.ComponentModel;

namespace Sage.PL.Handel.BusinessLayer.Entities.Pricing
{
    /// <summary>
    /// A row of the bulk change of one selling price type: the new markup, margin, base-price link and
    /// VAT rate; null leaves that setting as it is.
    /// </summary>
    public class SellingPriceTypeChange : INotifyPropertyChanged
    {
        public bool? connectedWithBasePrice;
        public decimal? margin;
        public decimal? markUp;
        public int? vatRateID;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Id { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public bool IsGross { get; set; }

        /// <summary>The icon image of the price type.</summary>
        public object Icon { get; set; }

        public bool? ConnectedWithBasePrice
        {
            get => connectedWithBasePrice;
            set { connectedWithBasePrice = value; OnPropertyChanged(nameof(ConnectedWithBasePrice)); }
        }

        public decimal? Margin
        {
            get => margin;
            set { margin = value; OnPropertyChanged(nameof(Margin)); }
        }

        public decimal? MarkUp
        {
            get => markUp;
            set { markUp = value; OnPropertyChanged(nameof(MarkUp)); }
        }

        public int? VatRateID
        {
            get => vatRateID;
            set { vatRateID = value; OnPropertyChanged(nameof(VatRateID)); }
        }

        /// <summary>Takes the VAT rate chosen for all rows.</summary>
        public void Recalculate(int vatRateId)
        {
            VatRateID = vatRateId;
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
