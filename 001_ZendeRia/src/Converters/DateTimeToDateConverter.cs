/*
 * Binding converter that formats a DateTime with Constants.DATE_FORMAT in the invariant culture.
 * Null or any other type gives an empty string, and ConvertBack passes the value through
 * unchanged.
 */
using System;
using System.Globalization;
using ZendeRia.Utilities;
using Xamarin.Forms;

namespace ZendeRia.Converters
{
    public class DateTimeToDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is DateTime date ? date.ToString(Constants.DATE_FORMAT, CultureInfo.InvariantCulture) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
