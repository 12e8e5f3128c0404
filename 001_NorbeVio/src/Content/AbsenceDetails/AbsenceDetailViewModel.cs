/*
 * Lets the user record absences for one employee over an inclusive date range. The user picks an
 * order, an employee, a salary code, a weekend option and grouping values. Choosing an order
 * rebuilds the salary codes and groupings, and each input change recomputes IsValid, which enables
 * SubmitCommand. On submit, every day in the range is checked against the salary code's amount
 * restriction, using the length of the default workday. Then the last-used salary code and order
 * are stored in shared preferences, the absences are created on a background thread, and the page
 * navigates back.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.HoursAndCostsDetails;
using NorbeVio.Content.OrderList;
using NorbeVio.Controls.Form;
using NorbeVio.Controls.Form.Groupings;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.AbsenceDetails
{
    public class AbsenceDetailViewModel : ContentViewModel<AbsenceDetailViewModel.NavigationData>
    {
        #region Data
        /// <summary>
        /// Passed in when navigating here; Context.Mode decides the title, the editability of the
        /// pickers and whether groupings are built as new-entry groupings.
        /// </summary>
        public class NavigationData
        {
            public NavigationData(ViewMode viewMode = ViewMode.Add)
            {
                Mode = viewMode;
            }

            public ViewMode Mode { get; }
        }
        #endregion

        #region Private members
        [JsonIgnore]
        private readonly ISettingsManager _settingsManager;
        [JsonIgnore]
        private readonly IOrderManager _orderManager;
        [JsonIgnore]
        private readonly IHoursAndCostsManager _hoursAndCostsManager;
        [JsonIgnore]
        private readonly IAbsenceManager _absenceManager;
        [JsonIgnore]
        private readonly ISalaryCodeManager _salaryCodeManager;
        [JsonIgnore]
        private readonly ISharedPreferences _sharedPreferences;
        private readonly ITerminologyManager _terminologyManager;

        /// <summary>
        /// Zero means no order is selected; LoadOrder sets it to zero when the order lookup returns
        /// null.
        /// </summary>
        private int _selectedOrderId;

        private string _selectedOrderName;
        public string SelectedOrderName { get => _selectedOrderName; set => SetField(ref _selectedOrderName, value); }

        /// <summary>
        /// The workday bounds come from settings when the constructor runs and are used only to
        /// derive the hours validated per day on submit.
        /// </summary>
        private readonly TimeSpan _defaultStartWorkTime;
        private readonly TimeSpan _defaultFinishWorkTime;

        private SalaryCodePickerViewModel _salaryCodePickerViewModel;

        private EmployeePickerViewModel _employeePickerViewModel;

        private PickerItemModel _selectedWeekendOption;
        private DateTime? _fromDate;
        private DateTime? _toDate;
        private GroupingsEditorPropertyModel _groupingsBindableModel;
        private bool _isGroupingValid;

        #endregion

        #region View data
        /// <summary>
        /// The id is an int, so default is 0, the value LoadOrder stores for an unknown order.
        /// </summary>
        public bool IsOrderSelected => _selectedOrderId != default;
        /// <summary>
        /// False before a Context is set, so pickers built while Context is null would be disabled.
        /// </summary>
        public bool IsEditable => Context != null && Context.Mode != ViewMode.View;

        public bool IsCopyOrEditMode => Context?.Mode == ViewMode.Copy || Context?.Mode == ViewMode.Edit;

        public SalaryCodePickerViewModel SalaryCodePickerViewModel { get => _salaryCodePickerViewModel; private set => SetField(ref _salaryCodePickerViewModel, value); }
        public EmployeePickerViewModel EmployeePickerViewModel { get => _employeePickerViewModel; private set => SetField(ref _employeePickerViewModel, value); }

        public List<PickerItemModel> WeekendOptions { get; }
        public PickerItemModel SelectedWeekendOption
        {
            get => _selectedWeekendOption;
            set
            {
                if (SetField(ref _selectedWeekendOption, value))
                {

                    EvaluateIsValid();
                }
            }
        }

        public DateTime? FromDate
        {
            get => _fromDate;
            set
            {
                // Validity and both date flags are refreshed because each date's validity depends
                // on the other date.
                if (SetField(ref _fromDate, value))
                {
                    EvaluateIsValid();
                    OnPropertyChanged(nameof(IsFromDateValid));
                    OnPropertyChanged(nameof(IsToDateValid));
                    EvaluateIsValid();
                }
            }
        }

        public DateTime? ToDate
        {
            get => _toDate;
            set
            {
                if (SetField(ref _toDate, value))
                {
                    EvaluateIsValid();
                    OnPropertyChanged(nameof(IsFromDateValid));
                    OnPropertyChanged(nameof(IsToDateValid));
                }
            }
        }

        /// <summary>
        /// Both dates must be set and the range must not be reversed; with From 3 May and To 1 May,
        /// both this and IsToDateValid are false, so both fields show as invalid.
        /// </summary>
        public bool IsFromDateValid => FromDate != null && (ToDate == null || ToDate.Value >= FromDate.Value);
        public bool IsToDateValid => ToDate != null && (FromDate == null || ToDate.Value >= FromDate.Value);
        public bool IsTimeSetAndValid => IsFromDateValid && IsToDateValid;

        public IDictionarySupport DictionarySupport => new DictionarySupport(Navigation);

        public ICommand SubmitCommand { get; }
        public ICommand CancelCommand { get; }

        public ICommand SelectOrderCommand { get; set; }

        /// <summary>
        /// A null salary code picker passes the IsSCInvalid check, but a null employee picker
        /// fails, because a lifted comparison of null with 0 is false. Every path that changes an
        /// input calls this, which keeps IsValid and SubmitCommand in step.
        /// </summary>
        private void EvaluateIsValid()
        {
            IsValid = IsOrderSelected
                && SalaryCodePickerViewModel?.IsSCInvalid != true
                && IsTimeSetAndValid
                && IsGroupingValid
                && EmployeePickerViewModel?.SelectedEmployeeId > 0;
        }

        public GroupingsEditorPropertyModel GroupingsBindableModel { get => _groupingsBindableModel; set => SetField(ref _groupingsBindableModel, value); }
        /// <summary>
        /// Only a real change triggers revalidation; it starts false, so the form stays invalid
        /// until the groupings report valid.
        /// </summary>
        public bool IsGroupingValid
        {
            get => _isGroupingValid;
            set
            {
                if (SetField(ref _isGroupingValid, value))
                {
                    EvaluateIsValid();
                }
            }
        }
        public string InfoText { get; set; } = string.Empty;

        #endregion

        public AbsenceDetailViewModel(IOrderManager orderManager,
            ISettingsManager settingsManager,
            IHoursAndCostsManager hoursAndCostsManager,
            IAbsenceManager absenceManager,
            ISalaryCodeManager salaryCodeManager,
            ISharedPreferences sharedPreferences,
            ITerminologyManager terminologyManager)
        {
            _orderManager = orderManager;
            _settingsManager = settingsManager;
            _hoursAndCostsManager = hoursAndCostsManager;
            _absenceManager = absenceManager;
            _salaryCodeManager = salaryCodeManager;
            _sharedPreferences = sharedPreferences;
            _terminologyManager = terminologyManager;

            // The date part of the configured times is dropped; without settings the workday is
            // 08:00 to 16:00.
            _defaultStartWorkTime = _settingsManager.GetSettings().WorkDayStartTime?.TimeOfDay ?? new System.TimeSpan(8, 0, 0);
            _defaultFinishWorkTime = _settingsManager.GetSettings().WorkDateEndTime?.TimeOfDay ?? new System.TimeSpan(16, 0, 0);

            // Submit is enabled only while IsValid is true, and the IsValidChanged handler below
            // makes the button re-query that.
            SubmitCommand = new CustomCommand(SubmitCommandHandler, () => IsValid);
            IsValidChanged += (sender, args) =>
            {
                SubmitCommand.RaiseCanExecuteChanged();
            };

            CancelCommand = new CustomCommand(CacnelCommandHandler);

            SelectOrderCommand = new CustomCommand(SelectOrderCommandHandler);

            SelectedOrderName = SharedStrings.HoursAndCost_SelectOrder;

            // Each item carries a WeekendOptions enum value, which CreateAbsencesAsync casts back
            // from SelectedWeekendOption.Value.
            WeekendOptions = new List<PickerItemModel>
            {
                new PickerItemModel(0, SharedStrings.No, NorbeVio.Bll.Enums.WeekendOptions.No),
                new PickerItemModel(1, SharedStrings.Absence_WeekendOptionSaturdays, NorbeVio.Bll.Enums.WeekendOptions.Saturdays),
                new PickerItemModel(2, SharedStrings.Absence_WeekendOptionSundays, NorbeVio.Bll.Enums.WeekendOptions.Sundays),
                new PickerItemModel(3, SharedStrings.Yes, NorbeVio.Bll.Enums.WeekendOptions.FullWeekend)
            };

            // This setter already calls EvaluateIsValid before the pickers exist, so the form
            // starts invalid.
            SelectedWeekendOption = WeekendOptions.First();
        }

        /// <summary>
        /// Passed to the employee picker as its change callback, because the salary codes offered
        /// depend on both the order and the employee.
        /// </summary>
        private void SelectedEmployeeChanged()
        {
            SetupSalaryCodes();
            EvaluateIsValid();
        }

        private void SetupSalaryCodes()
        {
            // Assumes both pickers were created in OnInitializeAsync; in View mode the salary code
            // is set up read-only.
            SalaryCodePickerViewModel.SetupSalaryCode_Absence(_selectedOrderId, EmployeePickerViewModel.SelectedEmployeeId, Context?.Mode == ViewMode.View);
        }

        #region File private methods

        /// <summary>
        /// The order list's remembered order is read before the popup opens and written back after
        /// it closes, so picking an order here leaves that preference as it was. The callback loads
        /// the chosen order and reloads the employees for it.
        /// </summary>
        private async Task SelectOrderCommandHandler()
        {
            int lastUsedOrderId = _sharedPreferences.OrderListLastUsedOrderId;
            var pickerModeVm = OrderListViewModel.NavigationData.PickerMode(async orderId =>
            {
                await LoadOrder(orderId);
                EmployeePickerViewModel.SetupEmployee(null, orderId);
            });
            pickerModeVm.PreselectedFilterType = OrdersListFilterType.All;
            await Dialog.ShowPopupAsync<OrderListViewModel, OrderListViewModel.NavigationData>(pickerModeVm, PopupStyles.FullModal(), ignorePresentingFirstViewController: true);
            _sharedPreferences.OrderListLastUsedOrderId = lastUsedOrderId;
        }

        /// <summary>
        /// Completes synchronously: it updates the order name, salary codes, groupings and
        /// validity, then returns an already finished task. SetupOrder can therefore call it
        /// without awaiting.
        /// </summary>
        private Task LoadOrder(int orderId)
        {
            var order = _orderManager.GetOrderModel(orderId);
            if (order == null)
            {
                _selectedOrderId = 0;
                SelectedOrderName = string.Empty;
            }
            else
            {
                _selectedOrderId = order.Id;
                SelectedOrderName = TextFormatters.OrderCustomerFormatting(order.OrderNumber, orderId, order.CustomerName);
            }

            OnPropertyChanged(nameof(IsOrderSelected));
            SetupSalaryCodes();
            SetupGroupings();
            EvaluateIsValid();

            return Task.FromResult(false);
        }

        /// <summary>
        /// Both dates are non-null here because the command only runs while IsValid, which requires
        /// IsTimeSetAndValid.
        /// </summary>
        private async Task SubmitCommandHandler()
        {
            var amountRestrictionValidators = new AmountRestrictionsBasedOnSalaryCode(_hoursAndCostsManager,
                _settingsManager,
                Dialog,
                null,
                true);

            // For example, 08:00 to 15:40 gives 7.67 hours; the same amount is validated for every
            // day.
            var hours = System.Math.Round(_defaultFinishWorkTime.TotalHours - _defaultStartWorkTime.TotalHours, 2);

            // The loop includes both end dates and checks weekend days whatever weekend option is
            // chosen; the first failing day ends the submit, so nothing is saved or created.
            for (DateTime date = _fromDate.Value; date <= _toDate.Value; date = date.AddDays(1))
            {
                if (!amountRestrictionValidators.ValidateAmountRestriction(
                    EmployeePickerViewModel?.SelectedEmployeeId ?? 0,
                    SalaryCodePickerViewModel.SelectedSalaryCode.Value.Model,
                    date,
                    hours,
                    false))
                {
                    return;
                }
            }

            // Stored only after every day passes, so the next opening of this page preselects this
            // order through SetupOrder.
            _sharedPreferences.LastUsedAbsenceCostElementId = SalaryCodePickerViewModel.SelectedSalaryCodeId;
            _sharedPreferences.LastUsedAbsenceOrderId = _selectedOrderId;

            await CreateAbsencesAsync();

            await Navigation.NavigateBackAsync();
        }

        /// <summary>
        /// Creation runs on a background thread while IsBusy is set. The grouping values are saved
        /// for the order only after the absences have been created.
        /// </summary>
        private async Task CreateAbsencesAsync()
        {
            IsBusy = true;

            await Task.Run(() =>
            {
                _absenceManager.CreateAbsences(new AbsencesCreationModel(
                    _selectedOrderId,
                    EmployeePickerViewModel.SelectedEmployeeId,
                    SalaryCodePickerViewModel.SelectedSalaryCodeId,
                    _fromDate.Value,
                    _toDate.Value,
                    (WeekendOptions)SelectedWeekendOption.Value,
                    InfoText,
                    GroupingsBindableModel.Level1Value,
                    GroupingsBindableModel.Level2Value,
                    GroupingsBindableModel.Level3Value));
            });

            GroupingsBindableModel.SaveLastUsedGroupingValuesForOrder(_sharedPreferences, _selectedOrderId);

            IsBusy = false;
        }

        private async Task CacnelCommandHandler()
        {
            await Navigation.NavigateBackAsync();
        }

        #endregion

        #region Override methods

        /// <summary>
        /// The pickers are created here rather than in the constructor because IsEditable and the
        /// copy-or-edit flag read Context. They must exist before SetupOrder, since LoadOrder calls
        /// SetupSalaryCodes, which uses both pickers.
        /// </summary>
        protected override Task OnInitializeAsync()
        {
            SalaryCodePickerViewModel = new SalaryCodePickerViewModel(_salaryCodeManager,
                _settingsManager,
                _sharedPreferences,
                isSCEnabled: IsEditable,
                selectedSalaryCodeChanged: null,
                evaluateIsValid: EvaluateIsValid);

            EmployeePickerViewModel = new EmployeePickerViewModel(_hoursAndCostsManager,
                _salaryCodeManager,
                _settingsManager,
                _orderManager,
                _sharedPreferences,
                isEnabled: IsEditable,
                isCopyOrEditMode: Context?.Mode == ViewMode.Edit || Context?.Mode == ViewMode.Copy,
                selectedEmployeeChanged: SelectedEmployeeChanged,
                evaluateIsValid: EvaluateIsValid,
                true);

            SetupTitle();
            SetupOrder();
            // Loads the employees for the order restored by SetupOrder, which is 0 when none was
            // restored.
            EmployeePickerViewModel.SetupEmployee(null, _selectedOrderId);

            OnPropertyChanged(nameof(IsEditable));
            OnPropertyChanged(nameof(IsCopyOrEditMode));
            OnPropertyChanged(nameof(IsOrderSelected));

            EvaluateIsValid();

            return Task.FromResult(false);
        }

        /// <summary>
        /// A fresh model replaces the old one for each order, so grouping values never carry over
        /// between orders. The groupings are built as new-entry groupings only in the Add and
        /// AddWithMultipleEmployee modes.
        /// </summary>
        private void SetupGroupings()
        {
            var groupingsSettingsBuilder = new GroupingsSettingsBuilder(_settingsManager, isAlwaysOptional: false, _terminologyManager, _sharedPreferences);
            var groupingsModel = new GroupingsEditorPropertyModel();
            groupingsModel.GroupingsSettings = groupingsSettingsBuilder.BuildGroupingsSetting(
                _orderManager.GetOrderModel(_selectedOrderId),
                Context.Mode.Equals(ViewMode.Add) || Context.Mode.Equals(ViewMode.AddWithMultipleEmployee),
                salaryCode: null);

            groupingsModel.Level1Value = string.Empty;
            groupingsModel.Level2Value = string.Empty;
            groupingsModel.Level3Value = string.Empty;

            // model for grouping controls needs to be properly setup before we set below property
            groupingsModel.GroupingsSettings.ForceDisableGroupings = !IsOrderSelected;

            GroupingsBindableModel = groupingsModel;
        }

        /// <summary>
        /// Restores the order last used for an absence; LoadOrder treats an id with no matching
        /// order as no selection.
        /// </summary>
        private void SetupOrder()
        {
            var lastUsedOrderId = _sharedPreferences.LastUsedAbsenceOrderId;
            LoadOrder(lastUsedOrderId);
        }

        private void SetupTitle()
        {
            // Every mode other than Add, Copy and Edit, including AddWithMultipleEmployee, gets
            // the View title.
            switch (Context.Mode)
            {
                case ViewMode.Add:
                    Title = SharedStrings.Common_Add;
                    break;
                case ViewMode.Copy:
                    Title = SharedStrings.MenuItem_Copy;
                    break;
                case ViewMode.Edit:
                    Title = SharedStrings.Common_Edit;
                    break;
                default:
                    Title = SharedStrings.Common_View;
                    break;
            }
        }
        #endregion
    }
}
