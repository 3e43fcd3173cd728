/*
 * Holds which price-list columns are shown, with two independent column sets: one for products and
 * one for product kinds. Each set lists options per selling price type and exposes three-state
 * summaries of the visibility, price and currency flags. Reading a summary inspects all options in
 * the set, and writing true or false copies that value into each option, whose own setter then
 * notifies the view.
 */
namespace Sage.PL.Forte.Handel.Pricing.Module.Views.PriceLists
{
    using Sage.PL.Common.Wpf.ViewModel;
    using Sage.PL.Forte.Handel.Pricing.Module.ViewModels;
    using System.Collections.Generic;
    using System.Linq;

    public class PriceListMasterViewOptions
    {
        public PriceColumnsViewOptions ProductPriceColumnsViewOptions { get; set; } = new PriceColumnsViewOptions();

        public PriceColumnsViewOptions ProductKindPriceColumnsViewOptions { get; set; } = new PriceColumnsViewOptions();
    }

    public class PriceColumnsViewOptions
    {
        private bool IsProductShortcutVisible { get; set; } = true;

        private bool IsProductNameVisible { get; set; } = true;

        public List<PriceColumnViewOption> PriceColumnViewOptions { get; set; } = new List<PriceColumnViewOption>();

        /// <summary>
        /// True when every option is visible, null when only some are, false when none are; an
        /// empty list gives true because All is true on an empty sequence. Flags true, false, true
        /// give null.
        /// </summary>
        public bool? IsVisible
        {
            get
            {
                if (PriceColumnViewOptions.All(o => o.IsVisible))
                {
                    return true;
                }

                if (PriceColumnViewOptions.Any(o => o.IsVisible))
                {
                    return null;
                }

                return false;
            }

            // Writing null leaves the options unchanged; true or false is copied into each option,
            // which raises its own change event, while this class raises none for the summary.
            set
            {
                if (value.HasValue)
                {
                    this.PriceColumnViewOptions.ForEach(o => o.IsVisible = value.Value);
                }
            }
        }

        /// <summary>
        /// Same three-state rule as IsVisible, applied to the price flags.
        /// </summary>
        public bool? IsPriceVisible
        {
            get
            {
                if (PriceColumnViewOptions.All(o => o.IsPriceVisible))
                {
                    return true;
                }

                if (PriceColumnViewOptions.Any(o => o.IsPriceVisible))
                {
                    return null;
                }

                return false;
            }

            set
            {
                if (value.HasValue)
                {
                    this.PriceColumnViewOptions.ForEach(o => o.IsPriceVisible = value.Value);
                }
            }
        }

        /// <summary>
        /// Same three-state rule, applied to the currency flags.
        /// </summary>
        public bool? IsCurrencyVisible
        {
            get
            {
                if (PriceColumnViewOptions.All(o => o.IsCurrencyVisible))
                {
                    return true;
                }

                if (PriceColumnViewOptions.Any(o => o.IsCurrencyVisible))
                {
                    return null;
                }

                return false;
            }

            set
            {
                if (value.HasValue)
                {
                    this.PriceColumnViewOptions.ForEach(o => o.IsCurrencyVisible = value.Value);
                }
            }
        }
    }

    /// <summary>
    /// Column options for one selling price type; each flag starts true and its setter notifies
    /// only on an actual change, so setting the same value again raises nothing.
    /// </summary>
    public class PriceColumnViewOption : ViewModelBase
    {
        private bool isVisible = true;
        private bool isPriceVisible = true;
        private bool isCurrencyVisible = true;

        public int SellingPriceTypeId { get; set; }

        public string SellingPriceTypeName { get; set; }

        public bool IsVisible
        {
            get
            {
                return this.isVisible;
            }

            set
            {
                if (this.isVisible != value)
                {
                    this.isVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }

        public bool IsPriceVisible
        {
            get
            {
                return this.isPriceVisible;
            }

            set
            {
                if (this.isPriceVisible != value)
                {
                    this.isPriceVisible = value;
                    OnPropertyChanged("IsPriceVisible");
                }
            }
        }

        public bool IsCurrencyVisible
        {
            get
            {
                return this.isCurrencyVisible;
            }

            set
            {
                if (this.isCurrencyVisible != value)
                {
                    this.isCurrencyVisible = value;
                    OnPropertyChanged("IsCurrencyVisible");
                }
            }
        }
    }
}
