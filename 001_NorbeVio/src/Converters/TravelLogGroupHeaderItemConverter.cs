/*
 * Returns the number of travel log items in a group as an int, or an empty string when the value
 * is not a sequence of TravelLogItemViewModel.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Collections.Generic;
using NorbeVio.Content.TravelLog;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    public class TravelLogGroupHeaderItemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var itemsCollection = value as IEnumerable<TravelLogItemViewModel>;

            if (itemsCollection == null)
            {
                return string.Empty;
            }

            // Count enumerates the sequence, so a lazy source is walked again on every conversion.
            return itemsCollection.Count();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
