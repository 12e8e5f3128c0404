using System;
using System.Globalization;
using NorbeVio.Shared;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    /// <summary>
    /// Formats the bound text with the parts matching the converter parameter (the search text)
    /// highlighted.
    /// </summary>
    public class StringHighlightingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value is HighlightingString highlighting ? highlighting.Value : value?.ToString();
            return HighlightingString.HighlightBy(text, parameter as string, true);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
