/*
 * Flips the sign of a double in both directions, so 2.5 gives -2.5; any other value, an int or
 * null included, gives 0.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    public class NegateDoubleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is double d ? -d : 0d;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is double d ? -d : 0d;
        }
    }
}
