/*
 * XAML markup extension that gives the target a plain binding to a hidden bindable object. Each
 * child binding is bound to its own property on that object. Any change reruns the converter or
 * the format over all current values and stores the result in Value, which the returned binding
 * reads. The hidden object copies the target's binding context, so child bindings without a Source
 * resolve against it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Extensions
{
    /// <summary>
    /// Binds one target property to several source bindings, combined by an IMultiValueConverter
    /// (or a StringFormat). The child bindings read the target's binding context unless they name
    /// their own Source.
    /// </summary>
    [ContentProperty(nameof(Bindings))]
    public class MultiBinding : IMarkupExtension<Binding>
    {
        /// <summary>
        /// One per extension instance; it holds the child bindings' values and the combined result.
        /// </summary>
        private readonly InternalValue _internalValue = new InternalValue();
        private readonly List<BindableProperty> _properties = new List<BindableProperty>();

        public IList<BindingBase> Bindings { get; } = new List<BindingBase>();

        public IMultiValueConverter Converter { get; set; }

        public object ConverterParameter { get; set; }

        public string StringFormat { get; set; }

        public Binding ProvideValue(IServiceProvider serviceProvider)
        {
            if (Converter == null && string.IsNullOrEmpty(StringFormat))
                throw new InvalidOperationException("MultiBinding needs a Converter or a StringFormat.");

            var valueTarget = serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            if (valueTarget?.TargetObject is BindableObject target)
            {
                _internalValue.BindingContext = target.BindingContext;
                // Keeps following the target, so a later context change re-evaluates every child
                // binding.
                target.BindingContextChanged += (sender, args) => _internalValue.BindingContext = target.BindingContext;
            }

            for (var i = 0; i < Bindings.Count; i++)
            {
                // Each property gets its own name from its index, such as Property0 and Property1,
                // and its change handler recombines the values.
                var property = BindableProperty.Create($"Property{i}", typeof(object), typeof(InternalValue),
                    propertyChanged: (bindable, oldValue, newValue) => Update());
                _properties.Add(property);
                _internalValue.SetBinding(property, Bindings[i]);
            }

            // Computes the first result once all properties exist, because the guarded updates
            // during setup did nothing.
            Update();
            return new Binding(nameof(InternalValue.Value), source: _internalValue);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider)
        {
            return ProvideValue(serviceProvider);
        }

        private void Update()
        {
            // During setup, SetBinding fires changes before every property exists; returning here
            // avoids combining a partial set of values.
            if (_properties.Count < Bindings.Count)
                return;

            var values = _properties.Select(p => _internalValue.GetValue(p)).ToArray();
            // Values are passed in binding order. Without a converter they fill StringFormat: "{0}
            // of {1}" with 3 and 5 gives "3 of 5".
            _internalValue.Value = Converter != null
                ? Converter.Convert(values, typeof(object), ConverterParameter, CultureInfo.CurrentUICulture)
                : string.Format(StringFormat, values);
        }

        private sealed class InternalValue : BindableObject
        {
            public static readonly BindableProperty ValueProperty =
                BindableProperty.Create(nameof(Value), typeof(object), typeof(InternalValue));

            public object Value
            {
                get => GetValue(ValueProperty);
                set => SetValue(ValueProperty, value);
            }
        }
    }
}
