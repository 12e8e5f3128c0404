/*
 * Markup extension that turns an SVG source string into an ImageSource through the custom
 * converter.
 */
using System;
using NorbeVio.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Extensions
{
    [ContentProperty(nameof(Source))]
    public class SvgSourceExtension : IMarkupExtension
    {
        /// <summary>
        /// One converter instance is shared by every use of this extension.
        /// </summary>
        private static readonly CustomSvgConverter SvgConverter = new CustomSvgConverter();

        public string Source { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            // The "as" cast yields null instead of throwing when the converter returns something
            // that is not an ImageSource.
            return SvgConverter.ConvertFromInvariantString(Source) as ImageSource;
        }
    }
}
