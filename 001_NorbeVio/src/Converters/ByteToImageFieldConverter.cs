/*
 * Turns a byte array bound from the view model into an image source for XAML; converting back is
 * not supported.
 */
using System;
using System.Globalization;
using System.IO;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    public class ByteToImageFieldConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Stays null when the bound value is null, so null is returned.
            ImageSource imageSource = null;

            if (value != null)
            {
                byte[] imageAsBytes = (byte[])value;
                // The factory builds a new stream over the same array each time it is called, so
                // every load reads from the start.
                imageSource =
                    ImageSource.FromStream(
                            () => { return new MemoryStream(imageAsBytes); }
                        );
            }

            return imageSource;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
