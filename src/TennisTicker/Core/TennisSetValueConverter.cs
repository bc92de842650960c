/*
 * Turns an int into text for binding, with -1 shown as an empty string; for example, 6 gives "6".
 */
using Cirrious.CrossCore.Converters;
using System.Globalization;
using System;
using VallaNia.TennisTicker.Core.Model;

namespace VallaNia.TennisTicker.Core
{
	public class TennisSetValueConverter : MvxValueConverter<int, string>
	{
		protected override string Convert (int value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value != -1) {
				return value.ToString();
			}
			return string.Empty;
		}
	}
}
