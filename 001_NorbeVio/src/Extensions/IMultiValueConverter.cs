/*
 * Converts an array of values into one target-typed value, using a parameter and a culture.
 */
using System;
using System.Globalization;

namespace NorbeVio.Extensions
{
    public interface IMultiValueConverter
    {
        object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);
    }
}
