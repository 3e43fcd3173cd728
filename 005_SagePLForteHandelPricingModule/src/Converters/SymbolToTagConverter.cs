/*
 * Turns a bound symbol into the product tag whose Text matches the symbol's string form, for
 * one-way WPF binding. The tag list is loaded from TagService on first conversion and then shared
 * by every instance.
 */
using Sage.PL.HandelBusinessLayer.Services;
using Sage.PL.HandelBusinessLayer.ValueType;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Sage.PL.Forte.Handel.Pricing.Module.Converters
{
    public class SymbolToTagConverter : IValueConverter
    {
        static List<Tag> tags;
        private static List<Tag> Tags
        {
            get
            {
                // Tags are fetched only on first use and kept after that, so tags added later are
                // not seen.
                if (tags == null)
                {
                    tags = new TagService().GetProductTags();
                }
                return tags;
            }
        }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // Matching is exact and ordinal, and culture is ignored. An unknown symbol gives
                // null, just as a null value does.
                return Tags.Where(t => t.Text == value.ToString()).FirstOrDefault();
            }
            else
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only source-to-target binding is supported.
            throw new NotSupportedException();
        }
    }
}
