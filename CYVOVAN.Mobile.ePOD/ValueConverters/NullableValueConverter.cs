/*
 * Binding converter that turns a null source value into an empty string and passes anything else
 * through unchanged. Converting back throws, so it suits one-way bindings only.
 */
using System;
using System.Globalization;
using MvvmCross.Platform.Converters;

namespace CYVOVAN.Mobile.ePOD.ValueConverters
{
	class NullableValueConverter: IMvxValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value == null)
				return "";
			
			return value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
