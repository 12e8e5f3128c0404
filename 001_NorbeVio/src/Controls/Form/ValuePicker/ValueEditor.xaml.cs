/*
 * A Xamarin.Forms Grid control that shows a nullable number as formatted text and edits it through
 * a modal value picker popup. Bindable properties hold the value, its bounds, display mode, units,
 * icons and increment settings. Changes to Value, Units, Mode and SupportEmptyValue raise
 * notifications for the computed ValueString and ShowClearButton, because those have no stored
 * value and bindings would not refresh otherwise. OpenValuePicker copies the current settings into
 * a ValuePickerConfig and shows the popup, whose result callback writes back into Value.
 * ClearValueCommand sets Value to null.
 */
using System;
using System.Windows.Input;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Shared;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Controls.Form.ValuePicker
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ValueEditor : Grid
    {
        /// <summary>
        /// Text is the caption, and it is also sent to the picker as its Title; it binds one-way by
        /// default.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(ValueEditor), defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// Two-way by default, so a value picked or cleared here flows back to the bound source.
        /// The callback re-raises ValueString and ShowClearButton, since both are derived from
        /// Value.
        /// </summary>
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(double?), typeof(ValueEditor), defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (bindable, value, newValue) =>
                {
                    ((ValueEditor)bindable).OnPropertyChanged(nameof(ValueString));
                    ((ValueEditor)bindable).OnPropertyChanged(nameof(ShowClearButton));
                });

        /// <summary>
        /// Defaults to double.MinValue so that, with nothing bound, the lower bound spans the whole
        /// double range; the value is only forwarded to the picker and never checked in this class.
        /// </summary>
        public static readonly BindableProperty MinValueProperty =
            BindableProperty.Create(nameof(MinValue), typeof(double), typeof(ValueEditor), double.MinValue);

        /// <summary>
        /// Forwarded unchanged to the picker config together with MinValue; this class does not
        /// apply it.
        /// </summary>
        public static readonly BindableProperty IsMinEqualityAllowedProperty =
            BindableProperty.Create(nameof(IsMinEqualityAllowed), typeof(bool), typeof(ValueEditor), true);

        public static readonly BindableProperty MaxValueProperty =
            BindableProperty.Create(nameof(MaxValue), typeof(double), typeof(ValueEditor), double.MaxValue);

        public static readonly BindableProperty IsMaxEqualityAllowedProperty =
            BindableProperty.Create(nameof(IsMaxEqualityAllowed), typeof(bool), typeof(ValueEditor), true);

        /// <summary>
        /// Units only shows in NumericWithUnits mode, but a change always refreshes ValueString.
        /// </summary>
        public static readonly BindableProperty UnitsProperty =
            BindableProperty.Create(nameof(Units), typeof(string), typeof(ValueEditor),
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ((ValueEditor)bindable).OnPropertyChanged(nameof(ValueString));
                });

        /// <summary>
        /// Indicates the index into IncrementButtons of the default button to apply in a numeric range picker.
        /// </summary>
        public static readonly BindableProperty DefaultIncrementButtonIndexProperty =
            BindableProperty.Create(nameof(DefaultIncrementButtonIndex), typeof(int?), typeof(ValueEditor));

        /// <summary>
        /// A set of commonly-used increment values for a numeric range.
        /// </summary>
        public static readonly BindableProperty IncrementButtonsProperty =
            BindableProperty.Create(nameof(IncrementButtons), typeof(ValuePickerButtonSet?), typeof(ValueEditor));

        /// <summary>
        /// Mode defaults to Time, so an unset editor formats its value as hours and minutes.
        /// </summary>
        public static readonly BindableProperty ModeProperty =
            BindableProperty.Create(nameof(Mode), typeof(ValuePickerMode), typeof(ValueEditor), ValuePickerMode.Time,
                propertyChanged: (bindable, value, newValue) =>
                {
                    ((ValueEditor)bindable).OnPropertyChanged(nameof(ValueString));
                });

        public static readonly BindableProperty IsInvalidProperty =
            BindableProperty.Create(nameof(IsInvalid), typeof(bool), typeof(ValueEditor), false);

        /// <summary>
        /// The source of the left icon shown for this value editor.
        /// </summary>
        public static readonly BindableProperty IconSourceProperty =
            BindableProperty.Create(nameof(IconSource), typeof(string), typeof(ValueEditor), null,
                propertyChanged: (bindable, oldValue, newValue) => ((ValueEditor)bindable).OnPropertyChanged(nameof(HasIconSource)));

        /// <summary>
        /// The source of the right icon shown for this value editor.
        /// </summary>
        public static readonly BindableProperty RightIconSourceProperty =
            BindableProperty.Create(nameof(RightIconSource), typeof(string), typeof(ValueEditor), null,
                propertyChanged: (bindable, oldValue, newValue) => ((ValueEditor)bindable).OnPropertyChanged(nameof(HasRightIconSource)));

        /// <summary>
        /// The style applied to the defined <see cref="RightIconSource" />
        /// </summary>
        public static readonly BindableProperty RightIconStyleProperty =
            BindableProperty.Create(nameof(RightIconStyle), typeof(Style), typeof(ValueEditor), Application.Current.Resources["SmallIconSizeStyle"]);

        /// <summary>
        /// The command executed when the defined <see cref="RightIconSource" /> is clicked.
        /// </summary>
        public static readonly BindableProperty RightIconCommandProperty =
            BindableProperty.Create(nameof(RightIconCommand), typeof(CustomCommand), typeof(ValueEditor));

        /// <summary>
        /// Indicates if the Expand icon should be shown or not
        /// </summary>
        public static readonly BindableProperty IsExpandIconVisibleProperty =
            BindableProperty.Create(nameof(IsExpandIconVisible), typeof(bool), typeof(ValueEditor), true);

        /// <summary>
        /// When a binding sets this property, it calls SetValue directly and skips the CLR setter
        /// below. This callback is what refreshes the derived properties on that path.
        /// </summary>
        public static readonly BindableProperty SupportEmptyValueProperty =
            BindableProperty.Create(nameof(SupportEmptyValue), typeof(bool), typeof(ValueEditor), false,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ((ValueEditor)bindable).OnPropertyChanged(nameof(ValueString));
                    ((ValueEditor)bindable).OnPropertyChanged(nameof(ShowClearButton));
                });

        /// <summary>
        /// Read-only display text built fresh on each read from Value, Mode, Units and
        /// SupportEmptyValue.
        /// </summary>
        public string ValueString
        {
            get 
            {
                // A null value shows the localized empty placeholder only when empty values are
                // supported. Otherwise null is formatted as 0 by every branch below.
                if (SupportEmptyValue && Value == null)
                {
                    return SharedStrings.Common_Date_Null;
                }
                switch (Mode)
                {
                    case ValuePickerMode.Time:
                        // Time mode treats the value as decimal hours. Example: 1.5 gives hour 1
                        // and minute Round(0.5*60)=30, shown as "1:30".
                        var doubleValue = Value.GetValueOrDefault();
                        var hour = (long) Math.Truncate(doubleValue);
                        var minute = (long) Math.Round((doubleValue - hour)*60);
                        // The hour carries the sign, so the minute is shown unsigned and padded to
                        // two digits. Example: -1.25 gives hour -1 and minute -15, shown as
                        // "-1:15".
                        return $"{hour}:{Math.Abs(minute):00}";
                    case ValuePickerMode.Number:
                        // The cast to long truncates toward zero, so 2.7 shows "2" and -2.7 shows
                        // "-2".
                        return $"{(long)(Value ?? 0)}";
                    case ValuePickerMode.NumericWithUnits:
                        // A null or empty Units adds no suffix. Example: 3.456 with "kg" shows
                        // "3.46 (kg)".
                        var unit = !String.IsNullOrEmpty(Units) ? $" ({Units})" : String.Empty;
                        // "0.##" keeps at most two decimals and drops trailing zeros, so 2.50
                        // shows "2.5" and 2.0 shows "2". The decimal separator follows the current
                        // culture.
                        return  $"{(Value ?? 0).ToString("0.##")}{unit}";
                    case ValuePickerMode.Double:
                        return $"{(Value ?? 0).ToString("0.##")}";
                    default:
                        // Any mode not listed uses the same two-decimal format as Double.
                        return $"{(Value ?? 0).ToString("0.##")}";
                }
            }
        }

        /// <summary>
        /// Plain CLR wrappers over the bindable properties. Change callbacks live on the property
        /// definitions, not in these setters.
        /// </summary>
        public double MinValue
        {
            get => (double)GetValue(MinValueProperty);
            set => SetValue(MinValueProperty, value);
        }
        public bool IsMinEqualityAllowed
        {
            get => (bool)GetValue(IsMinEqualityAllowedProperty);
            set => SetValue(IsMinEqualityAllowedProperty, value);
        }
        public double MaxValue
        {
            get => (double)GetValue(MaxValueProperty);
            set => SetValue(MaxValueProperty, value);
        }
        public bool IsMaxEqualityAllowed
        {
            get => (bool)GetValue(IsMaxEqualityAllowedProperty);
            set => SetValue(IsMaxEqualityAllowedProperty, value);
        }

        public string Units
        {
            get => (string)GetValue(UnitsProperty);
            set => SetValue(UnitsProperty, value);
        }

        /// <summary>
        /// Forwarded to the picker with IncrementButtons; null means no default index is given.
        /// </summary>
        public int? DefaultIncrementButtonIndex
        {
            get => (int?)GetValue(DefaultIncrementButtonIndexProperty);
            set => SetValue(DefaultIncrementButtonIndexProperty, value);
        }

        /// <summary>
        /// Gets or sets a value that sets the INCREMENT buttons on the Numeric Range Picker.
        /// </summary>
        public ValuePickerButtonSet? IncrementButtons
        {
            get => (ValuePickerButtonSet?)GetValue(IncrementButtonsProperty);
            set => SetValue(IncrementButtonsProperty, value);
        }

        public ValuePickerMode Mode
        {
            get => (ValuePickerMode)GetValue(ModeProperty);
            set => SetValue(ModeProperty, value);
        }

        public string Text
        {
            get => (string) GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// Null means no value. Whether null is shown as empty or as 0 depends on
        /// SupportEmptyValue.
        /// </summary>
        public double? Value
        {
            get => (double?)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public bool IsInvalid
        {
            get => (bool)GetValue(IsInvalidProperty);
            set => SetValue(IsInvalidProperty, value);
        }

        /// <summary>
        /// The source of the left icon shown for this value editor.
        /// </summary>
        public string IconSource
        {
            get => (string)GetValue(IconSourceProperty);
            set => SetValue(IconSourceProperty, value);
        }

        /// <summary>
        /// Indicates if the left icon has source or not
        /// </summary>
        public bool HasIconSource => IconSource != null;

        /// <summary>
        /// The source of the right icon shown for this value editor.
        /// </summary>
        public string RightIconSource
        {
            get => (string)GetValue(RightIconSourceProperty);
            set => SetValue(RightIconSourceProperty, value);
        }

        /// <summary>
        /// Indicates if the right icon has source or not
        /// </summary>
        public bool HasRightIconSource => RightIconSource != null;

        /// <summary>
        /// The style applied to the defined <see cref="RightIconSource" />
        /// </summary>
        public Style RightIconStyle
        {
            get => (Style)GetValue(RightIconStyleProperty);
            set => SetValue(RightIconStyleProperty, value);
        }

        /// <summary>
        /// The command executed when the defined <see cref="RightIconSource" /> is clicked.
        /// </summary>
        public CustomCommand RightIconCommand
        {
            get => (CustomCommand)GetValue(RightIconCommandProperty);
            set => SetValue(RightIconCommandProperty, value);
        }

        /// <summary>
        /// Indicates if the Expand icon should be shown or not
        /// </summary>
        public bool IsExpandIconVisible
        {
            get => (bool)GetValue(IsExpandIconVisibleProperty);
            set => SetValue(IsExpandIconVisibleProperty, value);
        }
        
        /// <summary>
        /// Direct assignments in code come through this setter. Together with the property
        /// callback, that can raise each notification twice, which only makes bindings re-read.
        /// </summary>
        public bool SupportEmptyValue
        {
            get => (bool)GetValue(SupportEmptyValueProperty);
            set
            {
                SetValue(SupportEmptyValueProperty, value);
                OnPropertyChanged(nameof(ValueString));
                OnPropertyChanged(nameof(ShowClearButton));
            } 
        }

        /// <summary>
        /// The clear button shows only when there is a value to clear, emptying is allowed, and the
        /// control is enabled. IsEnabled is read on each evaluation.
        /// </summary>
        public bool ShowClearButton => Value.HasValue && SupportEmptyValue && IsEnabled;

        /// <summary>
        /// Both commands are get-only and set once in the constructor.
        /// </summary>
        public ICommand OpenValuePicker { get; }
        public CustomCommand ClearValueCommand { get; }

        public ValueEditor()
        {
            // The commands are created before InitializeComponent, so XAML bindings to them read
            // non-null objects. These properties raise no change notification, so a binding that
            // read null first would stay null. The IsEnabled delegate is handed to CustomCommand
            // as its condition.
            OpenValuePicker = new CustomCommand(ExecuteOpenValuePicker, () => IsEnabled);
            // Clearing passes no condition, unlike opening the picker.
            ClearValueCommand = new CustomCommand(ClearValueCommandHandler);
            InitializeComponent();
        }
        
        async System.Threading.Tasks.Task ExecuteOpenValuePicker()
        {
            // The config is a snapshot taken when the picker opens, so property changes made while
            // the popup is showing are not seen by it.
            var navigationData = new ValuePickerViewModel.NavigationData
            {
                ValuePickerConfig = new ValuePickerConfig
                {
                    Value = Value,
                    MinValue = MinValue,
                    IsMinEqualityAllowed = IsMinEqualityAllowed,
                    MaxValue = MaxValue, 
                    IsMaxEqualityAllowed = IsMaxEqualityAllowed,
                    Mode = Mode,
                    Title = Text,
                    DefaultIncrementButtonIndex = DefaultIncrementButtonIndex,
                    IncrementButtons = IncrementButtons
                },
                ResultCallback = (result) =>
                {
                    // Assigning Value raises the property callback and, through the two-way
                    // binding, updates the source. ValueString and ShowClearButton refresh as a
                    // result.
                    Value = result.Value;
                }
            };

            // The dialog service is found from this element. The command's task completes when the
            // ShowPopupAsync task completes.
            await this.RetrieveDialog().ShowPopupAsync<ValuePickerViewModel, ValuePickerViewModel.NavigationData>(
                navigationData, PopupStyles.AutoModal(), true);
        }
        /// <summary>
        /// Finishes synchronously, so it returns a completed task instead of being async.
        /// </summary>
        System.Threading.Tasks.Task ClearValueCommandHandler()
        {
            // Setting null fires the Value callback, which hides the clear button and, because
            // clearing implies SupportEmptyValue, shows the empty placeholder.
            Value = null;
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
