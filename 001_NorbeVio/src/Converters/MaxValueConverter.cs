using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    /// <summary>
    /// Turns a bound amount into an editor's maximum: a missing amount allows any value.
    /// </summary>
    public class MaxValueConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is IConvertible number ? number.ToDouble(CultureInfo.InvariantCulture) : double.MaxValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
