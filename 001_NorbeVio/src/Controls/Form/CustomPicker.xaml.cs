/*
 * A form field control built on a Grid that exposes bindable properties for a label, description,
 * icon, value text, placeholder, validation flag and two commands. Label and description changes
 * show or hide the TopLabel and BottomLabel elements through coerce callbacks, and an IconSource
 * change raises a notification for the computed HasIconSource. When the binding context changes,
 * an editable field without a positive ValueMaxLength shows a diagnostic dialog. Tapping the
 * expand button goes through OpenPicker, which runs OpenPickerCommand.
 */
using System;
using System.Linq;
using NorbeVio.Core.Extensions;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Controls.Form
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CustomPicker : Grid
    {
        public static readonly BindableProperty DisplayTextProperty = BindableProperty.Create(nameof(DisplayText), typeof(string), typeof(CustomPicker), default(string), BindingMode.OneWay);
        /// <summary>
        /// HasIconSource is computed from IconSource and has no bindable property of its own, so
        /// this callback raises its change notification by hand.
        /// </summary>
        public static readonly BindableProperty IconSourceProperty = BindableProperty.Create(nameof(IconSource), typeof(string), typeof(CustomPicker), default(string), BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {
            // Both values are typed object here, so this is a reference comparison.
            if (oldValue != newValue)
            {
                ((CustomPicker)bindable).OnPropertyChanged(nameof(HasIconSource));
            }
        });
        public static readonly BindableProperty IsInvalidProperty = BindableProperty.Create(nameof(IsInvalid), typeof(bool), typeof(CustomPicker), default(bool), BindingMode.OneWay);

        /// <summary>
        /// The coerce callback updates TopLabel visibility from the new text and returns the value
        /// unchanged.
        /// </summary>
        public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(CustomPicker), default(string), BindingMode.OneWay, coerceValue: (bindable, value) =>
        {
            ((CustomPicker)bindable).OnLabelChanged(value as string);
            return value;
        });
        /// <summary>
        /// The coerce callback updates BottomLabel visibility from the new text and returns the
        /// value unchanged.
        /// </summary>
        public static readonly BindableProperty DescriptionProperty = BindableProperty.Create(nameof(Description), typeof(string), typeof(CustomPicker), default(string), BindingMode.OneWay, coerceValue: (bindable, value) =>
        {
            ((CustomPicker)bindable).OnDescriptionChanged(value as string);
            return value;
        });
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(CustomPicker), default(string), BindingMode.OneWay);
        /// <summary>
        /// The default of 0 counts as missing in the binding-context check whenever the value is
        /// editable.
        /// </summary>
        public static readonly BindableProperty ValueMaxLengthProperty = BindableProperty.Create(nameof(ValueMaxLength), typeof(int), typeof(CustomPicker), default(int), BindingMode.OneWay);
        public static readonly BindableProperty IsValueEditableProperty = BindableProperty.Create(nameof(IsValueEditable), typeof(bool), typeof(CustomPicker), default(bool), BindingMode.OneWay);
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(CustomPicker), default(string), BindingMode.OneWay);
        public static readonly BindableProperty OpenPickerCommandProperty = BindableProperty.Create(nameof(OpenPickerCommand), typeof(ICommand), typeof(CustomPicker), default(ICommand), BindingMode.OneWay);
        public static readonly BindableProperty TextChangedCommandProperty = BindableProperty.Create(nameof(TextChangedCommand), typeof(ICommand), typeof(CustomPicker), default(ICommand), BindingMode.OneWay);

        public string DisplayText
        {
            get { return (string)GetValue(DisplayTextProperty); }
            set { SetValue(DisplayTextProperty, value); }
        }
        public string IconSource
        {
            get { return (string)GetValue(IconSourceProperty); }
            set { SetValue(IconSourceProperty, value); }
        }
        /// <summary>
        /// A null or empty IconSource both count as no icon.
        /// </summary>
        public bool HasIconSource => !string.IsNullOrEmpty(IconSource);
        public bool IsInvalid
        {
            get { return (bool)GetValue(IsInvalidProperty); }
            set { SetValue(IsInvalidProperty, value); }
        }
        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }
        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        public int ValueMaxLength
        {
            get { return (int)GetValue(ValueMaxLengthProperty); }
            set { SetValue(ValueMaxLengthProperty, value); }
        }
        public bool IsValueEditable
        {
            get { return (bool)GetValue(IsValueEditableProperty); }
            set { SetValue(IsValueEditableProperty, value); }
        }
        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }
        public ICommand OpenPickerCommand
        {
            get { return (ICommand)GetValue(OpenPickerCommandProperty); }
            set { SetValue(OpenPickerCommandProperty, value); }
        }
        public ICommand TextChangedCommand
        {
            get { return (ICommand)GetValue(TextChangedCommandProperty); }
            set { SetValue(TextChangedCommandProperty, value); }
        }


        /// <summary>
        /// InitializeComponent creates TopLabel and BottomLabel, which the label and description
        /// handlers set.
        /// </summary>
        public CustomPicker()
        {
            InitializeComponent();
            BindingContextChanged += OnBindingContextChanged;
        }

        /// <summary>
        /// This runs on each binding context change. When IsValueEditable is true and
        /// ValueMaxLength is 0 or negative, it joins the parent chain and the bound-context chain
        /// with newlines and shows both in a dialog, separated by a blank line. The dialog title
        /// uses the runtime type name, so a subclass shows its own name.
        /// </summary>
        private void OnBindingContextChanged(object sender, EventArgs e)
        {
            // Both conditions must hold. A read-only field, or an editable one with ValueMaxLength
            // 50, shows nothing.
            if (IsValueEditable && ValueMaxLength <= 0)
            {
                var boundContexts = this.RetrieveBoundContextsChain();
                var boundContextsString = string.Join(Environment.NewLine, boundContexts);

                var parents = this.RetrieveParentsChain();
                var parentsString = string.Join(Environment.NewLine, parents);

                var dialog = this.RetrieveDialog();
                dialog.ShowMessage($"{parentsString}{Environment.NewLine}{Environment.NewLine}{boundContextsString}", $"Missing {this.GetType().Name} MaxLength", "OK");
            }
        }

        protected virtual void OnLabelChanged(string label)
        {
            CalculateTopLabelVisibility(label);
        }

        /// <summary>
        /// When suppressVisibility is true, the label stays hidden even with text. Otherwise, a
        /// label of "Name" shows it, and null or "" hides it.
        /// </summary>
        protected void CalculateTopLabelVisibility(string label, bool suppressVisibility = false)
        {
            TopLabel.IsVisible = !suppressVisibility && !string.IsNullOrEmpty(label);
        }

        /// <summary>
        /// This is virtual so a subclass can change how a description is presented. The base
        /// version hides BottomLabel when the description is null or empty.
        /// </summary>
        protected virtual void OnDescriptionChanged(string description)
        {
            BottomLabel.IsVisible = !string.IsNullOrEmpty(description);
        }

        /// <summary>
        /// Forwards the tap to OpenPicker, so an override of OpenPicker also changes what a tap
        /// does.
        /// </summary>
        void OnExpandButtonTapped(object sender, EventArgs e)
        {
            OpenPicker();
        }

        /// <summary>
        /// The command runs with a null parameter, and only when one is set and CanExecute(null)
        /// returns true. Otherwise the tap does nothing.
        /// </summary>
        public virtual void OpenPicker()
        {
            if (OpenPickerCommand != null && OpenPickerCommand.CanExecute(null))
            {
                OpenPickerCommand.Execute(null);
            }
        }
    }
}
