/*
 * Lets a value converter be written straight into XAML as a markup extension; ProvideValue returns
 * a single T, created lazily.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

namespace Sage.PL.SODImport.Converters
{
    public abstract class ConverterMarkupExtension<T> : MarkupExtension, IValueConverter where T : class, new()
	{
		private static T _converter;

		public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);

		public abstract object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// The static field exists once per closed generic type, so each converter type shares
			// one cached instance across all its XAML uses.
			T converter = _converter;
			if (converter == null)
			{
				converter = new T();
				_converter = converter;
			}
			return converter;
		}
	}
}
