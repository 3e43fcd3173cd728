/*
 * Converts a bool to Visible or Collapsed for WPF bindings, with the mapping flipped when the
 * converter parameter is the string Inverted; ConvertBack returns null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Sage.PL.SODImport.Converters
{
    [ValueConversion(typeof(Boolean), typeof(Visibility))]
	public class InvertableBooleanToVisibilityConverter : ConverterMarkupExtension<InvertableBooleanToVisibilityConverter>
	{
		private enum Parameters
		{
			Normal,
			Inverted
		}

		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			bool flag = (bool)value;
			// parameter must be the text Normal or Inverted, matched case-sensitively, or
			// Enum.Parse throws; for example, true with Inverted gives Collapsed.
			if ((Parameters)Enum.Parse(typeof(Parameters), (string)parameter) == Parameters.Inverted)
			{
				return (!flag) ? Visibility.Visible : Visibility.Collapsed;
			}
			return flag ? Visibility.Visible : Visibility.Collapsed;
		}

		public override object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return null;
		}
	}
}
