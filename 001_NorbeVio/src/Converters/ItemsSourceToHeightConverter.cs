/*
 * Computes a list height from its item count and a row height passed as the converter parameter.
 * Bindings always leave out the 25 offset.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    public class ItemsSourceToHeightConverter : IValueConverter
    {
        public static int CalculateHeight(object value, object parameter, bool addOffset)
        {
            var itemSource = value as IEnumerable<object>;
            double.TryParse(parameter.ToString(), out var rowHeight);
            var items = itemSource?.Count();
            // Example: 4 items with "44" give 176, or 201 with addOffset. A non-enumerable value
            // makes the nullable sum null, so 0 is returned even with the offset.
            var convertionResult =
                (double?) items * rowHeight +
                (addOffset ? 25 : 0);

            return (int) (convertionResult ?? 0);
        }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return CalculateHeight(value, parameter, false);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
