/*
 * Shows a date, or a date and time, that can be switched off to null and is picked from a popup
 * dialog. Changes to Date, InitialDate and IsTimeSupported all run UpdateDateRelatedValues, which
 * refreshes the shown text and syncs the toggle state. Changes to Date, InitialDate,
 * ValidatesDateRange and ForceInvalid also run SetInvalidState, which recomputes IsInvalid and
 * IsWarning. A remembered date in _previouslySetDate survives switching the toggle off, so
 * switching it back on restores that value. The remembered date is cleared when InitialDate
 * changes or when the BindingContext hash changes. OpenPicker opens the popup with the current or
 * fallback date, and the chosen value flows back through the two-way Date property.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Core.Extensions;
using NorbeVio.Resource.Graphics;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Threading.Tasks;
using NorbeVio.Content.Shared;
using NorbeVio.Shared;

namespace NorbeVio.Controls.Form
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateEditor: Grid
    {
        public static readonly BindableProperty AdditionalTextProperty = BindableProperty.Create(nameof(AdditionalText), typeof(string), typeof(DateEditor), string.Empty, BindingMode.OneWay);

        /// <summary>
        /// Switching range validation on or off re-runs the validity check straight away, so
        /// IsInvalid reflects the new setting without a Date change.
        /// </summary>
        public static readonly BindableProperty ValidatesDateRangeProperty = BindableProperty.Create(nameof(ValidatesDateRange), typeof(bool), typeof(DateEditor), false, BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) => ((DateEditor)bindable).OnValidatesDateRangeChanged());

        public static readonly BindableProperty LabelProperty = BindableProperty.Create(nameof(Label), typeof(string), typeof(DateEditor), null, BindingMode.OneWay);

        /// <summary>
        /// TwoWay, so dates set by the popup callback or by the toggle are pushed back to the bound
        /// source. Each change refreshes the text and then the validity flags.
        /// </summary>
        public static readonly BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(DateTime?), typeof(DateEditor), null, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((DateEditor)bindable).OnDateUpdated());

        public static readonly BindableProperty IsNullableProperty = BindableProperty.Create(nameof(IsNullable), typeof(bool), typeof(DateEditor), true, BindingMode.OneWay);

        public static readonly BindableProperty MaximumDateProperty = BindableProperty.Create(nameof(MaximumDate), typeof(DateTime?), typeof(DateEditor), null, BindingMode.OneWay);

        public static readonly BindableProperty MinimumDateProperty = BindableProperty.Create(nameof(MinimumDate), typeof(DateTime?), typeof(DateEditor), null, BindingMode.OneWay);

        public static readonly BindableProperty InitialDateProperty = BindableProperty.Create(nameof(InitialDate), typeof(DateTime?), typeof(DateEditor), DateHelper.GetCurrentDateTimeWithNoSeconds(), BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) => ((DateEditor)bindable).OnInitialDateUpdated());

        /// <summary>
        /// The setter is private, and SetInvalidState is the only place in this class that writes
        /// it.
        /// </summary>
        public static readonly BindableProperty IsInvalidProperty = BindableProperty.Create(nameof(IsInvalid), typeof(bool), typeof(DateEditor), false, BindingMode.OneWay);

        public static readonly BindableProperty ForceInvalidProperty = BindableProperty.Create(nameof(ForceInvalid), typeof(bool), typeof(DateEditor), false, BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) => ((DateEditor)bindable).OnForceInvalidationChaged());

        public static readonly BindableProperty IsTimeSupportedProperty = BindableProperty.Create(nameof(IsTimeSupported), typeof(bool), typeof(DateEditor), false, BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) => ((DateEditor)bindable).OnIsTimeSupportedChanged());

        /// <summary>
        /// Used both to round the fallback date in GetDateOnToggleChecked and as the step handed to
        /// the popup.
        /// </summary>
        public static readonly BindableProperty MinutesIntervalProperty = BindableProperty.Create(nameof(MinutesInterval), typeof(int), typeof(DateEditor), 1, BindingMode.OneWay);

        public static readonly BindableProperty IsWarningProperty = BindableProperty.Create(nameof(IsWarning), typeof(bool), typeof(DateEditor), false, BindingMode.OneWay);

        /// <summary>
        /// Evaluated against Date in SetInvalidState; leaving it null means IsWarning is always
        /// false.
        /// </summary>
        public static readonly BindableProperty WarningPredicateProperty = BindableProperty.Create(nameof(WarningPredicate), typeof(Func<DateTime?, bool>), typeof(DateEditor), null, BindingMode.OneWay);

        public static readonly BindableProperty IconSourceProperty = BindableProperty.Create(nameof(IconSource), typeof(string), typeof(DateEditor), NorbeVio.Resource.Graphics.Controls.DatePicker, BindingMode.OneWay);

        /// <summary>
        /// The last date worth restoring when the toggle goes back on. It is filled from Date when
        /// empty, set by the popup callback, and cleared on InitialDate or BindingContext changes.
        /// </summary>
        private DateTime? _previouslySetDate;
        private bool _isToggleChecked;
        /// <summary>
        /// Starts at 0 and is compared with BindingContext.GetHashCode() to detect a new context.
        /// </summary>
        private int _lastBindingContextHashCode;

        public string AdditionalText
        {
            get => (string)GetValue(AdditionalTextProperty);
            set => SetValue(AdditionalTextProperty, value);
        }

        public bool ValidatesDateRange
        {
            get => (bool)GetValue(ValidatesDateRangeProperty);
            set => SetValue(ValidatesDateRangeProperty, value);
        }

        public string Label
        {
            get => (string)GetValue(LabelProperty);
            set => SetValue(LabelProperty, value);
        }


        public DateTime? Date
        {
            get => (DateTime?)GetValue(DateProperty);
            set => SetValue(DateProperty, value);
        }

        public bool IsNullable
        {
            get => (bool)GetValue(IsNullableProperty);
            set => SetValue(IsNullableProperty, value);
        }

        public DateTime? MaximumDate
        {
            get => (DateTime?)GetValue(MaximumDateProperty);
            set => SetValue(MaximumDateProperty, value);
        }

        public DateTime? MinimumDate
        {
            get => (DateTime?)GetValue(MinimumDateProperty);
            set => SetValue(MinimumDateProperty, value);
        }

        public DateTime? InitialDate
        {
            get => (DateTime?)GetValue(InitialDateProperty);
            set => SetValue(InitialDateProperty, value);
        }

        public bool IsInvalid
        {
            get => (bool)GetValue(IsInvalidProperty);
            private set => SetValue(IsInvalidProperty, value);
        }

        public bool ForceInvalid
        {
            get => (bool)GetValue(ForceInvalidProperty);
            set => SetValue(ForceInvalidProperty, value);
        }

        public bool IsTimeSupported
        {
            get => (bool)GetValue(IsTimeSupportedProperty);
            set => SetValue(IsTimeSupportedProperty, value);
        }

        public int MinutesInterval
        {
            get => (int)GetValue(MinutesIntervalProperty);
            set => SetValue(MinutesIntervalProperty, value);
        }

        public bool IsWarning
        {
            get => (bool)GetValue(IsWarningProperty);
            set => SetValue(IsWarningProperty, value);
        }

        public Func<DateTime?, bool> WarningPredicate
        {
            get => (Func<DateTime?, bool>) GetValue(WarningPredicateProperty);
            set => SetValue(WarningPredicateProperty, value);
        }

        public string IconSource
        {
            get => (string)GetValue(IconSourceProperty);
            set => SetValue(IconSourceProperty, value);
        }

        private void OnValidatesDateRangeChanged()
        {
            SetInvalidState();
        }

        private void OnIsTimeSupportedChanged()
        {
            UpdateDateRelatedValues();
        }

        private void OnForceInvalidationChaged()
        {
            SetInvalidState();
        }

        private void OnDateUpdated()
        {
            UpdateDateRelatedValues();
            SetInvalidState();
        }

        private void OnInitialDateUpdated()
        {
            // Clearing first lets the next toggle-on fall back to the new InitialDate. If Date
            // already holds a value, UpdateDateRelatedValues immediately refills the remembered
            // date from it.
            _previouslySetDate = null;
            UpdateDateRelatedValues();
            SetInvalidState();
        }

        /// <summary>
        /// Precedence: remembered date, then InitialDate, then the current time. InitialDate is
        /// skipped when it is null or DateTime.MinValue. The result is rounded to MinutesInterval,
        /// and its time part is dropped when time is not supported.
        /// </summary>
        private DateTime? GetDateOnToggleChecked()
        {
            DateTime? result = _previouslySetDate ?? (!InitialDate.HasValue || InitialDate == DateTime.MinValue ? DateHelper.GetCurrentDateTimeWithNoSeconds() : InitialDate);
            result = DateHelper.RoundMinutes(result.Value, MinutesInterval);
            result = IsTimeSupported ? result.Value : result.Value.Date;

            return result;
        }

        /// <summary>
        /// Setting Date here re-enters through OnDateUpdated and UpdateDateRelatedValues, which
        /// assigns IsToggleChecked = Date != null. That value equals the one just stored, so the
        /// equality guard ends the recursion.
        /// </summary>
        public bool IsToggleChecked
        {
            get => _isToggleChecked;
            set
            {
                if (_isToggleChecked != value)
                {
                    _isToggleChecked = value;
                    OnPropertyChanged(nameof(IsToggleChecked));

                    if (IsToggleChecked)
                    {
                        // Turning the toggle on keeps an existing date and only supplies one when
                        // Date is empty.
                        if (!Date.HasValue)
                        {
                            Date = GetDateOnToggleChecked();
                        }
                    }
                    else
                    {
                        DateTime? toggledDate = null;
                        // Turning the toggle off nulls Date but leaves _previouslySetDate intact,
                        // so toggling on again restores the earlier date.
                        Date = toggledDate;
                    }
                }
            }
        }

        public DateEditor()
        {
            InitializeComponent();

            // Must run after InitializeComponent because it writes to DateText, which the XAML
            // creates. With no date bound yet, it shows the null-date text and leaves the toggle
            // off.
            UpdateDateRelatedValues();
        }

        public async Task OpenPicker()
        {
            // Seeds the popup with Date when DateHelper.IsValueSet accepts it; otherwise it uses
            // the same fallback as switching the toggle on.
            DateTime? previouslySetDate = DateHelper.IsValueSet(Date) ? Date : GetDateOnToggleChecked();
            var navigationData = new DatePickerPopupViewModelEx.NavigationData(IsTimeSupported, date =>
            {
                // The date is remembered before Date is assigned. This order means the refresh
                // triggered by the assignment sees the chosen value as the remembered one.
                _previouslySetDate = date;
                Date = date;
            }, previouslySetDate, MaximumDate, MinimumDate, MinutesInterval, null);
            await this.RetrieveDialog().ShowPopupAsync<DatePickerPopupViewModelEx, DatePickerPopupViewModelEx.NavigationData>(navigationData, PopupStyles.DatePickerModal(), true);
        }

        private async void OnOpenPickerTapped(object sender, EventArgs e)
        {
            // Event handlers must be async void, so any exception from the popup surfaces on the
            // UI context rather than to a caller.
            await OpenPicker();
        }

        private void SetInvalidState()
        {
            // Range failure only counts when ValidatesDateRange is on, while ForceInvalid marks
            // the field invalid regardless. Changing only MinimumDate, MaximumDate or
            // WarningPredicate does not run this method.
            var value = false;

            if (ValidatesDateRange)
            {
                value = !IsDateInRange(Date, MinimumDate, MaximumDate);
            }

            IsInvalid = value || ForceInvalid;

            IsWarning = WarningPredicate != null && WarningPredicate(Date);
        }

        /// <summary>
        /// Each missing bound counts as satisfied. Comparisons with a null date are false, so a
        /// null date is in range only when both bounds are null. Example: min Jan 1, max Jan 31;
        /// Jan 15 gives true, Feb 2 gives false, null gives false.
        /// </summary>
        private bool IsDateInRange(DateTime? date, DateTime? minimumDate, DateTime? maximumDate)
        {
            var inRange = maximumDate.HasValue ? date <= maximumDate : true;
            var result = (minimumDate.HasValue ? date >= minimumDate : true) && inRange;

            return result;
        }

        private void UpdateDateRelatedValues()
        {
            // A different BindingContext hash means the control now shows another source. The old
            // remembered date is dropped so it is not offered for the new one.
            if (BindingContext != null)
            {
                var lastBindingContextHashCode = BindingContext.GetHashCode();
                if (_lastBindingContextHashCode != lastBindingContextHashCode)
                {
                    _lastBindingContextHashCode = lastBindingContextHashCode;
                    _previouslySetDate = null;
                }
            }

            // Only fills an empty slot, so a remembered date survives while Date is null after
            // toggling off.
            if (!_previouslySetDate.HasValue)
            {
                _previouslySetDate = Date;
            }

            // "g" is the culture's short date plus short time, and "d" is the short date alone.
            // When Date is null, the localized null-date string is shown instead.
            DateText.Text = Date.HasValue
                ? Date.Value.ToString(IsTimeSupported ? "g" : "d")
                : SharedStrings.Common_Date_Null;

            // Keeps the toggle in step with Date. When Date is set externally, this goes through
            // the setter, but the guard stops it from writing Date again.
            IsToggleChecked = Date != null;
        }
    }
}
