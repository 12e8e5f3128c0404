/*
 * Extends Editor with bindable settings for line and height limits, auto-growth and the selection
 * range. CanExpand maps onto the built-in AutoSize option. The limit and selection values are only
 * stored by this class.
 */
using Xamarin.Forms;

namespace NorbeVio.Controls.Form
{
    /// <summary>
    /// Editor drawn without the platform's border. It grows by lines up to MaxLines (and MaxHeight
    /// when above 0); the platform keeps SelectionStart and SelectionEnd up to date.
    /// </summary>
    public class BorderlessEditor : Editor
    {
        /// <summary>
        /// Defaults are -1 for MaxLines and 0 for MaxHeight.
        /// </summary>
        public static readonly BindableProperty MaxLinesProperty =
            BindableProperty.Create(nameof(MaxLines), typeof(int), typeof(BorderlessEditor), -1);

        public static readonly BindableProperty MaxHeightProperty =
            BindableProperty.Create(nameof(MaxHeight), typeof(double), typeof(BorderlessEditor), 0d);

        /// <summary>
        /// True makes the editor resize as its text changes; false fixes its size through
        /// EditorAutoSizeOption.Disabled.
        /// </summary>
        public static readonly BindableProperty CanExpandProperty =
            BindableProperty.Create(nameof(CanExpand), typeof(bool), typeof(BorderlessEditor), true,
                propertyChanged: (bindable, oldValue, newValue) =>
                    ((BorderlessEditor)bindable).AutoSize = (bool)newValue ? EditorAutoSizeOption.TextChanges : EditorAutoSizeOption.Disabled);

        /// <summary>
        /// Two-way by default, so a bound source both receives selection changes and can set them.
        /// </summary>
        public static readonly BindableProperty SelectionStartProperty =
            BindableProperty.Create(nameof(SelectionStart), typeof(int), typeof(BorderlessEditor), 0, BindingMode.TwoWay);

        public static readonly BindableProperty SelectionEndProperty =
            BindableProperty.Create(nameof(SelectionEnd), typeof(int), typeof(BorderlessEditor), 0, BindingMode.TwoWay);

        public BorderlessEditor()
        {
            // Matches the CanExpand default of true, because the callback does not run for a
            // default value.
            AutoSize = EditorAutoSizeOption.TextChanges;
        }

        public int MaxLines
        {
            get => (int)GetValue(MaxLinesProperty);
            set => SetValue(MaxLinesProperty, value);
        }

        public double MaxHeight
        {
            get => (double)GetValue(MaxHeightProperty);
            set => SetValue(MaxHeightProperty, value);
        }

        public bool CanExpand
        {
            get => (bool)GetValue(CanExpandProperty);
            set => SetValue(CanExpandProperty, value);
        }

        public int SelectionStart
        {
            get => (int)GetValue(SelectionStartProperty);
            set => SetValue(SelectionStartProperty, value);
        }

        public int SelectionEnd
        {
            get => (int)GetValue(SelectionEndProperty);
            set => SetValue(SelectionEndProperty, value);
        }

        /// <summary>
        /// Public wrapper around the protected InvalidateMeasure, so outside code can request a new
        /// measure, for example after MaxLines changes.
        /// </summary>
        public void InvalidateSize() => InvalidateMeasure();
    }
}
