using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    /// <summary>
    /// Hands a command the tapped item instead of the tap's event args.
    /// </summary>
    public class ItemTappedEventArgsToSelectedItemConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is ItemTappedEventArgs args ? args.Item : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
