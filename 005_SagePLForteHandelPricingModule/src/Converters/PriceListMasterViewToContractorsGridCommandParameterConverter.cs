using Sage.PL.Forte.Handel.Pricing.Module.Plugins.PriceList;
using System;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace Sage.PL.Forte.Handel.Pricing.Module.Converters
{
    /// <summary>
    /// Turns the bound master view into contractors command parameters; any other value is
    /// passed through unchanged.
    /// </summary>
    public class PriceListMasterViewToContractorsGridCommandParameterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is UserControl)
            {
                return new PriceListContractorsCommandParameters(value as UserControl);
            }
            return value;
        }

        /// <summary>
        /// One-way only: binding back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
