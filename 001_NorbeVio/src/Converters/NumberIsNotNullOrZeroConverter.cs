/*
 * True for any convertible value other than zero, and null gives false. A string is parsed with
 * invariant culture, so "0.0" gives false and "1.5" gives true.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    public class NumberIsNotNullOrZeroConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is IConvertible number && number.ToDouble(CultureInfo.InvariantCulture) != 0d;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
