/*
 * Returns true only for values found in VisibleCases, so an empty list gives false for everything.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    /// <summary>
    /// True when the bound signature type is one of VisibleCases.
    /// </summary>
    public class SignatureTypeToBoolConverter : IValueConverter
    {
        public List<object> VisibleCases { get; } = new List<object>();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Contains compares with Equals, so a boxed enum matches only an entry of the same
            // enum type and value, not its number.
            return VisibleCases.Contains(value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
