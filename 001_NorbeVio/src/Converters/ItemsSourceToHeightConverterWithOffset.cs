/*
 * Computes a list height from the bound items and the parameter, the same way as
 * ItemsSourceToHeightConverter; it works one way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    /// <summary>
    /// Like ItemsSourceToHeightConverter, with the fixed offset added to the height.
    /// </summary>
    public class ItemsSourceToHeightConverterWithOffset : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The shared calculation does the work; the final true is the only difference from the
            // plain converter.
            return ItemsSourceToHeightConverter.CalculateHeight(value, parameter, true);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
