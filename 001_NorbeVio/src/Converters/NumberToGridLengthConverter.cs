/*
 * Turns a non-negative double into an absolute grid length; anything else falls back to Auto.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    public class NumberToGridLengthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed double matches, so ints, null, negatives and NaN all become
            // GridLength.Auto.
            if (value is double intValue && intValue >= 0)
            {
                return new GridLength(intValue);
            }

            return GridLength.Auto;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
