/*
 * Negates a boolean in both directions; null or any non-boolean counts as false and so gives true.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Same rule as Convert, so a true or false value comes back unchanged after a round
            // trip.
            return !(value is bool b && b);
        }
    }
}
