/*
 * Renders BorderlessEditor as an Android edit text with a transparent background and no padding.
 * It copies text color, size, placeholder and limits from the element to the control. On attach
 * all settings are applied, and on each property change only the affected one is reapplied. Text
 * longer than MaxLength is cut down before the base renderer sees it. The control's height grows
 * one line at a time as text wraps, and the selection range is copied back to the element whenever
 * the control lays out.
 */
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using System.ComponentModel;
using System.Linq;
using NorbeVio.Controls.Form;
using NorbeVio.Droid.Renderer;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(BorderlessEditor), typeof(BorderlessEditorRenderer))]

namespace NorbeVio.Droid.Renderer
{
    public class BorderlessEditorRenderer : EditorRenderer
    {
        /// <summary>
        /// The line count last used to size the control. It starts at 1, so single-line text does
        /// not trigger a resize.
        /// </summary>
        private int lineCount = 1;
        public BorderlessEditorRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // Editors that are not BorderlessEditor get only the base rendering.
                var view = e.NewElement as BorderlessEditor;
                if (view != null)
                {
                    Control.SetTextColor(view.TextColor.ToAndroid());
                    Control.SetTextSize(ComplexUnitType.Sp, (float)view.FontSize);
                    Control.SetBackgroundColor(Color.Transparent.ToAndroid());
                    Control.SetPadding(0, 0, 0, 0);
                    // Font size is cast straight to an int minimum height, so 14.5 gives 14.
                    Control.SetMinHeight((int)Element.FontSize);
                    // Each layout pass copies the Android selection indices onto the element,
                    // keeping SelectionStart and SelectionEnd current.
                    Control.LayoutChange += Control_LayoutChange;

                    SetPlaceholder();
                    SetPlaceholderColor();
                    SetMaxLines();
                    SetMaxHeight();
                    SetMaxLength();
                }
            }
        }

        private void Control_LayoutChange(object sender, LayoutChangeEventArgs e)
        {
            var element = (BorderlessEditor)Element;
            element.SelectionStart = Control.SelectionStart;
            element.SelectionEnd = Control.SelectionEnd;
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string text = Element.Text;
            // This truncation happens before the base renderer runs, so over-long text never
            // reaches the control. For example, with MaxLength 5, "abcdefg" becomes "abcde".
            // Setting Element.Text raises another change, which now passes the check. A MaxLength
            // of 0 means no limit.
            if (!string.IsNullOrEmpty(text))
            {
                if (Element is BorderlessEditor borderlessEditor && (text.Length > borderlessEditor.MaxLength) && borderlessEditor.MaxLength != 0)
                {
                    Element.Text = text.Substring(0, borderlessEditor.MaxLength);
                    return;
                }
            }

            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == BorderlessEditor.MaxLinesProperty.PropertyName)
            {
                SetMaxLines();
            }
            else if (e.PropertyName == BorderlessEditor.MaxHeightProperty.PropertyName)
            {
                SetMaxHeight();
            }
            else if (e.PropertyName == BorderlessEditor.MaxLengthProperty.PropertyName)
            {
                SetMaxLength();
            }
            else if (e.PropertyName == Editor.FontSizeProperty.PropertyName)
            {
                Control.SetMinHeight((int)Element.FontSize);
            }
            else if (e.PropertyName == Editor.TextProperty.PropertyName || e.PropertyName == VisualElement.HeightProperty.PropertyName)
            {
                var element = (BorderlessEditor)Element;
                // The control is resized only when the line count changed and stays within
                // MaxLines. A negative MaxLines means unlimited.
                if (Control.LineCount != lineCount && (element.MaxLines < 0 || Control.LineCount <= element.MaxLines))
                {
                    // With LineHeight 40 and no extra spacing, 3 lines give a height of 120.
                    // Math.Max keeps at least one line of height when LineCount is 0.
                    int lineHeight = Control.LineHeight + (int)(Control.LineSpacingExtra * Control.LineSpacingMultiplier);
                    var height = Math.Max(lineHeight, Control.LineCount * lineHeight);
                    Control.SetHeight(height);
                    // The new count is recorded before InvalidateSize, so the Forms layout
                    // measures the editor again at its new height.
                    lineCount = Control.LineCount;
                    (Element as BorderlessEditor).InvalidateSize();
                }
            }
            else if (e.PropertyName == BorderlessEditor.PlaceholderProperty.PropertyName)
            {
                SetPlaceholder();
            }
            else if (e.PropertyName == BorderlessEditor.PlaceholderColorProperty.PropertyName)
            {
                SetPlaceholderColor();
            }
        }

        void SetMaxLines()
        {
            // Values below 0 leave the control's line limit unchanged, while 0 is passed through.
            if (Element is BorderlessEditor borderlessEditor && borderlessEditor.MaxLines > -1)
            {
                Control.SetMaxLines(borderlessEditor.MaxLines);
            }
        }

        void SetMaxHeight()
        {
            // Values of 0 or less are ignored. Others are cast to int pixels.
            if (Element is BorderlessEditor borderlessEditor && borderlessEditor.MaxHeight > 0)
            {
                Control.SetMaxHeight((int)borderlessEditor.MaxHeight);
            }
        }

        void SetMaxLength()
        {
            if (Element is BorderlessEditor borderlessEditor && borderlessEditor.MaxLength > 0)
            {
                // Replaces every existing input filter with a single length filter. This limits
                // typed input, while OnElementPropertyChanged limits text set from the element.
                Control.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(borderlessEditor.MaxLength) });
            }
        }

        void SetPlaceholder()
        {
            // A direct cast, relying on OnElementChanged having checked that the element is a
            // BorderlessEditor.
            var editor = (BorderlessEditor)Element;
            Control.Hint = editor.Placeholder;
        }

        void SetPlaceholderColor()
        {
            var editor = (BorderlessEditor)Element;
            Control.SetHintTextColor(editor.PlaceholderColor.ToAndroid());
        }

        private void ControlOnFocusChange(object sender, FocusChangeEventArgs e)
        {
            SetClearButtonVisibility();
        }

        private void ControlOnTextChanged(object sender, global::Android.Text.TextChangedEventArgs e)
        {
            SetClearButtonVisibility();
        }

        private void SetClearButtonVisibility()
        {
            // True when any of the four compound drawables is set.
            var buttonDrawable =
                Control.GetCompoundDrawables().Any(x => x != null);

            // The clear icon is hidden when the text is empty or the field loses focus, and added
            // only when text exists and no drawable is shown. In any other case nothing changes.
            if ((string.IsNullOrEmpty(Control.Text) && buttonDrawable) ||
                (!Control.IsFocused && buttonDrawable))
            {
                Control.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, 0, 0);
                Control.SetOnTouchListener(null);
            }
            else if (!string.IsNullOrEmpty(Control.Text) && !buttonDrawable)
            {
                // The clear drawable goes in the end slot, and a listener clears the text when it
                // is tapped.
                Control.SetCompoundDrawablesRelativeWithIntrinsicBounds(0, 0, Resource.Drawable.clear, 0);
                Control.SetOnTouchListener(new OnDrawableTouchListener());
            }
        }

        private class OnDrawableTouchListener : Java.Lang.Object, global::Android.Views.View.IOnTouchListener
        {
            public bool OnTouch(global::Android.Views.View v, MotionEvent e)
            {
                if (v is FormsEditText et)
                {
                    if (e.Action == MotionEventActions.Up)
                    {
                        // Index 2 of GetCompoundDrawables is the right-hand drawable. A touch
                        // counts as a hit when its x position is at least the view's right edge
                        // minus that drawable's width.
                        if (e.RawX >= (et.Right - et.GetCompoundDrawables()[2].Bounds.Width()))
                        {
                            et.Text = string.Empty;

                            return true;
                        }
                    }
                }

                // Returning false lets every other touch reach the edit text as usual.
                return false;
            }
        }
    }
}
