/*
 * View model for the hours summary report filter screen. It lets the user pick a preset period or
 * a custom date range and a set of employees, and writes those choices back into the shared
 * HoursSummaryReportFilterParams context. OnInitializeAsync copies the period and range from the
 * context and builds the employee lists. Picking a period replaces both dates through
 * HoursSummaryReportManager.GetDateRange. SaveAsync stores the choices, awaits the context's
 * submit callback if there is one, then navigates back; cancel navigates back without touching the
 * context.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers.Reports.HoursSummary;
using NorbeVio.Bll.Models;
using NorbeVio.Content.SharedListItems;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.HoursSummaryReport
{
    public class HoursSummaryReportFilterViewModel : ContentViewModel<HoursSummaryReportFilterParams>
    {
        private IEmployeeManager _employeeManager;
        private ISettingsManager _settingsManager;
        private ListItemPickerViewModelBase _selectedPeriod;
        private DateTime _fromDate;
        private DateTime _toDate;

        #region "Report Period"

        public List<ListItemPickerViewModelBase> Periods { get; }

        public ListItemPickerViewModelBase SelectedPeriod
        {
            get => _selectedPeriod;
            set
            {
                // SetField returns true only when the value actually changes, so picking the same
                // period again leaves hand-edited dates untouched.
                if (SetField(ref _selectedPeriod, value))
                {
                    UpdateDates((HoursSummaryReportPeriod)_selectedPeriod.Id);
                }
            }
        }

        public DateTime FromDate
        {
            get => _fromDate;
            set
            {
                SetField(ref _fromDate, value);

                // If the start moves past the end, the end is pulled forward to match, e.g. from
                // set to the 10th while to is the 5th leaves both on the 10th. The field is
                // written directly so the ToDate setter's own check does not run.
                if (_fromDate.CompareTo(_toDate) > 0)
                {
                    _toDate = _fromDate;

                    OnPropertyChanged("ToDate");
                }
            }
        }

        public DateTime ToDate
        {
            get => _toDate;
            set
            {
                SetField(ref _toDate, value);

                // Mirror of the FromDate rule: an end earlier than the start drags the start back
                // with it.
                if (_toDate.CompareTo(_fromDate) < 0)
                {
                    _fromDate = _toDate;

                    OnPropertyChanged("FromDate");
                }
            }
        }

        /// <summary>
        /// The date pickers are editable only for the Selection period; every other period gets its
        /// dates from UpdateDates.
        /// </summary>
        public bool IsDatesEditable => SelectedPeriod != null && SelectedPeriod.Id == (int)HoursSummaryReportPeriod.Selection;

        #endregion

        #region "Employees"

        public ObservableCollection<EmployeeViewModel> Employees { get; private set; }

        public ObservableCollection<EmployeeViewModel> EmployeeTopItem { get; private set; }

        public ObservableCollection<object> SelectedEmployees { get; private set; }

        /// <summary>
        /// Before InitEmployees runs, SelectedEmployees is null and the lifted comparison yields
        /// false, so the screen is not flagged invalid until the lists exist.
        /// </summary>
        public bool IsEmployeeInvalid => SelectedEmployees?.Count == 0;

        #endregion

        public HoursSummaryReportFilterViewModel(IEmployeeManager employeeManager, ISettingsManager settingsManager) 
        {
            _employeeManager = employeeManager;
            _settingsManager = settingsManager;

            Title = SharedStrings.Report_Selection;

            // Each Id is the enum value cast to int, so SelectedPeriod.Id and Context.Period can
            // be cast back and forth. First in OnInitializeAsync throws if the context's period
            // has no entry here.
            Periods = new List<ListItemPickerViewModelBase>()
            {
                new ListItemPickerViewModelBase((int)HoursSummaryReportPeriod.Selection, string.Empty, $"<{SharedStrings.Report_Selection}>"),
                new ListItemPickerViewModelBase((int)HoursSummaryReportPeriod.Today, string.Empty, SharedStrings.Report_Today),
                new ListItemPickerViewModelBase((int)HoursSummaryReportPeriod.ThisWeek, string.Empty, SharedStrings.Report_ThisWeek),
                new ListItemPickerViewModelBase((int)HoursSummaryReportPeriod.PreviousWeek, string.Empty, SharedStrings.Report_PreviousWeek),
                new ListItemPickerViewModelBase((int)HoursSummaryReportPeriod.LastTwoWeeks, string.Empty, string.Format(SharedStrings.Report_LastWeeks, 2)),
                new ListItemPickerViewModelBase((int)HoursSummaryReportPeriod.LastFourWeeks, string.Empty, string.Format(SharedStrings.Report_LastWeeks, 4))
            };
        }

        protected override Task OnInitializeAsync()
        {
            // Fields are set directly rather than through the properties, so UpdateDates does not
            // overwrite the stored custom range. Change notifications are then raised by hand.
            _selectedPeriod = Periods.First(p => p.Id == (int)Context.Period);

            _fromDate = Context.Range.From;
            _toDate = Context.Range.To;

            OnPropertyChanged("SelectedPeriod");
            OnPropertyChanged("IsDatesEditable");
            OnPropertyChanged("FromDate");
            OnPropertyChanged("ToDate");

            InitEmployees();

            return Task.FromResult(false);
        }

        private void InitEmployees()
        {
            // This setting flag and the machine owner's department name are passed to every
            // EmployeeViewModel.
            bool showEmployeeId = _settingsManager.GetSettingsLocal().VisAnsNr;
            Employee owner = _settingsManager.GetMachineOwner();

            IEnumerable<EmployeeViewModel> employees = _employeeManager.GetActiveEmployees().Select(x => new EmployeeViewModel(x, showEmployeeId, owner.DepartmentName, false));

            Employees = employees.Any() ? new ObservableCollection<EmployeeViewModel>(employees) : new ObservableCollection<EmployeeViewModel>();
            OnPropertyChanged("Employees");

            // If the machine owner is not among the active employees, this collection holds a
            // single null entry.
            EmployeeTopItem = new ObservableCollection<EmployeeViewModel>() { Employees.FirstOrDefault(vm => vm.Id == owner.Id) };
            OnPropertyChanged("EmployeeTopItem");

            // Context ids that match no active employee are dropped from the preselection.
            var selectedIds = Context.GetEmployeeIds();
            var selectedEmployees = Employees.Where(e => selectedIds.Contains(e.Id));

            SelectedEmployees = selectedEmployees.Any() ? new ObservableCollection<object>(selectedEmployees) : new ObservableCollection<object>();
            OnPropertyChanged("SelectedEmployees");

            OnPropertyChanged("IsEmployeeInvalid");
        }

        private void UpdateDates(HoursSummaryReportPeriod period)
        {
            // Fields are written directly so the FromDate and ToDate ordering checks do not run
            // against a half-updated pair.
            DateRange range = HoursSummaryReportManager.GetDateRange(period);

            _fromDate = range.From;
            _toDate = range.To;

            OnPropertyChanged("IsDatesEditable");
            OnPropertyChanged("FromDate");
            OnPropertyChanged("ToDate");
        }

        /// <summary>
        /// Each read of these properties creates a new command instance.
        /// </summary>
        public ICommand SubmitCommand => new CustomCommand(async () => await SaveAsync());

        public ICommand CancelCommand => new CustomCommand(async () => await CancelAsync());

        private async Task CancelAsync()
        {
            await Navigation.NavigateBackAsync();
        }

        private async Task SaveAsync()
        {
            Context.Period = (HoursSummaryReportPeriod)SelectedPeriod.Id;
            Context.Range.From = FromDate;
            // Only the end date goes through GetEndOfDayTime; the start is stored as picked.
            Context.Range.To = ToDate.GetEndOfDayTime();

            List<SelectedEmployee> selectedEmployees = new List<SelectedEmployee>();

            // The collection is typed as object, so the foreach casts each item and throws
            // InvalidCastException on anything that is not an EmployeeViewModel.
            foreach (EmployeeViewModel vm in SelectedEmployees)
            {
                selectedEmployees.Add(new SelectedEmployee(vm.Id, vm.Name, vm.BackofficeId));
            }

            Context.Employees = selectedEmployees;

            // The callback is awaited before navigating, so the receiver sees the updated context.
            // Navigation happens whether or not a callback is set.
            if (Context?.SubmitCallback != null)
            {
                await Context.SubmitCallback(Context);
            }

            await Navigation.NavigateBackAsync();
        }
    }
}
