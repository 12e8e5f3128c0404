/*
 * Formats a size in kilobytes as text, switching to megabytes at 1024.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    public class DataSizeKbToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Unboxing needs a boxed double, so null or another type throws and the catch
                // returns an empty string. Example: 1536 gives "1.5 Mb" and 512 gives "512.0 Kb".
                var sizeKb = (double) value;

                if (sizeKb < 1024)
                {
                    return $"{sizeKb:0.0} Kb";
                }

                return $"{(sizeKb / 1024):0.0} Mb";
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
