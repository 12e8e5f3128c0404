/*
 * A view model for a popup that lets the user pick a date, and optionally a time, from scrolling
 * columns of selectable items. OnInitializeAsync copies the bounds, the callback and the time flag
 * from the navigation data, then calls SetDate. SetDate rebuilds the item collections, selects the
 * items matching the clamped date and updates the title, while a flag stops the selection setters
 * from reacting. When the user changes a selection, OnSelectedDateChanged rebuilds a date from the
 * selected items and clamps it; if needed, it re-runs SetDate on the main thread after a short
 * delay. OK passes the composed date to the callback and closes the popup, Cancel closes without
 * calling it, and Other switches between the compact month-and-year column and separate year and
 * month columns.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;

using NorbeVio.Bll.Converters;
using System.Globalization;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Logging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.Shared
{
    /// <summary>
    /// Context is the NavigationData passed to this popup; OnInitializeAsync and several helpers
    /// read it directly.
    /// </summary>
    public class DatePickerPopupViewModelEx : ContentViewModel<DatePickerPopupViewModelEx.NavigationData>
    {
        /// <summary>
        /// Immutable settings for one opening of the picker; every value is set once through the
        /// constructor.
        /// </summary>
        public class NavigationData
        {
            public bool IsTimeSupported { get; }
            public Action<DateTime> ResultCallback { get; }
            public DateTime? SelectedDate { get; }
            public DateTime? MaximumDate { get; }
            public DateTime? MinimumDate { get; }
            /// <summary>
            /// Step for the minute column and for rounding "now"; UpdateHoursAndMinutes treats zero
            /// or negative as 1.
            /// </summary>
            public int MinutesInterval { get; }
            public string UserHeaderText { get; }

            public NavigationData (bool isTimeSupported, Action<DateTime> resultCallback, DateTime? selectedDate, 
                DateTime? maximumDate, DateTime? minimumDate, int minutesInterval, string userHeaderText)
            {
                IsTimeSupported = isTimeSupported;
                ResultCallback = resultCallback;
                SelectedDate = selectedDate;
                MaximumDate = maximumDate;
                MinimumDate = minimumDate;
                MinutesInterval = minutesInterval;
                UserHeaderText = userHeaderText;
            }
        }

        public enum ItemModelType
        {
            YearAndMonth,
            Year,
            Month,
            Day,
            Hour,
            Minute
        }

        /// <summary>
        /// One entry in a picker column. Value carries only the component named by Type, and the
        /// parts it does not use default to year 1, January, day 1 or midnight.
        /// </summary>
        public class ItemModel
        {
		    public string DisplayText { get; set; }
            public DateTime Value { get; set; }
            public ItemModelType Type { get; set; }

            static string GetMonthName (int month)
            {
                return CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName (month);
            }

            static string GetDayName (int year, int month, int day)
            {
                var dt = new DateTime (year, month, day);
                return CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName (dt.DayOfWeek);
            }

            private ItemModel(string displayText, DateTime value, ItemModelType type)
            {
                DisplayText = displayText;
                Value = value;
                Type = type;
            }

            public static ItemModel Year (int year)
            {
                return new ItemModel (year.ToString (), new DateTime (year, 1, 1), ItemModelType.Year);
            }

            public static ItemModel Month (int month)
            {
                // The year is fixed at 1, so only Value.Month is meaningful for a Month item.
                return new ItemModel (GetMonthName (month), new DateTime (1, month, 1), ItemModelType.Month);
            }

            public static ItemModel YearAndMonth (int year, int month)
            {
                // The two-digit year suffix appears only for years other than the current one,
                // e.g. 2031 gives "31" and 1999 gives "99".
                string year_str = year == DateTime.Now.Year ? string.Empty : $"{year % 100:D2}";
                return new ItemModel (GetMonthName (month) + " " + year_str, new DateTime (year, month, 1), ItemModelType.YearAndMonth);
            }

            public static ItemModel Day (int year, int month, int day)
            {
                // The weekday name comes from the real year and month, but Value keeps only the
                // day in January of year 1. Every day number 1 to 31 fits in that month.
                return new ItemModel ($"{GetDayName (year, month, day)} {day}", new DateTime (1, 1, day), ItemModelType.Day);
            }

            public static ItemModel Hour (int hour)
            {
                return new ItemModel ($"{hour:D2}", new DateTime (1, 1, 1, hour, 0, 0), ItemModelType.Hour);
            }

            public static ItemModel Minute (int minute)
            {
                return new ItemModel ($"{minute:D2}", new DateTime (1, 1, 1, 0, minute, 0), ItemModelType.Minute);
            }

            /// <summary>
            /// Hashes the same Value and Type that Equals compares, so equal items from rebuilt
            /// collections hash alike.
            /// </summary>
            public override int GetHashCode ()
            {
                return $"{Value} {Type}".GetHashCode ();
            }

            /// <summary>
            /// Equality by Value and Type lets a freshly built item match one selected from an
            /// earlier collection.
            /// </summary>
            public override bool Equals (object obj)
            {
                if (obj is ItemModel dateItem && Value == dateItem.Value && Type == dateItem.Type)
                    return true;

                return false;
            }

        }

        /// <summary>
        /// Name of the property the view shows for each item.
        /// </summary>
        public string DisplayMemberPath => nameof (ItemModel.DisplayText);

        /// <summary>
        /// Optional bounds copied from Context; null means that side is open. GetDateInBoundaries
        /// and the column builders read them.
        /// </summary>
        private DateTime? _maximumDate;
        private DateTime? _minimumDate;
        /// <summary>
        /// Receives the chosen date on OK, before the popup closes.
        /// </summary>
        private Action<DateTime> _onSaveAction;

        private ObservableCollection<ItemModel> _years;
        public ObservableCollection<ItemModel> Years
        {
            get => _years;
            set => SetField (ref _years, value);
        }

        private ItemModel _selectedYear;
        public ItemModel SelectedYear
        {
            get => _selectedYear;
            set
            {
                // SetField reports whether the value changed, so only a real change recomputes the
                // date. The same pattern repeats for month, day, hour and minute.
                if (SetField (ref _selectedYear, value))
                {
                    SetField (ref _selectedYear, value);
                    OnSelectedDateChanged ();
                }
            }
        }

        private ObservableCollection<ItemModel> _months;
        public ObservableCollection<ItemModel> Months
        {
            get => _months;
            set => SetField (ref _months, value);
        }

        private ItemModel _selectedMonth;
        public ItemModel SelectedMonth
        {
            get => _selectedMonth;
            set
            {
                if (SetField (ref _selectedMonth, value))
                {
                    SetField (ref _selectedMonth, value);
                    OnSelectedDateChanged ();
                }
            }
        }

        private ObservableCollection<ItemModel> _days;
        public ObservableCollection<ItemModel> Days
        {
            get => _days;
            set => SetField (ref _days, value);
        }

        private ItemModel _selectedDay;
        public ItemModel SelectedDay
        {
            get => _selectedDay;
            set
            {
                if (SetField (ref _selectedDay, value))
                {
                    SetField (ref _selectedDay, value);
                    OnSelectedDateChanged ();
                }
            }
        }

        private ObservableCollection<ItemModel> _hours;
        public ObservableCollection<ItemModel> Hours
        {
            get => _hours;
            set => SetField (ref _hours, value);
        }

        private ItemModel _selectedHour;
        public ItemModel SelectedHour
        {
            get => _selectedHour;
            set
            {
                if (SetField (ref _selectedHour, value))
                {
                    SetField (ref _selectedHour, value);
                    OnSelectedDateChanged ();
                }
            }
        }

        private ObservableCollection<ItemModel> _minutes;
        public ObservableCollection<ItemModel> Minutes
        {
            get => _minutes;
            set => SetField (ref _minutes, value);
        }

        private ItemModel _selectedMinute;
        public ItemModel SelectedMinute
        {
            get => _selectedMinute;
            set
            {
                if (SetField (ref _selectedMinute, value))
                {
                    SetField (ref _selectedMinute, value);
                    OnSelectedDateChanged ();
                }
            }
        }

        public CustomCommand SetToNowCommand { get; }
        public CustomCommand OkCommand { get; }
        public CustomCommand CancelCommand { get; }
        public CustomCommand OtherCommand { get; }

        /// <summary>
        /// Starts in compact mode. The setter also raises change notifications for the two
        /// properties derived from it.
        /// </summary>
        private bool _isCompactMode = true;
        public bool IsCompactMode
        {
            get => _isCompactMode;
            set
            {
                SetField (ref _isCompactMode, value);
                OnPropertyChanged (nameof (ShowYearsColumn));
                OnPropertyChanged (nameof (OtherButtonTitle));
            }
        }

        public bool ShowYearsColumn => !IsCompactMode;

        public string OtherButtonTitle => IsCompactMode ? SharedStrings.DatePickerPopup_Other : SharedStrings.DatePickerPopup_Compact;

        private bool _isTimeSupported;
        public bool IsTimeSupported
        {
            get => _isTimeSupported;
            set => SetField (ref _isTimeSupported, value);
        }

        private string _toolbarTitle;
        public string ToolbarTitle
        {
            get => _toolbarTitle;
            set => SetField (ref _toolbarTitle, value);
        }

        public DatePickerPopupViewModelEx() : base()
        {
            SetToNowCommand = new CustomCommand (SetToNow);
            OkCommand = new CustomCommand (Save);
            CancelCommand = new CustomCommand (Cancel);
            OtherCommand = new CustomCommand (Other);
        }

        protected override Task OnInitializeAsync ()
        {
            IsTimeSupported = Context.IsTimeSupported;

            _maximumDate = Context.MaximumDate;
            _minimumDate = Context.MinimumDate;
            _onSaveAction = Context.ResultCallback;

            SetDate (Context.SelectedDate);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Date most recently applied by SetDate. OnSelectedDateChanged compares against it to skip
        /// a rebuild when the year and month stay the same.
        /// </summary>
        DateTime _lastDateToSet;

        /// <summary>
        /// True while SetDate is assigning selections, so the setters it triggers do not call
        /// OnSelectedDateChanged again.
        /// </summary>
        bool _creatingDateSource;

        void OnSelectedDateChanged()
        {
            if (!_creatingDateSource)
            {
                // Null when the selections form no valid DateTime; then nothing is updated.
                var dateFromItems = GetSelectedDateFromBoundValues ();

                if (dateFromItems != null)
                {
                    var dateToSet = GetDateInBoundaries (dateFromItems.Value);

                    // A rebuild is skipped only when clamping changed nothing and the year and
                    // month match the last applied date. Example: with the last date 2024-03-10,
                    // picking day 12 changes only the title. Picking April schedules a rebuild so
                    // the day column gets 30 entries. A date beyond a bound is clamped, so the
                    // rebuild moves the selection back to the bound.
                    if (!(dateToSet == dateFromItems && dateFromItems.Value.Year == _lastDateToSet.Year && dateFromItems.Value.Month == _lastDateToSet.Month && dateToSet.Year == _lastDateToSet.Year && dateToSet.Month == _lastDateToSet.Month))
                    {
                        // The rebuild runs later on the main thread. Passing userScrolled true
                        // keeps the year, month, hour and minute lists and rebuilds only the days.
                        ThreadHelper.BeginInvokeOnMainThread (
                            async () =>
                            {
                                // we need to behave as a timer because otherwise autoscroll would not work
                                await Task.Delay (100);

                                var watch = StopWatchHelper.Start();
                                SetDate (dateToSet, true);
                                StopWatchHelper.Stop(watch, "", true);
                            }
                        );
                    }
                
                    // The title follows the clamped date at once, even when the rebuild is still
                    // pending.
                    UpdateToolbarTitle(dateToSet);
                }
            }
        }

        void UpdateToolbarTitle (DateTime date)
        {
            // A non-empty UserHeaderText always wins over the computed long date and week text.
            ToolbarTitle = !string.IsNullOrEmpty(Context?.UserHeaderText) ? Context.UserHeaderText : DateHelper.GetCurrentLongDate(date) + " - " + DateHelper.GetWeekString(date);
        }

        void UpdateYearsAndMonth (DateTime dateToSet)
        {
            if (IsCompactMode)
            {
                // make a new list to force columns update cycle
                Years = new ObservableRangeCollection<ItemModel>();

                // The compact column covers six months on either side of the date, cut to the
                // bounds. Example: 2024-03-15 gives 2023-09-15 to 2024-09-15, and the loop
                // starting at the first of the month yields 13 entries, Sep 2023 to Sep 2024.
                var start = dateToSet.AddMonths (-6);
                if (_minimumDate != null && start < _minimumDate)
                    start = _minimumDate.Value;

                var end = dateToSet.AddMonths (6);
                if (_maximumDate != null && end > _maximumDate)
                    end = _maximumDate.Value;

                var dateItems = new ObservableCollection<ItemModel>();

                for (var date = new DateTime(start.Year, start.Month, 1); date <= end;  date = date.AddMonths (1))
                {
                    dateItems.Add(ItemModel.YearAndMonth (date.Year, date.Month));
                }

                Months = dateItems;
            }
            else
            {
                var now = DateTime.Now;

                // Without bounds the year list spans 50 years around both today and the date.
                // Example: in 2024 with a 1990 date it runs from 1940 to 2074.
                var minYear = _minimumDate?.Year ?? Math.Min (now.Year - 50, dateToSet.Year - 50);
                var maxYear = _maximumDate?.Year ?? Math.Max (now.Year + 50, dateToSet.Year + 50);

                var yearItems = new ObservableCollection<ItemModel>();
                for (int i = minYear; i <= maxYear; i++)
                    yearItems.Add (ItemModel.Year (i));

                Years = yearItems;

                var monthItems = new ObservableCollection<ItemModel>();
                for (int i = 1; i <= 12; i++)
                    monthItems.Add (ItemModel.Month (i));

                Months = monthItems;
            }
        }

        void UpdateDays (DateTime dateToSet)
        {
            var dateItems = GetDays (dateToSet.Year, dateToSet.Month);
            Days = dateItems;
        }

        void UpdateHoursAndMinutes (DateTime dateToSet)
        {
            var hourItems = new ObservableCollection<ItemModel>();
            for (int i = 0; i <= 23; i++)
                hourItems.Add (ItemModel.Hour (i));

            Hours = hourItems;

            var minuteItems = new ObservableCollection<ItemModel> ();

            // align to steps
            var minutesInterval = Context.MinutesInterval > 0 ? Context.MinutesInterval : 1;

            for (int i = 0; i <= 59; i++)
            {
                if (!IsCompactMode || i == dateToSet.Minute || i % minutesInterval == 0)
                {
                    minuteItems.Add (ItemModel.Minute (i));
                }
            }

            Minutes = minuteItems;
        }

        void SelectDate (DateTime dateToSet)
        {
            if (IsCompactMode)
            {
                // The year column is unused in compact mode. Clearing it makes
                // GetSelectedDateFromBoundValues take the year from the month item.
                SelectedYear = null;
                SelectedMonth = Months.FirstOrDefault (x => x.Value.Year == dateToSet.Year && x.Value.Month == dateToSet.Month);
            }
            else
            {
                SelectedYear = Years.FirstOrDefault (x => x.Value.Year == dateToSet.Year);
                SelectedMonth = Months.FirstOrDefault (x => x.Value.Month == dateToSet.Month);
            }

            // Lookups run against the collections just rebuilt; a value with no matching item
            // leaves that selection null.
            SelectedDay = Days.FirstOrDefault (x => x.Value.Day == dateToSet.Day);

            SelectedHour = Hours.FirstOrDefault (x => x.Value.Hour == dateToSet.Hour);
            SelectedMinute = Minutes.FirstOrDefault (x => x.Value.Minute == dateToSet.Minute);
        }

        /// <summary>
        /// The order matters: raise the guard flag, choose and clamp the date, rebuild the lists,
        /// select items, set the title, then record the date. Exceptions are logged and swallowed,
        /// and the flag is always reset in finally so user changes are handled again.
        /// </summary>
        void SetDate (DateTime? date, bool userScrolled = false)
        {
            try
            {
                _creatingDateSource = true;

                var now = DateTime.Now;
                // A null date means "now", rounded to the minute step by DateHelper.
                var dateWillSet = date ?? DateHelper.RoundMinutes (now, Context.MinutesInterval);
                var dateToSet = GetDateInBoundaries (dateWillSet);

                if (!userScrolled)
                {
                    UpdateYearsAndMonth (dateToSet);
                }

                UpdateDays (dateToSet);

                if (!userScrolled)
                {
                    UpdateHoursAndMinutes (dateToSet);
                }
                
                SelectDate (dateToSet);
                UpdateToolbarTitle (dateToSet);

                _lastDateToSet = dateToSet;
            }
            catch (Exception ex)
            {
                Logger.Error (ex);
            }
            finally
            {
                _creatingDateSource = false;
            }
        }

        ObservableCollection<ItemModel> GetDays (int year, int month)
        {
            var dayItems = new ObservableCollection<ItemModel>();
            // DaysInMonth handles leap years, so February 2024 gets 29 items.
            for (int i = 1; i <= DateTime.DaysInMonth (year, month); i++)
                dayItems.Add (ItemModel.Day (year, month, i));

            return dayItems;
        }

        DateTime? GetSelectedDateFromBoundValues ()
        {
            try
            {
                // The year comes from the year column in the non-compact layout, otherwise from
                // the compact month item, and defaults to 1.
                var year = SelectedYear?.Value.Year ?? SelectedMonth?.Value.Year ?? 1;
                var month = SelectedMonth?.Value.Month ?? 1;

                var day = SelectedDay?.Value.Day ?? 1;
                // Caps the day to the month's length, e.g. day 31 with February 2023 becomes 28.
                if (day > DateTime.DaysInMonth (year, month))
                    day = DateTime.DaysInMonth (year, month);

                // Without time support, hour and minute are forced to zero whatever is selected.
                var hour = IsTimeSupported ? SelectedHour?.Value.Hour ?? 0 : 0;
                var minute = IsTimeSupported ? SelectedMinute?.Value.Minute ?? 0 : 0;

                var date = new DateTime (year, month, day, hour, minute, 0);
                return date;
            }
            catch
            {
                // Any failure building the DateTime yields null instead of throwing.
                return null;
            }
        }

        /// <summary>
        /// If no date can be composed, the popup closes without calling the callback.
        /// </summary>
        async Task Save()
        {
            var selectedDate = GetSelectedDateFromBoundValues ();

            if (selectedDate != null)
            {
                await ClosePicker (true, selectedDate);
            }
            else
            {
                await ClosePicker (false);
            }
        }

        async Task Cancel ()
        {
            await ClosePicker ();
        }

        Task SetToNow ()
        {
            var roundedNow = DateHelper.RoundMinutes (DateTime.Now, Context.MinutesInterval);
            SetDate (roundedNow);
            return Task.CompletedTask;
        }

        /// <summary>
        /// The date is read before the toggle because the toggle changes where the year comes from.
        /// SetDate then rebuilds every column for the new layout.
        /// </summary>
        Task Other ()
        {
            var selectedDate = GetSelectedDateFromBoundValues ();
            IsCompactMode = !IsCompactMode;
            SetDate (selectedDate);
            return Task.CompletedTask;
        }

        /// <summary>
        /// With the default arguments this only closes the popup. When saving, the callback runs
        /// before the close.
        /// </summary>
        async Task ClosePicker (bool isSave = false, DateTime? selectedDate = null)
        {
            if (isSave && selectedDate != null)
            {
                var date = selectedDate.Value;
                _onSaveAction (date);
            }

            await Dialog.ClosePopupAsync ();
        }

        /// <summary>
        /// The maximum is checked first, so when both bounds are set a date above the maximum
        /// returns the maximum without checking the minimum.
        /// </summary>
        DateTime GetDateInBoundaries (DateTime date)
        {
            if (_maximumDate != null && date > _maximumDate.Value)
                return _maximumDate.Value;

            if (_minimumDate != null && date < _minimumDate.Value)
                return _minimumDate.Value;

            return date;
        }
    }
}
