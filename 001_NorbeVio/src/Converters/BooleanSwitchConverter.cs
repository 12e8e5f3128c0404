using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    /// <summary>
    /// Gives TrueValue for true and FalseValue for anything else; back, TrueValue gives true.
    /// </summary>
    public class BooleanSwitchConverter : IValueConverter
    {
        public object TrueValue { get; set; }

        public object FalseValue { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b && b ? TrueValue : FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Equals(value, TrueValue);
        }
    }
}
