/*
 * Reports whether a bound collection of Filter items holds at least one item, giving a bool for
 * bindings.
 */
using ZendeRia.Models.Classes.MockData;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Xamarin.Forms;

namespace ZendeRia.Converters
{
    public class ListCountToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ObservableCollection<Filter> collection = (value as ObservableCollection<Filter>);
            // A null value or any other type gives a null collection, and the lifted comparison
            // null > 0 is false.
            return collection?.Count > 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }
}
