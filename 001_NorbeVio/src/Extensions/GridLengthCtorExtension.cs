/*
 * Markup extension that builds a GridLength in XAML from a value and a unit type.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Extensions
{
    public class GridLengthCtorExtension : IMarkupExtension
    {
        public double Value { get; set; }
        public GridUnitType GridUnitType { get; set; }

        /// <summary>
        /// If GridUnitType is not set it stays at the enum default, Absolute, so the result is an
        /// absolute length of Value.
        /// </summary>
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return new GridLength(Value, GridUnitType);
        }
    }
}
