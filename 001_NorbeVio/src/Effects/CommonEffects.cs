/*
 * Defines the shared-code side of several routing effects, each resolved by the name "NorbeVio."
 * plus its class name, along with attached properties that carry values onto the element an effect
 * is attached to. The padding and long-press properties are read and written through static
 * Get/Set pairs on any BindableObject. TouchEffect also acts as an event relay: a caller passes
 * touch data to OnTouchAction, which raises TouchAction to subscribers.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace NorbeVio.Effects
{
    public static class ContentPaddingEffect
    {
        /// <summary>
        /// The declaring type passed here is CustomContentPaddingEffect, not this class. It
        /// defaults to a zero Thickness.
        /// </summary>
        public static readonly BindableProperty TextPaddingProperty = BindableProperty.CreateAttached(
            "TextPadding",
            typeof(Thickness),
            typeof(CustomContentPaddingEffect),
            default(Thickness),
            BindingMode.OneWay);

        public static Thickness GetTextPadding(BindableObject view)
        {
            return (Thickness)view.GetValue(TextPaddingProperty);
        }

        public static void SetTextPadding(BindableObject view, Thickness value)
        {
            view.SetValue(TextPaddingProperty, value);
        }
    }

    /// <summary>
    /// Resolves through RoutingEffect to the effect registered under the combined name built in its
    /// constructor.
    /// </summary>
    public class CustomContentPaddingEffect : RoutingEffect
    {
        /// <summary>
        /// Resolves to "NorbeVio.CustomContentPaddingEffect", which must match the platform
        /// registration exactly.
        /// </summary>
        public CustomContentPaddingEffect() : base($"{EffectsCommon.EffectNamespace}.{nameof(CustomContentPaddingEffect)}")
        {
        }
    }

    /// <summary>
    /// Prefix shared by every effect name in this file, so changing it changes every name the
    /// effects resolve to.
    /// </summary>
    public class EffectsCommon
    {
        public const string EffectNamespace = "NorbeVio";
    }

    public class LongPressEffect : RoutingEffect
    {
        /// <summary>
        /// Command bound to an element through this attached property. Unset elements return null.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.CreateAttached(
                "Command",
                typeof(ICommand),
                typeof(LongPressEffect),
                default(ICommand),
                BindingMode.OneWay);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.CreateAttached(
                "CommandParameter",
                typeof(object),
                typeof(LongPressEffect),
                default(object),
                BindingMode.OneWay);

        /// <summary>
        /// Its default is default(object), which is null, the same as an unset ICommand.
        /// </summary>
        public static readonly BindableProperty TapCommandProperty =
            BindableProperty.CreateAttached(
                "TapCommand",
                typeof(ICommand),
                typeof(LongPressEffect),
                default(object),
                BindingMode.OneWay);

        /// <summary>
        /// Resolves to "NorbeVio.LongPressEffect".
        /// </summary>
        public LongPressEffect() : base($"{EffectsCommon.EffectNamespace}.{nameof(LongPressEffect)}")
        {
        }

        public static ICommand GetCommand(BindableObject view)
        {
            return (ICommand)view.GetValue(CommandProperty);
        }

        public static void SetCommand(BindableObject view, ICommand value)
        {
            view.SetValue(CommandProperty, value);
        }

        public static object GetCommandParameter(BindableObject view)
        {
            return view.GetValue(CommandParameterProperty);
        }

        public static void SetCommandParameter(BindableObject view, object value)
        {
            view.SetValue(CommandParameterProperty, value);
        }

        public static ICommand GetTapCommand(BindableObject view)
        {
            return (ICommand)view.GetValue(TapCommandProperty);
        }

        public static void SetTapCommand(BindableObject view, ICommand value)
        {
            view.SetValue(TapCommandProperty, value);
        }
    }

    public class SwitchControlEffect : RoutingEffect
    {
        public SwitchControlEffect() : base($"{EffectsCommon.EffectNamespace}.{nameof(SwitchControlEffect)}")
        {
        }
    }

    public class TouchEffect : RoutingEffect
    {
        public TouchEffect() : base($"{EffectsCommon.EffectNamespace}.{nameof(TouchEffect)}")
        {
        }

        /// <summary>
        /// Plain flag stored on the effect instance. Nothing in this class reads it.
        /// </summary>
        public bool Capture { get; set; }

        public event TouchActionEventHandler TouchAction;

        /// <summary>
        /// Raises TouchAction with the element as sender. It does nothing when there are no
        /// subscribers.
        /// </summary>
        public void OnTouchAction(Element element, TouchActionEventArgs args)
        {
            TouchAction?.Invoke(element, args);
        }
    }

    public class UnderlineEffect : RoutingEffect
    {
        /// <summary>
        /// Resolves to "NorbeVio.UnderlineEffect".
        /// </summary>
        public UnderlineEffect() : base($"{EffectsCommon.EffectNamespace}.{nameof(UnderlineEffect)}")
        {
        }
    }
}
