/*
 * Holds the column-visibility choices for the price list grid as bindable view-model state. It
 * covers fixed flags for the product, product info, rounding and base price columns, plus one
 * SellingPriceColumnViewOption per selling price type. Band flags are computed on read from
 * backing fields, so each setter that feeds a band also calls OnPropertyChanged for that band. The
 * tri-state properties such as IsVisible summarise all options on read and push a non-null value
 * to each option on write. Options must be registered through AddSellingPriceTypeColumnViewOption,
 * whose subscription forwards each option's change notification under the same name; that
 * forwarding is how the summaries get refreshed.
 */
using DevExpress.Xpf.Grid;
using Sage.PL.Common.Wpf.ViewModel;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Sage.PL.Forte.Handel.Pricing.Module
{
    public class EditPriceListViewOptions : ViewModelBase
    {
        /// <summary>
        /// True while either product column is shown. Both flags start true and each setter turns
        /// the other one back on when it is switched off, so through these setters the pair never
        /// reaches false/false and this reads true.
        /// </summary>
        public bool IsProductBandVisible
        {
            get
            {
                return isProductShortcutVisible || isProductNameVisible;
            }
        }

        /// <summary>
        /// Starts true like the name flag, so both product columns show by default.
        /// </summary>
        private bool isProductShortcutVisible = true;
        public bool IsProductShortcutVisible
        {
            get
            {
                return isProductShortcutVisible;
            }
            set
            {
                if (isProductShortcutVisible != value)
                {
                    isProductShortcutVisible = value;

                    // Switching the shortcut off forces the name on. Example: with name false,
                    // setting shortcut false stores false, then IsProductNameVisible = true stores
                    // true and notifies; that setter doesn't call back here, because it only
                    // reacts to false.
                    if (!value)
                    {
                        IsProductNameVisible = true;
                    }

                    // These notifications come after the cross-setter call, so both fields are
                    // settled when the band is re-read.
                    OnPropertyChanged(nameof(IsProductShortcutVisible));
                    OnPropertyChanged(nameof(IsProductBandVisible));
                }
            }
        }

        private bool isProductNameVisible = true;
        public bool IsProductNameVisible
        {
            get
            {
                return isProductNameVisible;
            }
            set
            {
                if (isProductNameVisible != value)
                {
                    isProductNameVisible = value;

                    // Mirror of the shortcut rule; the call back into IsProductShortcutVisible
                    // only ever passes true, so the two setters cannot loop.
                    if (!value)
                    {
                        IsProductShortcutVisible = true;
                    }

                    OnPropertyChanged(nameof(IsProductNameVisible));
                    OnPropertyChanged(nameof(IsProductBandVisible));
                }
            }
        }

        /// <summary>
        /// ORs seven flags that all default to false, so the info band starts hidden and appears
        /// once any one of them is set. Each of those setters also notifies this name;
        /// IsRoundingVisible is not part of it.
        /// </summary>
        public bool IsProductInfoBandVisible
        {
            get
            {
                return
                    isProductKindVisible ||
                    isCatalogVisible ||
                    isTagVisible ||
                    isBarcodeVisible ||
                    isVatRateVisible ||
                    isPKWiUVisible ||
                    isFkAccountVisible;
            }
        }

        private bool isProductKindVisible;
        public bool IsProductKindVisible
        {
            get
            {
                return isProductKindVisible;
            }
            set
            {
                if (isProductKindVisible != value)
                {
                    isProductKindVisible = value;
                    OnPropertyChanged(nameof(IsProductKindVisible));
                    OnPropertyChanged(nameof(IsProductInfoBandVisible));
                }
            }
        }

        private bool isCatalogVisible;
        public bool IsCatalogVisible
        {
            get
            {
                return isCatalogVisible;
            }
            set
            {
                if (isCatalogVisible != value)
                {
                    isCatalogVisible = value;
                    OnPropertyChanged(nameof(IsCatalogVisible));
                    OnPropertyChanged(nameof(IsProductInfoBandVisible));
                }
            }
        }

        private bool isTagVisible;
        public bool IsTagVisible
        {
            get
            {
                return isTagVisible;
            }
            set
            {
                if (isTagVisible != value)
                {
                    isTagVisible = value;
                    OnPropertyChanged(nameof(IsTagVisible));
                    OnPropertyChanged(nameof(IsProductInfoBandVisible));
                }
            }
        }

        private bool isPKWiUVisible;
        public bool IsPKWiUVisible
        {
            get
            {
                return isPKWiUVisible;
            }
            set
            {
                if (isPKWiUVisible != value)
                {
                    isPKWiUVisible = value;
                    OnPropertyChanged(nameof(IsPKWiUVisible));
                    OnPropertyChanged(nameof(IsProductInfoBandVisible));
                }
            }
        }

        private bool isBarcodeVisible;
        public bool IsBarcodeVisible
        {
            get
            {
                return isBarcodeVisible;
            }
            set
            {
                if (isBarcodeVisible != value)
                {
                    isBarcodeVisible = value;
                    OnPropertyChanged(nameof(IsBarcodeVisible));
                    OnPropertyChanged(nameof(IsProductInfoBandVisible));
                }
            }
        }

        private bool isVatRateVisible;
        public bool IsVatRateVisible
        {
            get
            {
                return isVatRateVisible;
            }
            set
            {
                if (isVatRateVisible != value)
                {
                    isVatRateVisible = value;
                    OnPropertyChanged(nameof(IsVatRateVisible));
                    OnPropertyChanged(nameof(IsProductInfoBandVisible));
                }
            }
        }

        private bool isFkAccountVisible;
        public bool IsFkAccountVisible
        {
            get
            {
                return isFkAccountVisible;
            }
            set
            {
                if (isFkAccountVisible != value)
                {
                    isFkAccountVisible = value;
                    OnPropertyChanged(nameof(IsFkAccountVisible));
                    OnPropertyChanged(nameof(IsProductInfoBandVisible));
                }
            }
        }

        private bool isRoundingVisible;
        public bool IsRoundingVisible
        {
            get
            {
                return isRoundingVisible;
            }
            set
            {
                if (isRoundingVisible != value)
                {
                    isRoundingVisible = value;
                    // Rounding feeds no band, so only its own name is notified.
                    OnPropertyChanged(nameof(IsRoundingVisible));
                }
            }
        }

        /// <summary>
        /// Both inputs default to true, so the band starts visible and hides only when value and
        /// currency are both off.
        /// </summary>
        public bool IsBasePriceBandVisible
        {
            get
            {
                return isBasePriceValueVisible || isBasePriceCurrencyVisible;
            }
        }

        /// <summary>
        /// Defaults to Left, so IsBasePriceFixed starts true.
        /// </summary>
        private FixedStyle basePriceFixedStyle = FixedStyle.Left;
        public FixedStyle BasePriceFixedStyle
        {
            get
            {
                return basePriceFixedStyle;
            }
            set
            {
                if (basePriceFixedStyle != value)
                {
                    basePriceFixedStyle = value;
                    OnPropertyChanged(nameof(BasePriceFixedStyle));
                    // IsBasePriceFixed has no field of its own, so its notification is raised
                    // here, which also covers writes made through it.
                    OnPropertyChanged(nameof(IsBasePriceFixed));
                }
            }
        }

        public bool IsBasePriceFixed
        {
            get
            {
                // Any style other than None counts as fixed, so Right also reads true.
                return BasePriceFixedStyle != FixedStyle.None;
            }

            set
            {
                // True always maps to Left and false to None, so writing true while the style is
                // Right changes it to Left.
                if (value)
                {
                    BasePriceFixedStyle = FixedStyle.Left;
                }
                else
                {
                    BasePriceFixedStyle = FixedStyle.None;
                }
            }
        }

        private bool isBasePriceValueVisible = true;
        public bool IsBasePriceValueVisible
        {
            get
            {
                return isBasePriceValueVisible;
            }
            set
            {
                if (isBasePriceValueVisible != value)
                {
                    isBasePriceValueVisible = value;
                    OnPropertyChanged(nameof(IsBasePriceValueVisible));
                    OnPropertyChanged(nameof(IsBasePriceBandVisible));
                }
            }
        }

        private bool isBasePriceCurrencyVisible = true;
        public bool IsBasePriceCurrencyVisible
        {
            get
            {
                return isBasePriceCurrencyVisible;
            }
            set
            {
                if (isBasePriceCurrencyVisible != value)
                {
                    isBasePriceCurrencyVisible = value;
                    OnPropertyChanged(nameof(IsBasePriceCurrencyVisible));
                    OnPropertyChanged(nameof(IsBasePriceBandVisible));
                }
            }
        }

        /// <summary>
        /// Three-way summary over all options: true when every option is visible, null when only
        /// some are, false when none are. An empty list gives true, since All holds on no items.
        /// Example: three options with IsVisible true, false, true → All fails, Any holds → null.
        /// </summary>
        public bool? IsVisible
        {
            get
            {
                if (SellingPriceColumnViewOptions.All(o => o.IsVisible))
                {
                    return true;
                }

                if (SellingPriceColumnViewOptions.Any(o => o.IsVisible))
                {
                    return null;
                }

                return false;
            }
            set
            {
                // Null, the indeterminate state, is ignored; true or false is written to each
                // option. No notification is raised here directly. Each option that actually
                // changes raises IsVisible, and the forwarding handler re-raises it on this
                // object, once per changed option.
                if (value != null)
                {
                    sellingPriceColumnViewOptions.ForEach(o => o.IsVisible = value.Value);
                }
            }
        }

        /// <summary>
        /// Same three-way rule as IsVisible, applied to each option's IsConnectionVisible; writing
        /// true also runs each option's connection index adjustment.
        /// </summary>
        public bool? IsConnectionVisible
        {
            get
            {
                if (SellingPriceColumnViewOptions.All(o => o.IsConnectionVisible))
                {
                    return true;
                }

                if (SellingPriceColumnViewOptions.Any(o => o.IsConnectionVisible))
                {
                    return null;
                }

                return false;
            }
            set
            {
                if (value != null)
                {
                    sellingPriceColumnViewOptions.ForEach(o => o.IsConnectionVisible = value.Value);
                }
            }
        }

        /// <summary>
        /// The margin, markup, price and currency summaries follow the same all/any/none rule and
        /// null-ignoring setter as IsVisible.
        /// </summary>
        public bool? IsMarginVisible
        {
            get
            {
                if (SellingPriceColumnViewOptions.All(o => o.IsMarginVisible))
                {
                    return true;
                }

                if (SellingPriceColumnViewOptions.Any(o => o.IsMarginVisible))
                {
                    return null;
                }

                return false;
            }
            set
            {
                if (value != null)
                {
                    sellingPriceColumnViewOptions.ForEach(o => o.IsMarginVisible = value.Value);
                }
            }
        }

        public bool? IsMarkupVisible
        {
            get
            {
                if (SellingPriceColumnViewOptions.All(o => o.IsMarkupVisible))
                {
                    return true;
                }

                if (SellingPriceColumnViewOptions.Any(o => o.IsMarkupVisible))
                {
                    return null;
                }

                return false;
            }
            set
            {
                if (value != null)
                {
                    sellingPriceColumnViewOptions.ForEach(o => o.IsMarkupVisible = value.Value);
                }
            }
        }

        public bool? IsPriceVisible
        {
            get
            {
                if (SellingPriceColumnViewOptions.All(o => o.IsPriceVisible))
                {
                    return true;
                }

                if (SellingPriceColumnViewOptions.Any(o => o.IsPriceVisible))
                {
                    return null;
                }

                return false;
            }
            set
            {
                if (value != null)
                {
                    sellingPriceColumnViewOptions.ForEach(o => o.IsPriceVisible = value.Value);
                }
            }
        }

        public bool? IsCurrencyVisible
        {
            get
            {
                if (SellingPriceColumnViewOptions.All(o => o.IsCurrencyVisible))
                {
                    return true;
                }

                if (SellingPriceColumnViewOptions.Any(o => o.IsCurrencyVisible))
                {
                    return null;
                }

                return false;
            }
            set
            {
                if (value != null)
                {
                    sellingPriceColumnViewOptions.ForEach(o => o.IsCurrencyVisible = value.Value);
                }
            }
        }

        /// <summary>
        /// Readonly and only grown through AddSellingPriceTypeColumnViewOption; nothing here
        /// removes items or unsubscribes from them.
        /// </summary>
        private readonly List<SellingPriceColumnViewOption> sellingPriceColumnViewOptions = new List<SellingPriceColumnViewOption>();

        /// <summary>
        /// Returns the list itself, not a copy, typed as IEnumerable.
        /// </summary>
        public IEnumerable<SellingPriceColumnViewOption> SellingPriceColumnViewOptions
        {
            get
            {
                return sellingPriceColumnViewOptions;
            }
        }

        /// <summary>
        /// Subscribes to the option's PropertyChanged before adding it, so the summaries follow its
        /// later changes. Adding raises no notification, so bindings to the summaries re-read only
        /// when some option changes afterwards. Adding the same instance twice subscribes twice and
        /// lists it twice, doubling its forwarded notifications.
        /// </summary>
        public void AddSellingPriceTypeColumnViewOption(SellingPriceColumnViewOption sellingPriceTypeColumnViewOption)
        {
            sellingPriceTypeColumnViewOption.PropertyChanged += SellingPriceTypeColumnViewOption_PropertyChanged;
            sellingPriceColumnViewOptions.Add(sellingPriceTypeColumnViewOption);
        }

        /// <summary>
        /// Re-raises the option's property name unchanged on this object. Names like IsVisible or
        /// IsMarginVisible match the summary properties here, so their bindings refresh. Index
        /// names such as ConnectionVisibleIndex are forwarded too, though no property here has that
        /// name.
        /// </summary>
        private void SellingPriceTypeColumnViewOption_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }
    }

    /// <summary>
    /// Visibility flags for one selling price type: the whole group plus the connection, margin,
    /// markup, price and currency columns, the last five each paired with an int index. Flags start
    /// true and indexes start at 0.
    /// </summary>
    public class SellingPriceColumnViewOption : ViewModelBase
    {
        /// <summary>
        /// Plain auto-properties; changing them raises no notification.
        /// </summary>
        public int SellingPriceTypeId { get; set; }
        public string SellingPriceTypeName { get; set; }

        private bool isVisible = true;
        public bool IsVisible
        {
            get
            {
                return isVisible;
            }
            set
            {
                if (isVisible != value)
                {
                    isVisible = value;
                    OnPropertyChanged(nameof(IsVisible));
                }
            }
        }

        private bool isConnectionVisible = true;
        public bool IsConnectionVisible
        {
            get
            {
                return isConnectionVisible;
            }
            set
            {
                if (isConnectionVisible != value)
                {
                    isConnectionVisible = value;

                    // Only turning the connection on adjusts indexes: ConnectionVisibleIndex
                    // becomes the smallest of the five, its own included. Example: connection 3,
                    // margin 1, markup 2, price 4, currency 5 → connection becomes 1. With all at
                    // the default 0 nothing changes. Other indexes are left alone, so two columns
                    // can then share a value.
                    if (value)
                    {
                        var indexes = new List<int>
                        {
                            ConnectionVisibleIndex,
                            MarginVisibleIndex,
                            MarkupVisibleIndex,
                            PriceVisibleIndex,
                            CurrencyVisibleIndex
                        };

                        ConnectionVisibleIndex = indexes.Min();
                    }

                    // Raised after the index update, so a handler reacting to IsConnectionVisible
                    // already sees the new ConnectionVisibleIndex.
                    OnPropertyChanged(nameof(IsConnectionVisible));
                }
            }
        }

        private int connectionVisibleIndex;
        public int ConnectionVisibleIndex
        {
            get
            {
                return connectionVisibleIndex;
            }
            set
            {
                if (connectionVisibleIndex != value)
                {
                    connectionVisibleIndex = value;
                    OnPropertyChanged(nameof(ConnectionVisibleIndex));
                }
            }
        }

        private bool isMarginVisible = true;
        public bool IsMarginVisible
        {
            get
            {
                return isMarginVisible;
            }
            set
            {
                if (isMarginVisible != value)
                {
                    isMarginVisible = value;
                    OnPropertyChanged(nameof(IsMarginVisible));
                }
            }
        }

        private int marginVisibleIndex;
        public int MarginVisibleIndex
        {
            get
            {
                return marginVisibleIndex;
            }
            set
            {
                if (marginVisibleIndex != value)
                {
                    marginVisibleIndex = value;
                    OnPropertyChanged(nameof(MarginVisibleIndex));
                }
            }
        }

        private bool isMarkupVisible = true;
        public bool IsMarkupVisible
        {
            get
            {
                return isMarkupVisible;
            }
            set
            {
                if (isMarkupVisible != value)
                {
                    isMarkupVisible = value;
                    OnPropertyChanged(nameof(IsMarkupVisible));
                }
            }
        }

        private int markupVisibleIndex;
        public int MarkupVisibleIndex
        {
            get
            {
                return markupVisibleIndex;
            }
            set
            {
                if (markupVisibleIndex != value)
                {
                    markupVisibleIndex = value;
                    OnPropertyChanged(nameof(MarkupVisibleIndex));
                }
            }
        }

        private bool isPriceVisible = true;
        public bool IsPriceVisible
        {
            get
            {
                return isPriceVisible;
            }
            set
            {
                if (isPriceVisible != value)
                {
                    isPriceVisible = value;
                    OnPropertyChanged(nameof(IsPriceVisible));
                }
            }
        }

        private int priceVisibleIndex;
        public int PriceVisibleIndex
        {
            get
            {
                return priceVisibleIndex;
            }
            set
            {
                if (priceVisibleIndex != value)
                {
                    priceVisibleIndex = value;
                    OnPropertyChanged(nameof(PriceVisibleIndex));
                }
            }
        }

        private bool isCurrencyVisible = true;
        public bool IsCurrencyVisible
        {
            get
            {
                return isCurrencyVisible;
            }
            set
            {
                if (isCurrencyVisible != value)
                {
                    isCurrencyVisible = value;
                    OnPropertyChanged(nameof(IsCurrencyVisible));
                }
            }
        }

        private int currencyVisibleIndex;
        public int CurrencyVisibleIndex
        {
            get
            {
                return currencyVisibleIndex;
            }
            set
            {
                if (currencyVisibleIndex != value)
                {
                    currencyVisibleIndex = value;
                    OnPropertyChanged(nameof(CurrencyVisibleIndex));
                }
            }
        }

        private bool? dialogResult;
        public bool? DialogResult
        {
            get
            {
                return dialogResult;
            }
            // Unlike the other setters there is no equality check, so assigning the same value
            // still raises DialogResult.
            set
            {
                dialogResult = value;
                OnPropertyChanged(nameof(DialogResult));
            }
        }
    }
}
