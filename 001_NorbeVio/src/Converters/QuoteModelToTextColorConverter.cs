/*
 * Picks a colour resource for a quote's text from the quote's status. Any value that is not a
 * quote, null included, gets the base colour.
 */
using System;
using System.Globalization;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    /// <summary>
    /// Colours a quote's text by its status: accepted green, rejected red, any other the base
    /// text colour.
    /// </summary>
    public class QuoteModelToTextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Colours are read from the application's resources on every call, so these keys must
            // exist there. A replaced colour shows at the next conversion.
            if (!(value is QuoteModel quote))
                return Application.Current.Resources["BaseTextColor"];

            switch (quote.Status)
            {
                case QuoteOrderStatus.Accepted:
                    return Application.Current.Resources["DarkGreenTextColor"];
                case QuoteOrderStatus.Rejected:
                    return Application.Current.Resources["RedTextColor"];
                default:
                    return Application.Current.Resources["BaseTextColor"];
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
