/*
 * Reports whether a bound collection has any element, optionally inverted, for bindings to boolean
 * properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    public class CollectionNotEmptyConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var collection = value as IEnumerable;
            // Only a boxed true parameter inverts; any other parameter counts as false.
            var needInverseValue = parameter is bool && (bool)parameter;

            if (collection == null)
            {
                // A null or non-enumerable value counts as empty: false, or true when inverted.
                return needInverseValue;
            }

            var enumerator = collection.GetEnumerator();

            // Only the first element is probed, and XOR applies the inversion, so a non-empty list
            // with the inverse flag gives true ^ true = false.
            return enumerator.MoveNext() ^ needInverseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
