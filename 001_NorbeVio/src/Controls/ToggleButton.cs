/*
 * A button that flips a bindable IsToggled flag on each click and paints its background with
 * ToggledColor or DefaultColor to match. Property-changed callbacks on the flag and on both colors
 * re-apply the background, so changes from bindings and from code end in the same state. Setting
 * IsStandalone to false makes clicks leave the flag alone, so an owner can decide the toggled
 * state instead.
 */
using System;
using Xamarin.Forms;

namespace NorbeVio.Controls
{
    public class ToggleButton : CustomButton
    {
        public static readonly BindableProperty IsToggledProperty = BindableProperty.Create("IsToggled", typeof(bool),
            typeof(ToggleButton), false, BindingMode.TwoWay, propertyChanged: (bindable, value, newValue) =>
           ((ToggleButton)bindable).OnIsToggledChanged((bool)newValue));


        public bool IsToggled
        {
            get { return (bool)GetValue(IsToggledProperty); }
            set { SetValue(IsToggledProperty, value); }
        }


        public static readonly BindableProperty ToggledColorProperty = BindableProperty.Create("ToggledColor", typeof(Color),
            typeof(ToggleButton), default(Color), BindingMode.OneWay, propertyChanged: (bindable, value, newValue) =>
                ((ToggleButton)bindable).OnColorPropertyChange(true, (Color)newValue));

        public Color ToggledColor
        {
            get { return (Color)GetValue(ToggledColorProperty); }
            set { SetValue(ToggledColorProperty, value); }
        }


        public static readonly BindableProperty DefaultColorProperty = BindableProperty.Create("DefaultColor", typeof(Color),
            typeof(ToggleButton), default(Color), BindingMode.OneWay, propertyChanged: (bindable, value, newValue) =>
                ((ToggleButton)bindable).OnColorPropertyChange(false, (Color)newValue));

        public Color DefaultColor
        {
            get { return (Color)GetValue(DefaultColorProperty); }
            // Values set through bindings or SetValue skip this setter and reach only the property
            // callback, which repaints under the same condition.
            set { SetValue(DefaultColorProperty, value); if (!IsToggled && BackgroundColor != value) BackgroundColor = value; }
        }

        public bool IsStandalone { get; set; }

        public ToggleButton()
        {
            IsStandalone = true;
            Clicked += Click;
        }

        private void Click(object sender, System.EventArgs e)
        {
            // With IsStandalone false, a click changes nothing here and IsToggled must be set from
            // outside.
            if (IsStandalone)
                IsToggled = !IsToggled;
        }

        private void OnIsToggledChanged(bool isToggled)
        {
            // A disabled button keeps its current background when the flag changes, and catches up
            // on the next toggle or matching color change.
            if (IsEnabled)
                BackgroundColor = isToggled ? ToggledColor : DefaultColor;
        }

        private void OnColorPropertyChange(bool isToggledColor, Color color)
        {
            // Only the color for the current state is applied: setting ToggledColor while
            // untoggled just stores it until the next toggle.
            if (IsToggled == isToggledColor && BackgroundColor != color)
                BackgroundColor = color;
        }
    }
}
