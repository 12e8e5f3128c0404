/*
 * Renders a Xamarin.Forms Entry as an Android EditText with no background or padding, and adds a
 * clear button. Text and focus changes add a remove icon at the end of the field when text appears
 * and remove it once the field is empty or loses focus. A touch listener empties the text when the
 * icon is tapped. The renderer also relays the BorderlessEntry's SelectAllInvoked event to the
 * native select-all and, for numeric keyboards, limits typed characters to digits and a few
 * separators.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using NorbeVio.Core.Logging;
using NorbeVio.Controls.Form;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace NorbeVio.Droid.Renderer
{
    /// <summary>
    /// Erstellt einen Entry ohne Rahmen.
    /// </summary>
    public class BorderlessEntryRenderer : EntryRenderer
    {
        #region Public Constructors

        public BorderlessEntryRenderer(Context context) : base(context)
        {
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Falls back to false when the element is null or is not a BorderlessEntry.
        /// </summary>
        public bool KeepFocus => (Element as BorderlessEntry)?.KeepFocus ?? false;
        #endregion
        #region Public Methods

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // Native setup runs only when there was no previous element, so the EditText handlers
            // are subscribed once, on first attach.
            if (e.OldElement == null)
            {
                Control.Background = null;
                Control.SetPadding(0, 0, 0, 0);
                Control.TextChanged += ControlOnTextChanged;
                Control.FocusChange += ControlOnFocusChange;
            }

            // Unsubscribes the old element so that it no longer triggers SelectAll on this
            // control.
            if (e.OldElement != null)
            {
                (e.OldElement as BorderlessEntry).SelectAllInvoked -= Element_SelectAllInvoked;
            }

            if (e.NewElement != null)
            {
                var borderlessEntry = e.NewElement as BorderlessEntry;
                borderlessEntry.SelectAllInvoked += Element_SelectAllInvoked;

                if (borderlessEntry.Keyboard == Keyboard.Numeric && Control != null)
                {
                    // FÜr das Keyboard "Numeric" sollen nur Zahlen eingegeben werden können (keine Sonderzeichen).
                    Control.KeyListener = DigitsKeyListener.GetInstance("+-.,:1234567890");
                    // Es soll keine Vollbild-Eingabe angezeigt werden.
                    Control.ImeOptions = (ImeAction)ImeFlags.NoExtractUi;

                    // SAMSUNG: Numberblock wird durch das o.g. Flag ausgeschaltet:
                    string manufacturer = global::Android.OS.Build.Manufacturer;

                    if (!string.IsNullOrEmpty(manufacturer) && manufacturer.Contains("Samsung", StringComparison.OrdinalIgnoreCase))
                    {
                        // The number class plus the decimal and signed flags are ORed into the
                        // existing input type, so the keyboard offers digits, a decimal point and
                        // a minus sign.
                        Control.InputType = Control.InputType | InputTypes.ClassNumber | InputTypes.NumberFlagDecimal | InputTypes.NumberFlagSigned;
                    }
                }
            }
        }

        private void Element_SelectAllInvoked(object sender, System.EventArgs e)
        {
            Control.SelectAll();
        }

        private void ControlOnFocusChange(object sender, global::Android.Views.View.FocusChangeEventArgs e)
        {
            SetClearButtonVisibility();
        }

        private void ControlOnTextChanged(object sender, global::Android.Text.TextChangedEventArgs e)
        {
            SetClearButtonVisibility();
        }

        private void SetClearButtonVisibility()
        {
            // Despite its name, this is true when at least one compound drawable (start, top, end
            // or bottom) is set, that is, when the clear icon is showing.
            var allCompoundDrawablesNull = Control.GetCompoundDrawables().Any(x => x != null);

            // The icon is removed when it is showing and the field is either empty or unfocused.
            // It is added when the field has text and no icon is showing. For example, typing the
            // first character into an empty field adds the icon, and deleting the last character
            // removes it.
            if ((string.IsNullOrEmpty(Control.Text) && allCompoundDrawablesNull)
                || (!Control.IsFocused && allCompoundDrawablesNull))
            {
                Control.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, 0);
                // Resetting the padding and the touch listener returns the field to its plain
                // borderless state.
                Control.SetPadding(0, 0, 0, 0);
                Control.SetOnTouchListener(null);
            }
            else if (!string.IsNullOrEmpty(Control.Text) && !allCompoundDrawablesNull)
            {
                // Converts 8 sp to pixels for the current display; at a scaled density of 2 this
                // gives 16 px.
                int pixelsValue = (int)global::Android.Util.TypedValue.ApplyDimension(global::Android.Util.ComplexUnitType.Sp, 8, Context.Resources.DisplayMetrics);

                Control.CompoundDrawablePadding = pixelsValue;
                // Relative placement puts the icon at the end edge, which in left-to-right layouts
                // is the right slot that the touch listener reads.
                Control.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, Resource.Drawable.remove_icon, 0);
                Control.SetOnTouchListener(new OnDrawableTouchListener());
            }
        }

        #endregion

        /// <summary>
        /// Clears the field when a finger lifts over the right-hand drawable. Returning true
        /// consumes that touch, and returning false lets the EditText handle it normally.
        /// </summary>
        private class OnDrawableTouchListener : Java.Lang.Object, global::Android.Views.View.IOnTouchListener
        {
            #region Public Methods

            public bool OnTouch(global::Android.Views.View v, MotionEvent e)
            {
                try
                {
                    var editText = v as EditText;
                    if (editText != null && e.Action == MotionEventActions.Up)
                    {
                        // Index 2 of GetCompoundDrawables is the right drawable.
                        var drawableRight = editText.GetCompoundDrawables()[2];
                        // Hit test against the right edge: with a width of 500, an icon 40 wide
                        // and right padding of 10, a release at x 450 or more counts as a tap on
                        // the icon.
                        if (e.GetX() >= editText.Width - drawableRight.Bounds.Width() - editText.PaddingRight)
                        {
                            editText.Text = string.Empty;
                            return true;
                        }
                    }
                    return false;
                }
                catch (Exception ex)
                {
                    // If no right drawable is set, the resulting exception is logged here and the
                    // touch is passed on.
                    Logger.Error(ex);
                    return false;
                }
            }

            #endregion
        }
    }
}
