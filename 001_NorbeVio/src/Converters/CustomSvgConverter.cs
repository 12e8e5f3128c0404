/*
 * Wraps one static SvgImageSourceConverter so the same type works both as a XAML type converter,
 * turning attribute strings into SVG image sources, and as a binding value converter. Every method
 * forwards its arguments unchanged, and all instances share that single inner converter.
 */
using System;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    public class CustomSvgConverter : TypeConverter, IValueConverter
    {
        private static readonly SvgImageSourceConverter ImageSourceConverter = new SvgImageSourceConverter();

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ImageSourceConverter.Convert(value, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ImageSourceConverter.ConvertBack(value, targetType, parameter, culture);
        }

        public override bool CanConvertFrom(Type sourceType)
        {
            return ImageSourceConverter.CanConvertFrom(sourceType);
        }

        public override object ConvertFromInvariantString(string value)
        {
            return ImageSourceConverter.ConvertFromInvariantString(value);
        }
    }
}
