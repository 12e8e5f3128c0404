// Stand-in for FFImageLoading.Svg.Forms (FFImageLoading's SVG image view and SVG source converter): the
// members the UI (001) sets in XAML and calls. The image keeps its source and draws nothing; the converter
// turns a text (a resource://, file or web address of an SVG) into an SvgImageSource that keeps that text.
using System;
using System.Globalization;
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace FFImageLoading.Svg.Forms
{
    public class SvgCachedImage : CachedImage
    {
    }

    public class SvgImageSource : ImageSource
    {
        public SvgImageSource(string source)
        {
            Source = source;
        }

        public string Source { get; }

        public override string ToString() => Source;
    }

    public class SvgImageSourceConverter : TypeConverter, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string text ? ConvertFromInvariantString(text) : value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (value as SvgImageSource)?.Source;
        }

        public override bool CanConvertFrom(Type sourceType) => sourceType == typeof(string);

        public override object ConvertFromInvariantString(string value)
        {
            return string.IsNullOrWhiteSpace(value) ? null : new SvgImageSource(value.Trim());
        }
    }
}
