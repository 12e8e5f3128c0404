using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    /// <summary>
    /// True when the collection holds at least as many items as the parameter (1 when no parameter is
    /// given).
    /// </summary>
    public class ItemCountReachedToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is IEnumerable items))
                return false;

            if (!int.TryParse(parameter?.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var limit))
                limit = 1;
            var count = 0;
            foreach (var unused in items)
            {
                if (++count >= limit)
                    return true;
            }
            return limit <= 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
