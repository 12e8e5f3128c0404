/*
 * Markup extension that gives a named font size as a double for the current device.
 */
using System;
using NorbeVio.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Extensions
{
    /// <summary>
    /// Lets the size be written positionally, as in {NamedSize Large}.
    /// </summary>
    [ContentProperty(nameof(NamedSize))]
    public class NamedSizeExtension : IMarkupExtension
    {
        public NamedSize NamedSize { get; set; }
        /// <summary>
        /// Defaults to Label, so sizes are those a Label would get unless another type is set.
        /// </summary>
        public Type TargetType { get; set; } = typeof(Label);

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return Device.GetNamedSize(NamedSize, TargetType);
        }
    }
}
