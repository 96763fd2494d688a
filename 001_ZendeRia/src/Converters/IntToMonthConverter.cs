/*
 * Binding converter that turns a month number from 1 to 12 into its invariant-culture English
 * name, so 3 gives March. Out-of-range numbers and non-integers pass through unchanged, as does
 * ConvertBack.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace ZendeRia.Converters
{
    public class IntToMonthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int month && month >= 1 && month <= 12)
                return DateTimeFormatInfo.InvariantInfo.GetMonthName(month);
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
