/*
 * Turns a group's item sequence into its count as a string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NorbeVio.Bll.Models;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    public class EventsGroupHeaderItemsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Covariance lets sequences of any reference type match here, but sequences of value
            // types such as List<int> do not and give an empty string.
            if (!(value is IEnumerable<object> events))
                return string.Empty;

            return events.Count().ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
