/*
 * Inverts BooleanToVisibilityConverter in both directions.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Selravik.Neon.Client.Presentation.Converters;

public class InverseBooleanToVisibilityConverter : IValueConverter
{
	private readonly BooleanToVisibilityConverter _converter = new BooleanToVisibilityConverter();

	public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		// Only a Collapsed result from the inner converter becomes Visible. Any other result
		// becomes Collapsed. Example: true gives Visible inside, so Collapsed is returned.
		return ((_converter.Convert(value, targetType, parameter, culture) as Visibility?) == Visibility.Collapsed) ? Visibility.Visible : Visibility.Collapsed;
	}

	public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
	{
		// A missing or non-bool inner result counts as false, so true is returned. Visible maps to
		// true inside and to false here.
		return !(_converter.ConvertBack(value, targetType, parameter, culture) as bool?).GetValueOrDefault();
	}
}
