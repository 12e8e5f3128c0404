/*
 * Returns TrueValue only when no value is null and every bool among the values is true. Non-bool
 * values are ignored, and an empty array gives TrueValue.
 */
using System;
using System.Globalization;
using System.Linq;
using NorbeVio.Extensions;

namespace NorbeVio.Converters
{
    public class MultiBooleanSwitchConverter : IMultiValueConverter
    {
        public object TrueValue { get; set; }
        public object FalseValue { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (!values.All(x => x != null) || !values.OfType<bool>().All(x => x))
            {
                return FalseValue;
            }
            return TrueValue;
        }
    }
}
