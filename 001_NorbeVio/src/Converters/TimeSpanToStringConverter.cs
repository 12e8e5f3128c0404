/*
 * Formats a TimeSpan with invariant culture; any other value gives an empty string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    /// <summary>
    /// Shows a time span as hours, minutes and seconds, e.g. 00:01:05.
    /// </summary>
    public class TimeSpanToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the hours component is shown, so days drop out: 1 day, 2 hours and 5 seconds
            // gives 02:00:05.
            return value is TimeSpan span ? span.ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
