/*
 * Returns the first message from a collection of validation errors, or null when there is none.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NorbeVio.Bll.Converters;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    public class FirstValidationErrorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything other than an ICollection<string>, including null, is treated like an empty
            // list.
            if (!(value is ICollection<string> errors) || !errors.Any())
            {
                return null;
            }

            return errors.ElementAt(0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
