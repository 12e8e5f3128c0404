/*
 * Lets the user choose a timers-report period and a from/to date range, then hands the choice back
 * to the previous screen. The starting period and range come from the context passed in. Choosing
 * a different period replaces both dates with a range computed for that period. Editing either
 * date keeps the from date no later than the to date. Submit returns a ScreenResult and Cancel
 * navigates back without one.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Managers.Reports.TimersReport;
using NorbeVio.Bll.Models;
using NorbeVio.Content.SharedListItems;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.TimersReport
{
    public class TimersReportFilterViewModel : ContentViewModel<TimersReportFilterParams>
    {
        #region · Vars ·

        private ListItemPickerViewModelBase _selectedPeriod;
        private DateTime _fromDate;
        private DateTime _toDate;
        #endregion

        #region · Properties ·

        public List<ListItemPickerViewModelBase> Periods { get; }

        public ListItemPickerViewModelBase SelectedPeriod
        {
            get { return _selectedPeriod; }

            set
            {
                // Only a real change recomputes the dates, and that recomputation overwrites any
                // dates the user typed by hand; the Id is cast straight to TimersReportPeriod.
                if (SetField(ref _selectedPeriod, value))
                    UpdateDates((TimersReportPeriod)_selectedPeriod.Id);
            }
        }

        public DateTime FromDate
        {
            get { return _fromDate; }

            set
            {
                if (SetField(ref _fromDate, value))
                {
                    // The other date's backing field is written directly so ToDate's own clamping
                    // is not re-entered; e.g. setting FromDate to the 10th while ToDate is the 8th
                    // moves ToDate to the 10th.
                    if (_fromDate.CompareTo(_toDate) > 0)
                    {
                        _toDate = _fromDate;
                        OnPropertyChanged("ToDate");
                    }
                }
            }
        }

        public DateTime ToDate
        {
            get { return _toDate; }

            set
            {
                if (SetField(ref _toDate, value))
                {
                    // Mirror of FromDate's rule: a ToDate earlier than FromDate pulls FromDate
                    // back to the same value.
                    if (_toDate.CompareTo(_fromDate) < 0)
                    {
                        _fromDate = _toDate;
                        OnPropertyChanged("FromDate");
                    }
                }
            }
        }

        /// <summary>
        /// The Other entry is the only period for which the date fields are reported as editable.
        /// </summary>
        public bool IsDatesEditable => SelectedPeriod != null && SelectedPeriod.Id == (int)TimersReportPeriod.Other;

        #endregion

        #region · Constructor ·
        public TimersReportFilterViewModel()
        {
            this.Title = SharedStrings.Report_SetDate;
            this.Periods = new List<ListItemPickerViewModelBase>
            {
                new ListItemPickerViewModelBase((int)TimersReportPeriod.Other, string.Empty, SharedStrings.Report_Other),
                new ListItemPickerViewModelBase((int)TimersReportPeriod.Today, string.Empty, SharedStrings.Report_Today),
                new ListItemPickerViewModelBase((int)TimersReportPeriod.ThisWeek, string.Empty, SharedStrings.Report_ThisWeek),
                new ListItemPickerViewModelBase((int)TimersReportPeriod.LastWeek, string.Empty, SharedStrings.Report_LastWeek)
            };
        }
        #endregion

        #region · Methods ·

        protected override Task OnInitializeAsync()
        {
            // The fields are set directly rather than through the setters, so UpdateDates does not
            // replace the range passed in. First throws if the context period matches none of the
            // four entries.
            _selectedPeriod = this.Periods.First(p => p.Id == (int)this.Context.Period);
            _fromDate = this.Context.Range.From;
            _toDate = this.Context.Range.To;

            OnPropertyChanged("SelectedPeriod");
            OnPropertyChanged("IsDatesEditable");
            OnPropertyChanged("FromDate");
            OnPropertyChanged("ToDate");

            // There is no asynchronous work, so an already completed task is returned.
            return Task.FromResult(false);
        }

        private void UpdateDates(TimersReportPeriod period)
        {
            var range = TimersReportManager.GetDateRange(period);

            _fromDate = range.From;
            _toDate = range.To;

            // IsDatesEditable is raised here because this method runs only when the selected
            // period changes.
            OnPropertyChanged("IsDatesEditable");
            OnPropertyChanged("FromDate");
            OnPropertyChanged("ToDate");

        }

        #endregion

        #region · Commands ·
        /// <summary>
        /// Each read of this property creates a new command instance.
        /// </summary>
        public ICommand SubmitCommand => new CustomCommand(async () => await SaveAsync());

        public ICommand CancelCommand => new CustomCommand(async () => await CancelAsync());
        #endregion

        #region · Command Methods ·
        private async Task CancelAsync()
        {
            await Navigation.NavigateBackAsync();
        }

        private async Task SaveAsync()
        {
            // From is returned as held, while To is passed through GetEndOfDayTime before being
            // returned.
            var result = new ScreenResult
            {
                Period = (TimersReportPeriod)SelectedPeriod.Id,
                Range = new DateRange
                {
                    From = FromDate,
                    To = ToDate.GetEndOfDayTime()
                }
            };

            await Navigation.NavigateBackAsync(result);
        }
        #endregion

        /// <summary>
        /// This is the value passed to NavigateBackAsync on submit, carrying the chosen period and
        /// range back to the caller.
        /// </summary>
        public class ScreenResult
        {
            public TimersReportPeriod Period { get; set; }

            public DateRange Range { get; set; }
        }
    }
}
