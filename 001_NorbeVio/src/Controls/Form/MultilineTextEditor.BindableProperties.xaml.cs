/*
 * Declares the bindable properties of the multiline text editor grid: label and placeholder, text
 * with its change command, a length and line limit, an invalid flag, an expand switch, selection
 * bounds, dictionary support and an optional icon button with its own command and size. Text and
 * MaxLength share one change callback, so changing either one runs the same handling. All other
 * properties have no callback, and their values only take effect where something reads or binds
 * them.
 */
using System.Windows.Input;
using Xamarin.Forms;
using NorbeVio.Core.Enums;

namespace NorbeVio.Controls.Form
{
    public partial class MultilineTextEditor : Grid
    {
        public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(MultilineTextEditor));
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(MultilineTextEditor));
        
        /// <summary>
        /// Text binds two-way by default, so edits made in the control flow back to the bound
        /// source without the binding setting a mode. Any change then runs
        /// OnTextOrMaxLengthChanged.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(MultilineTextEditor), defaultBindingMode: BindingMode.TwoWay, propertyChanged: OnTextOrMaxLengthChanged);
        public static readonly BindableProperty TextChangedCommandProperty = BindableProperty.Create(nameof(TextChangedCommand), typeof(ICommand), typeof(MultilineTextEditor));

        /// <summary>
        /// Defaults to 0. It uses the same callback as Text, so a new limit reruns the text
        /// handling even when the text itself is unchanged.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(MultilineTextEditor), 0, propertyChanged: OnTextOrMaxLengthChanged);
        
        public static readonly BindableProperty IsInvalidProperty = BindableProperty.Create(nameof(IsInvalid), typeof(bool), typeof(MultilineTextEditor), false);
        
        /// <summary>
        /// Defaults to true, so expansion is allowed unless a caller turns it off.
        /// </summary>
        public static readonly BindableProperty CanExpandProperty = BindableProperty.Create(nameof(CanExpand), typeof(bool), typeof(MultilineTextEditor), true);
        
        /// <summary>
        /// Defaults to 1000 lines when nothing is bound.
        /// </summary>
        public static readonly BindableProperty MaxLinesProperty = BindableProperty.Create(nameof(MaxLines), typeof(int), typeof(MultilineTextEditor), 1000);

        public static readonly BindableProperty SelectionStartProperty = BindableProperty.Create(nameof(SelectionStart), typeof(int), typeof(MultilineTextEditor), 0);
        public static readonly BindableProperty SelectionEndProperty = BindableProperty.Create(nameof(SelectionEnd), typeof(int), typeof(MultilineTextEditor), 0);

        public static readonly BindableProperty DictionarySupportProperty = BindableProperty.Create(nameof(DictionarySupport), typeof(IDictionarySupport), typeof(MultilineTextEditor));
        /// <summary>
        /// Defaults to DictionaryType.None and is kept apart from the DictionarySupport instance
        /// above.
        /// </summary>
        public static readonly BindableProperty DictionaryTypeProperty = BindableProperty.Create(nameof(DictionaryType), typeof(DictionaryType), typeof(MultilineTextEditor), DictionaryType.None);

        public static BindableProperty ButtonIconProperty = BindableProperty.Create(nameof(ButtonIcon), typeof(string), typeof(MultilineTextEditor), default(string));
        /// <summary>
        /// The icon width and height both default to 16 as doubles, giving a square icon unless one
        /// is overridden.
        /// </summary>
        public static BindableProperty ButtonIconWidthProperty = BindableProperty.Create(nameof(ButtonIconWidth), typeof(double), typeof(MultilineTextEditor), 16d);
        public static BindableProperty ButtonIconHeightProperty = BindableProperty.Create(nameof(ButtonIconHeight), typeof(double), typeof(MultilineTextEditor), 16d);
        public static BindableProperty ButtonCommandProperty = BindableProperty.Create(nameof(ButtonCommand), typeof(ICommand), typeof(MultilineTextEditor));
    }
}
