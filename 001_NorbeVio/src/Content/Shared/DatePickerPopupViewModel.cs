/*
 * Drives a popup date picker, with optional time, whose columns hold year, abbreviated month, day
 * and, when time is enabled, hour and minute, all as strings. On initialization it copies the
 * navigation settings and then builds the column headers, column items and first selection on the
 * main thread. The selection is a string collection in the same column order. Each change is
 * clamped to the month's length and to the optional minimum and maximum, the day column is rebuilt
 * for the new month, and the header text is refreshed. The OK command converts the selection back
 * to a DateTime and passes it to the caller's callback before closing; Cancel only closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using NorbeVio.Bll.Converters;
using NorbeVio.Core.ViewModels;
using NorbeVio.Core.Helpers;
using Syncfusion.SfPicker.XForms;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.Shared
{
    public class DatePickerPopupViewModel : ContentViewModel<DatePickerPopupViewModel.NavigationData>
    {
        #region Properties
        /// <summary>
        /// With no caller-supplied header text, shows the long date and week string of the last
        /// selection validated in OnSelectedDateChanged; the view re-reads it only when that method
        /// raises the change notification.
        /// </summary>
        public string HeaderText
        {
            get
            {
                if (string.IsNullOrEmpty(Context?.UserHeaderText))
                {
                    return DateHelper.GetCurrentLongDate(_selectedDateDateTime) + " - " + DateHelper.GetWeekString(_selectedDateDateTime);
                }
                else
                {
                    return Context.UserHeaderText;
                }
            }
        }

        public object SelectedDate
        {
            get => _selectedDate;
            set
            {
                // Collections of two items or fewer are ignored, so a partial selection from the
                // picker never replaces a full one; null is still accepted.
                if (value != null && (value as IList).Count <= 2) return;
                // DatesAreSame compares element by element as strings, so a new collection
                // instance holding the same values neither raises a notification nor re-runs the
                // validation.
                if (!DatesAreSame(_selectedDate, value))
                {
                    var oldSelectedDate = _selectedDate;
                    if (SetField(ref _selectedDate, value))
                    {
                        OnSelectedDateChanged(oldSelectedDate);
                    }
                }
            }
        }

        public ObservableCollection<object> DateSource
        {
            get => _dateSource;
            set => SetField(ref _dateSource, value);
        }

        public ObservableCollection<object> ColumnHeaderText
        {
            get => _columnHeaderText;
            set => SetField(ref _columnHeaderText, value);
        }

        public bool IsNowVisible
        {
            get => _isNowVisible;
            private set => SetField(ref _isNowVisible, value);
        }
        #endregion

        #region Commands지

        public CustomCommand SetToNowCommand { get; }
        public CustomCommand<SfPicker> OkCommand { get; }
        public CustomCommand<SfPicker> CancelCommand { get; }

        #endregion

        #region Methods지

        protected override async Task OnInitializeAsync()
        {
            // The settings are copied into fields before CreatePicker runs because it and the
            // conversion helpers read these fields rather than Context.
            _isTimeSupported = Context.IsTimeSupported;
            _maximumDate = Context.MaximumDate;
            _minimumDate = Context.MinimumDate;
            _onSaveAction = Context.ResultCallback;

            await CreatePicker(Context.SelectedDate);
        }
        #endregion

        #region Private members

        public DatePickerPopupViewModel()
        {
            SetToNowCommand = new CustomCommand(SetToNow);
            OkCommand = new CustomCommand<SfPicker>(Save);
            CancelCommand = new CustomCommand<SfPicker>(Cancel);

            // On iOS both collections exist from the start, so CreatePicker clears and refills the
            // same instances instead of assigning new ones.
            if (Device.RuntimePlatform == Device.iOS)
            {
                DateSource = new ObservableCollection<object>();
                ColumnHeaderText = new ObservableCollection<object>();

            }
        }

        private async Task CreatePicker(DateTime? date)
        {
            await ThreadHelper.BeginInvokeOnMainThreadAsync(() =>
            {
                var columHeader = new ObservableCollection<object> { SharedStrings.Common_Year, SharedStrings.Common_Month, SharedStrings.Common_Day };
                if (_isTimeSupported)
                {
                    columHeader.Add(SharedStrings.Common_Hour);
                    columHeader.Add(SharedStrings.Common_Minute);
                }

                // Refilling an existing collection keeps the bound instance, so the view sees item
                // changes instead of a replaced property.
                if(ColumnHeaderText == null)
                {
                    ColumnHeaderText = columHeader;
                }
                else
                {
                    ColumnHeaderText.Clear();
                    columHeader.ForEach(ColumnHeaderText.Add);
                }

                var now = DateTime.Now;

                // With no initial date, the current time is rounded using the minute interval and
                // then clamped into the allowed range.
                var selectedDate = date ?? DateHelper.RoundMinutes(now, Context.MinutesInterval);
                var dateToSet = GetDateInBoundaries(selectedDate);
                var years = new ObservableCollection<object>();

                // Without explicit bounds, the year column reaches ten years past both now and the
                // initial date; for a selection five years after now, it runs from ten years
                // before now to fifteen years after.
                var minYear = _minimumDate?.Year ?? Math.Min(now.Year, dateToSet.Year) - 10;
                var maxYear = _maximumDate?.Year ?? Math.Max(now.Year, dateToSet.Year) + 10;
                for (var i = minYear; i <= maxYear; i++)
                {
                    years.Add(i.ToString());
                }
                // AbbreviatedMonthNames has thirteen entries, the last one empty for twelve-month
                // calendars, so only the first twelve become picker items.
                var months = new ObservableCollection<object>(CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedMonthNames.Take(12));
                var days = GetDayCollection(dateToSet);

                var collection = new ObservableCollection<object> { years, months, days };

                if (_isTimeSupported)
                {
                    var hour = new ObservableCollection<object>(CreateNumberCollection(0, 23));
                    // The initial minute is forced into the list even if it is off the interval,
                    // so with an interval of 15 and a minute of 7 the column holds 0, 7, 15, 30,
                    // 45 and the selection still has a matching item.
                    var forceInclude = new List<int> { dateToSet.Minute };
                    var minute = new ObservableCollection<object>(CreateNumberCollection(0, 59, Context.MinutesInterval, forceInclude));
                    collection.Add(hour);
                    collection.Add(minute);
                }

                if (DateSource == null)
                {
                    DateSource = collection;
                }
                else
                {
                    DateSource.Clear();
                    collection.ForEach(DateSource.Add);
                }

                var startDate = _minimumDate ?? new DateTime(int.Parse(years[0].ToString()), GetSelectedMonthNumber(months[1].ToString()), int.Parse(days[0].ToString()));
                // The Now button stays visible only when the current time lies between the start
                // of the range and its end; with no maximum and time enabled, the derived end date
                // is moved to 23:59 of its day.
                if (startDate > now)
                {
                    IsNowVisible = false;
                }
                else
                {
                    var endDate = _maximumDate ?? new DateTime(int.Parse(years.Last().ToString()),
                                                               GetSelectedMonthNumber(months.Last().ToString()),
                                                               int.Parse(days.Last().ToString()));
                    if (endDate != _maximumDate && _isTimeSupported)
                    {
                        endDate = endDate.AddHours(23).AddMinutes(59);
                    }

                    if (endDate < now)
                    {
                        IsNowVisible = false;
                    }
                }

                // Assigning through the setter runs OnSelectedDateChanged, which sets the header
                // date and checks the day column against the chosen month.
                SelectedDate = ConvertDateTimeToCollection(dateToSet);

            });
        }

        private void OnSelectedDateChanged(object oldSelectedDate)
        {
            // An old selection shorter than three columns is dropped so it cannot supply a
            // fallback day.
            var oldDate = oldSelectedDate as ObservableCollection<object>;
            if (oldDate?.Count < 3)
            {
                oldDate = null;
            }
            if (DateSource == null || DateSource.Count < 3)
            {
                return;
            }
            if (!(SelectedDate is ObservableCollection<object> newSelectedDate) || newSelectedDate.Count < 3)
            {
                return;
            }

            //Uklanjanje 31 u znaèajama kada je odabran mesec koji nema trideset prvi dan
            var year = int.Parse(newSelectedDate[0].ToString());
            var month = GetSelectedMonthNumber(newSelectedDate[1].ToString());
            // A missing day falls back to the previous selection's day and then to int.MaxValue,
            // which the next line cuts to the month length; for example, day 31 with February in a
            // non-leap year gives 28.
            var day = int.Parse((newSelectedDate[2] ?? oldDate?[2] ?? int.MaxValue).ToString());
            var validatedDay = Math.Min(day, DateTime.DaysInMonth(year, month));

            var hour = _isTimeSupported ? int.Parse(newSelectedDate[3].ToString()) : 0;
            var minute = _isTimeSupported ? int.Parse(newSelectedDate[4].ToString()) : 0;
            var newDate = new DateTime(year, month, validatedDay, hour, minute, 0);

            var dateInBoundaries = GetDateInBoundaries(newDate);
            // The || short-circuits, so the unclamped DateTime is built only when the day is valid
            // for the month; when either the day or the bounds changed the value, the corrected
            // parts are written back into the selection.
            if (day != validatedDay || dateInBoundaries != new DateTime(year, month, day, hour, minute, 0))
            {
                var dateInBoundariesCollection = ConvertDateTimeToCollection(dateInBoundaries);
                if (SelectedDate is ObservableCollection<object> selectedDate)
                {
                    var minLength = Math.Min(dateInBoundariesCollection.Count, selectedDate.Count);
                    for (int i = 0; i < minLength; i++)
                    {
                        // Items are replaced in place rather than assigning SelectedDate, so the
                        // correction does not run the setter or this method again.
                        selectedDate[i] = dateInBoundariesCollection[i];
                    }
                }
            }

            try
            {
                // The day column is swapped only when its length or its first or last item differs
                // from the month's, so moving between two 31-day months leaves it untouched; any
                // exception in this step is swallowed.
                if (DateSource[2] is ObservableCollection<object> dayCollection)
                {
                    var dayCollectionNew = GetDayCollection(dateInBoundaries);
                    if (dayCollection.Count != dayCollectionNew.Count || 
                        !dayCollection.First().ToString().Equals(dayCollectionNew.First().ToString()) || 
                        !dayCollection.Last().ToString().Equals(dayCollectionNew.Last().ToString()))
                    {
                        DateSource[2] = dayCollectionNew;
                    }
                }
            }
            catch { }

            // Stores the clamped value that HeaderText formats, then tells the view to re-read the
            // header.
            _selectedDateDateTime = dateInBoundaries;
            OnPropertyChanged(nameof(HeaderText));
        }

        #region Commands methods
        private async Task Save(SfPicker picker)
        {
            // A selection of at least three columns is converted, with the day clamped again, and
            // saved; a shorter one closes without calling back.
            var result = (ObservableCollection<object>)SelectedDate;
            if (result.Count >= 3)
            {
                var selectedDate = ConvertCollectionToDateTime(result);
                await ClosePicker(true, selectedDate);
            }
            else
            {
                await ClosePicker(false);
            }
        }

        private async Task Cancel(SfPicker picker)
        {
            await ClosePicker(false);
        }

        #endregion Commands methods

        private Task SetToNow()
        {
            var now = DateTime.Now;
            // Rounded with the same interval as the initial selection; the setter then clamps the
            // value to the bounds and refreshes the day column.
            now = DateHelper.RoundMinutes(now, Context.MinutesInterval);
            var setNow = ConvertDateTimeToCollection(now);
            SelectedDate = setNow;
            return Task.CompletedTask;
        }

        private async Task ClosePicker(bool isSave, DateTime? selectedDate = null)
        {
            // The callback runs only for a save with a value, and it runs before the popup closes.
            if (isSave && selectedDate.HasValue)
            {
                var resultDate = selectedDate.Value;
                _onSaveAction(resultDate);
            }
            await Dialog.ClosePopupAsync();
        }

        /// <summary>
        /// Returns the date clamped to the optional bounds; when the minimum lies after the maximum
        /// and the date falls below the one and above the other, the maximum wins.
        /// </summary>
        private DateTime GetDateInBoundaries(DateTime date)
        {
            if (_minimumDate.HasValue && _minimumDate > date)
            {
                if (_maximumDate.HasValue && _maximumDate < date)
                {
                    return _maximumDate.Value;
                }
                return _minimumDate.Value;
            }
            else if (_maximumDate.HasValue && _maximumDate < date)
            {
                return _maximumDate.Value;
            }
            else
            {
                return date;
            }
        }

        /// <summary>
        /// Two nulls are equal and a single null is not; otherwise both must be lists of the same
        /// length whose items match as strings, with null items treated as empty strings.
        /// </summary>
        private bool DatesAreSame(object date1, object date2)
        {
            if (date1 == null && date2 == null)
            {
                return true;
            }

            if (date1 == null || date2 == null)
            {
                return false;
            }

            var collectionDate1 = (IList<object>)date1;
            var collectionDate2 = (IList<object>)date2;

            if (collectionDate1.Count != collectionDate2.Count)
            {
                return false;
            }

            var dateIsTheSame = true;
            for (int i = 0; i < collectionDate1.Count; i++)
            {
                var date1Value = collectionDate1[i]?.ToString() ?? string.Empty;
                var date2Value = collectionDate2[i]?.ToString() ?? string.Empty;

                if (date1Value.Equals(date2Value) == false)
                {
                    dateIsTheSame = false;
                }
            }

            return dateIsTheSame;
        }

        private ObservableCollection<object> GetDayCollection(DateTime dateToSet)
        {
            return new ObservableCollection<object>(CreateNumberCollection(1,
                DateTime.DaysInMonth(dateToSet.Year, dateToSet.Month)));
        }

        /// <summary>
        /// Yields numbers as strings from from to to inclusive; with an interval above 1 only its
        /// multiples are kept, plus any forced values, while a null interval or an interval of 1
        /// keeps every number.
        /// </summary>
        private IEnumerable<object> CreateNumberCollection(int from, int to, int? interval = null, List<int> forceInclude = null)
        {
            for (var number = from; number <= to; number++)
            {
                var includeTime = true;
                if (interval > 1)
                {
                    includeTime = number % interval == 0;
                }

                if (includeTime || forceInclude != null && forceInclude.Contains(number))
                {
                    yield return number.ToString();
                }
            }
        }

        /// <summary>
        /// Builds a selection in picker column order, using the current culture's abbreviated month
        /// name so that it matches an item in the month column.
        /// </summary>
        private ObservableCollection<object> ConvertDateTimeToCollection(DateTime selectedDateTime)
        {
            var dateAndTime = new ObservableCollection<object>
            {
                selectedDateTime.Year.ToString(),
                CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedMonthNames[selectedDateTime.Month - 1],
                selectedDateTime.Day.ToString()
            };

            if (_isTimeSupported)
            {
                dateAndTime.Add(selectedDateTime.Hour.ToString());
                dateAndTime.Add(selectedDateTime.Minute.ToString());
            }
            return dateAndTime;
        }

        private DateTime ConvertCollectionToDateTime(IReadOnlyList<object> collection)
        {
            var year = int.Parse(collection[0].ToString());
            var month = GetSelectedMonthNumber(collection[1].ToString());
            var monthDaysCount = DateTime.DaysInMonth(year, month);
            // Clamps the day to the month length, so day 31 saved with a 30-day month becomes 30.
            var day = Math.Min(Convert.ToInt32(collection[2]), monthDaysCount);

            var date = new DateTime(year, month, day);

            if (_isTimeSupported)
            {
                date = date.AddHours(int.Parse(collection[3].ToString()));
                date = date.AddMinutes(int.Parse(collection[4].ToString()));
            }

            return date;
        }

        /// <summary>
        /// Returns 1 to 12 for a matching abbreviated name; a name that is not in the culture's
        /// list gives 0.
        /// </summary>
        private int GetSelectedMonthNumber(string monthName)
        {
            //Prvi mesec vraæamo kao 1 umesto postojeæeg zero-base sistema .NET kalendara gde je prvi mesec 0-ti
            return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedMonthNames.ToList().IndexOf(monthName) + 1;
        }

        #endregion Private members

        #region Fields

        private bool _isTimeSupported;
        private DateTime? _maximumDate;
        private DateTime? _minimumDate;
        private Action<DateTime> _onSaveAction;
        /// <summary>
        /// Last validated selection as a DateTime; HeaderText formats it.
        /// </summary>
        private DateTime _selectedDateDateTime;

        private object _selectedDate;
        private ObservableCollection<object> _dateSource;
        /// <summary>
        /// Starts with one empty header so the bound collection is never null on any platform;
        /// CreatePicker replaces its contents.
        /// </summary>
        private ObservableCollection<object> _columnHeaderText = new ObservableCollection<object> { "" };
        private bool _isNowVisible = true;

        #endregion Fields

        /// <summary>
        /// Settings passed when opening the popup; MinutesInterval sets both the step of the minute
        /// column and the rounding applied to the current time.
        /// </summary>
        public class NavigationData
        {
            public bool IsTimeSupported { get; }
            public Action<DateTime> ResultCallback { get; }
            public DateTime? SelectedDate { get; }
            public DateTime? MaximumDate { get; }
            public DateTime? MinimumDate { get; }
            public int MinutesInterval { get; }
            public string UserHeaderText { get; }

            public NavigationData(bool isTimeSupported, Action<DateTime> resultCallback, DateTime? selectedDate, DateTime? maximumDate,
                                  DateTime? minimumDate, int minutesInterval, string userHeaderText)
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
    }
}
