using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    public class ValueEqualsSwitchConverter : IValueConverter
    {
        public object TrueValue { get; set; }
        public object FalseValue { get; set; }

        public ValueEqualsSwitchConverter()
        {
            TrueValue = true;
            FalseValue = false;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be non-null, or GetType throws; a null value gives FalseValue. Different runtime
            // types always give FalseValue, so "1" never equals 1.
            if (value == null || parameter.GetType() != value.GetType())
            {
                return FalseValue;
            }

            if (!value.Equals(parameter))
            {
                return FalseValue;
            }

            return TrueValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
