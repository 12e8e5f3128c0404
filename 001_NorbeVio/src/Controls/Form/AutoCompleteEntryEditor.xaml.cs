/*
 * Provides a labeled form field built around a Syncfusion autocomplete control, with bindable
 * properties for its label, text, validation state, icon, suggestion list and dictionary options.
 * The XAML binds to these properties and wires the three tap and focus handlers below. The
 * dictionary button sends the current text to DictionarySupport and writes any returned text back
 * into Text. The picker button toggles focus on the autocomplete control. It turns on
 * ShowSuggestionsOnFocus just before focusing, and the Unfocused handler turns it off again, so
 * only a picker tap opens the suggestion list on focus.
 */
using System;
using System.Collections.ObjectModel;
using NorbeVio.Converters;
using Syncfusion.SfAutoComplete.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Controls.Form
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutoCompleteTextEditor : ContentView
    {
        /// <summary>
        /// Each public property below is backed by one of these bindable properties, so bindings
        /// and the XAML template see its changes. The defaults are 0 for MaxLength, false for
        /// IsInvalid and IsPickerButtonVisible, and None for DictionaryType.
        /// </summary>
        public static readonly BindableProperty LabelProperty
            = BindableProperty.Create(nameof(Label), typeof(string), typeof(AutoCompleteTextEditor));

        public static readonly BindableProperty MaxLengthProperty
            = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(SingleLineTextEditor), 0);

        public static readonly BindableProperty TextProperty
            = BindableProperty.Create(nameof(Text), typeof(string), typeof(AutoCompleteTextEditor));

        public static readonly BindableProperty IsInvalidProperty
            = BindableProperty.Create(nameof(IsInvalid), typeof(bool), typeof(AutoCompleteTextEditor), false);

        public static readonly BindableProperty IconSourceProperty
            = BindableProperty.Create(nameof(IconSource), typeof(string), typeof(AutoCompleteTextEditor));

        public static readonly BindableProperty AutoCompleteSourceProperty
            = BindableProperty.Create(nameof(AutoCompleteSource), typeof(ObservableCollection<string>), typeof(AutoCompleteTextEditor));

        public static readonly BindableProperty DictionarySupportProperty
            = BindableProperty.Create(nameof(DictionarySupport), typeof(IDictionarySupport), typeof(MultilineTextEditor));
        public static readonly BindableProperty DictionaryTypeProperty
            = BindableProperty.Create(nameof(DictionaryType), typeof(Core.Enums.DictionaryType), typeof(MultilineTextEditor), Core.Enums.DictionaryType.None);
        public static readonly BindableProperty IsPickerButtonVisibleProperty
            = BindableProperty.Create(nameof(IsPickerButtonVisible), typeof(bool), typeof(AutoCompleteTextEditor), false);

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }

        /// <summary>
        /// This value is passed unchanged to BuildText when the dictionary button is tapped.
        /// </summary>
        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public bool IsInvalid
        {
            get => (bool)GetValue(IsInvalidProperty);
            set => SetValue(IsInvalidProperty, value);
        }

        public string IconSource
        {
            get => (string)GetValue(IconSourceProperty);
            set => SetValue(IconSourceProperty, value);
        }

        /// <summary>
        /// This value is recomputed on every read and is not bindable, so a change to IconSource
        /// raises no change notice for it.
        /// </summary>
        public bool HasIconSource => IconSource != null;

        public ObservableCollection<string> AutoCompleteSource
        {
            get => (ObservableCollection<string>)GetValue(AutoCompleteSourceProperty);
            set => SetValue(AutoCompleteSourceProperty, value);
        }

        public IDictionarySupport DictionarySupport
        {
            get => (IDictionarySupport)GetValue(DictionarySupportProperty);
            set => SetValue(DictionarySupportProperty, value);
        }

        public Core.Enums.DictionaryType DictionaryType
        {
            get => (Core.Enums.DictionaryType)GetValue(DictionaryTypeProperty);
            set => SetValue(DictionaryTypeProperty, value);
        }
        public bool IsPickerButtonVisible
        {
            get => (bool)GetValue(IsPickerButtonVisibleProperty);
            set => SetValue(IsPickerButtonVisibleProperty, value);
        }

        public AutoCompleteTextEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The handler awaits BuildText with the current type, text and length limit, then assigns
        /// the result to Text. A null result leaves the existing text as it was.
        /// </summary>
        private async void OnDictionaryButtonTapped(object sender, EventArgs e)
        {
            var dictionaryText = await DictionarySupport.BuildText(DictionaryType, Text, MaxLength);
            if (dictionaryText != null)
                Text = dictionaryText;
        }

        /// <summary>
        /// A tap does nothing while the picker button is hidden. Otherwise it closes the control if
        /// it is focused, or opens it if not.
        /// </summary>
        private void OnPickerExpandTapped(object sender, EventArgs e)
        {
            if (!IsPickerButtonVisible)
                return;
            if (AutoCompleteControl.IsFocused)
                AutoCompleteControl.Unfocus();
            else
            {
                // The flag has to be set before Focus is called, so that this focus opens the
                // suggestion list.
                AutoCompleteControl.ShowSuggestionsOnFocus = true;
                AutoCompleteControl.Focus();
            }
        }

        private void AutoCompleteControl_Unfocused(object sender, FocusEventArgs e)
        {
            // Resetting the flag means that a later focus from typing or tapping the field does
            // not open the suggestions by itself.
            AutoCompleteControl.ShowSuggestionsOnFocus = false;
        }
    }
}
