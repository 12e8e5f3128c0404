/*
 * A view model behind a dialog that adds, edits or copies one quick list item. OnInitializeAsync
 * loads the stored item when Context.Id is nonzero and fills the amount, info and times. It then
 * builds the employee, salary code and income category pickers in that order, because each picker
 * is set up from the selection in the one before. Picker callbacks chain those setups again on
 * change, and each calls EvaluateIsValid, whose result gates SubmitCommand. Save writes the fields
 * back, creates or updates the item, and stores the last used salary code and income category in
 * local settings.
 */
using System;
using System.Windows.Input;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Controls.Form;
using NorbeVio.Controls.Form.ValuePicker;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Dal.Core;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Shared;
using NorbeVio.Shared.IncomeCategory;

using DateHelper = NorbeVio.Dal.Core.DateHelper;
namespace NorbeVio.Content.QuickList
{
    public class QuickListItemEditViewModel : ContentViewModel<QuickListItemEditViewModel.NavigationData>
    {
        /// <summary>
        /// The manager services are marked JsonIgnore so Newtonsoft.Json skips them if the view
        /// model is serialized.
        /// </summary>
        [JsonIgnore] private readonly IQuicklistManager _quicklistManager;
        [JsonIgnore] private readonly ISettingsManager _settingsManager;
        [JsonIgnore] private readonly IOrderManager _orderManager;
        [JsonIgnore] private readonly IHoursAndCostsManager _hoursAndCostsManager;
        [JsonIgnore] private readonly ISalaryCodeManager _salaryCodeManager;
        [JsonIgnore] private readonly ISharedPreferences _sharedPreferences;
        [JsonIgnore] private readonly IIncomeCategoryManager _incomeCategoryManager;

        private EmployeePickerViewModel _employeePickerViewModel;
        private SalaryCodePickerViewModel _salaryCodePickerViewModel;
        private IncomeCategoryPickerViewModel _incomeCategoryPickerViewModel;
        private double _amount;
        private ValuePickerButtonSet _timeButtonSet;
        private double? _startTime;
        private double? _finishTime;
        private string _info;

        /// <summary>
        /// Support for selecting values from dictionaries and delegate receiving the result.
        /// </summary>
        public IDictionarySupport DictionarySupport => new DictionarySupport(Navigation);

        /// <summary>
        /// Dialog title.
        /// </summary>
        public string DialogTitle { get; set; }
        /// <summary>
        /// Navigates back without calling Save, so nothing entered is stored.
        /// </summary>
        public ICommand CancelCommand { get; set; }
        /// <summary>
        /// Assigned in the constructor with a can-execute check that returns IsValid.
        /// </summary>
        public ICommand SubmitCommand { get; set; }
        public EmployeePickerViewModel EmployeePickerViewModel
        {
            get => _employeePickerViewModel;
            private set => SetField(ref _employeePickerViewModel, value);
        }
        public SalaryCodePickerViewModel SalaryCodePickerViewModel
        {
            get => _salaryCodePickerViewModel;
            private set => SetField(ref _salaryCodePickerViewModel, value);
        }
        public IncomeCategoryPickerViewModel IncomeCategoryPickerViewModel
        {
            get => _incomeCategoryPickerViewModel;
            private set => SetField(ref _incomeCategoryPickerViewModel, value);
        }
        public double Amount
        {
            get => _amount;
            set => SetField(ref _amount, value);
        }
        /// <summary>
        /// Built from the selected salary code's unit and hours type plus current settings; with no
        /// salary code chosen, nulls are passed through. It has no backing field, so
        /// SelectedSalaryCodeChanged raises its change notification.
        /// </summary>
        public string AmountText => SalaryCodeHelper.GetAmountText(SalaryCodePickerViewModel?.SelectedSalaryCode?.Value?.Model?.Unit, SalaryCodePickerViewModel?.SelectedSalaryCode?.Value?.Model?.HoursType, _settingsManager.GetSettings());
        /// <summary>
        /// Uses the work-hours button set when the selected salary code's amount is a time, and the
        /// plain double set otherwise.
        /// </summary>
        public ValuePickerButtonSet AmountNumericButtonSet => !SalaryCodeHelper.IsTimeForAmount(SalaryCodePickerViewModel?.SelectedSalaryCode?.Value?.Model?.Unit, SalaryCodePickerViewModel?.SelectedSalaryCode?.Value?.Model?.HoursType) ? ValuePickerButtonSet.DefaultDouble : ValuePickerButtonSet.WorkHoursAmount;
        /// <summary>
        /// Also depends on the HoursMinutesInput setting, so the same salary code can give
        /// different results under different settings.
        /// </summary>
        public bool IsTimeInput => SalaryCodeHelper.IsTimeInput(SalaryCodePickerViewModel?.SelectedSalaryCode?.Value?.Model?.Unit, SalaryCodePickerViewModel?.SelectedSalaryCode?.Value?.Model?.HoursType, _settingsManager.GetSettings().HoursMinutesInput);
        public ValuePickerButtonSet TimeButtonSet
        {
            get => _timeButtonSet;
            private set => SetField(ref _timeButtonSet, value);
        }
        public double? StartTime
        {
            get => _startTime;
            set
            {
                // SetField returns true only when the value actually changed, so the paired time
                // check and validity are re-run only then.
                if (SetField(ref _startTime, value))
                {
                    OnPropertyChanged(nameof(TimesAreInValid));
                    EvaluateIsValid();
                }
            }
        }
        public double? FinishTime
        {
            get => _finishTime;
            set
            {
                if (SetField(ref _finishTime, value))
                {
                    // TimesAreInValid reads both times, so a change to either one must notify it.
                    OnPropertyChanged(nameof(TimesAreInValid));
                    EvaluateIsValid();
                }
            }
        }
        /// <summary>
        /// A value of true means the range is reversed. For example, start 8.5 and finish 7 is
        /// invalid. Equal times, or a missing start or finish, count as valid.
        /// </summary>
        public bool TimesAreInValid => StartTime != null && FinishTime != null && FinishTime.Value < StartTime.Value;
        public string Info
        {
            get => _info;
            set => SetField(ref _info, value);
        }


        /// <summary>
        /// Requires a positive employee id and no reversed time range. A salary code or income
        /// category picker that is still null counts as valid, because the comparison is != true.
        /// </summary>
        private void EvaluateIsValid() => IsValid = (EmployeePickerViewModel?.SelectedEmployeeId ?? 0) > 0 && SalaryCodePickerViewModel?.IsSCInvalid != true
            && IncomeCategoryPickerViewModel?.IsICInvalid != true && !TimesAreInValid;

        public QuickListItemEditViewModel(IQuicklistManager quicklistManager,
            ISettingsManager settingsManager, 
            IOrderManager orderManager, 
            IHoursAndCostsManager hoursAndCostsManager, 
            ISalaryCodeManager salaryCodeManager,
            IIncomeCategoryManager incomeCategoryManager,
            ISharedPreferences sharedPreferences)
        {
            _quicklistManager = quicklistManager;
            _settingsManager = settingsManager;
            _orderManager = orderManager;
            _hoursAndCostsManager = hoursAndCostsManager;
            _salaryCodeManager = salaryCodeManager;
            _incomeCategoryManager = incomeCategoryManager;
            _sharedPreferences = sharedPreferences;

            // Re-queries SubmitCommand's can-execute state each time IsValidChanged fires, so the
            // submit button follows EvaluateIsValid.
            IsValidChanged += (sender, args) => SubmitCommand.RaiseCanExecuteChanged();

            SubmitCommand = new CustomCommand(SubmitCommandHandler, () => IsValid);
            CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());

            // Both time pickers use the start/stop hours button set; it is fixed here and not
            // changed later.
            TimeButtonSet = ValuePickerButtonSet.StartStopHoursTime;
        }

        protected override Task OnInitializeAsync()
        {
            // An Id of 0 means a new item. The model stays null, so Amount becomes 0, Info becomes
            // empty, and both times come from null.
            var quicklistItemModel = Context.Id != 0 ? _quicklistManager.GetQuicklistItem(Context.Id) : null;
            Amount = quicklistItemModel?.Quantity ?? 0;
            Info = quicklistItemModel?.Info ?? string.Empty;
            // Converts the stored DateTime into the hours value the time pickers bind to; Save
            // converts it back with GetDateTimeFromHours.
            StartTime = DateHelper.GetHoursFromDateTime(quicklistItemModel?.StartTime);
            FinishTime = DateHelper.GetHoursFromDateTime(quicklistItemModel?.StopTime);

            // Only the title differs by mode here; the loaded values above apply to every mode.
            switch (Context.Mode)
            {
                case NavigationData.ViewMode.Add:
                    DialogTitle = SharedStrings.Common_Add;
                    break;
                case NavigationData.ViewMode.Edit:
                    DialogTitle = SharedStrings.Common_Edit;
                    Info = quicklistItemModel?.Info ?? string.Empty;
                    break;
                case NavigationData.ViewMode.Copy:
                    DialogTitle = SharedStrings.Common_Copy;
                    Info = quicklistItemModel?.Info ?? string.Empty;
                    break;
            }

          // Employee
          EmployeePickerViewModel = new EmployeePickerViewModel(
                _hoursAndCostsManager, _salaryCodeManager, _settingsManager, _orderManager, _sharedPreferences,
                true, Context?.Mode == NavigationData.ViewMode.Edit || Context?.Mode == NavigationData.ViewMode.Copy,
                SelectedEmployeeChanged, EvaluateIsValid, false);
            // The employee is selected before the salary code picker exists;
            // SelectedEmployeeChanged uses ?. so a callback fired at this point does nothing to
            // the salary code picker.
            EmployeePickerViewModel.SetupEmployee(quicklistItemModel?.FrEmployee, null);

            // Salary code.
            SalaryCodePickerViewModel = new SalaryCodePickerViewModel(_salaryCodeManager, _settingsManager, _sharedPreferences,
                true, SelectedSalaryCodeChanged, EvaluateIsValid);
            // Preselects the item's cost element, narrowed by the employee just selected.
            SalaryCodePickerViewModel.SetupSalaryCode_OrderHoursAndCosts(quicklistItemModel?.FrCostElement, EmployeePickerViewModel?.SelectedEmployeeId, null, false);

            // Income category
            IncomeCategoryPickerViewModel = new IncomeCategoryPickerViewModel(_incomeCategoryManager, _settingsManager,
                Context?.Mode == NavigationData.ViewMode.Add ? 0 : quicklistItemModel?.FrIncomeCategory ?? 0, true, null, EvaluateIsValid);
            // Add mode starts the income category at 0; whether a category is required depends on
            // the salary code chosen above.
            IncomeCategoryPickerViewModel?.Setup_IncomeCategory(SalaryCodePickerViewModel?.IsICRequiredForSelectedSalaryCode() ?? false);

            // All loading is synchronous, so an already completed task is returned.
            return Task.FromResult(false);
        }

        private async Task SubmitCommandHandler()
        {
            // Save runs to completion before navigation, so the previous page sees the stored
            // item.
            Save();
            await Navigation.NavigateBackAsync();
        }

        private void Save()
        {
            IsBusy = true;

            // Edit and Copy reload the stored item, so fields not shown in the dialog keep their
            // values; Copy then passes that loaded model to CreateQuicklistItem.
            var quicklistItemModel = Context.Id != 0 ? _quicklistManager.GetQuicklistItem(Context.Id) : new QuickListItemModel();
            quicklistItemModel.FrQuickList = Context.IdQuicklist;

            // A picker with no selection is stored as id 0.
            quicklistItemModel.FrEmployee = EmployeePickerViewModel?.SelectedEmployeeId ?? 0;
            quicklistItemModel.FrCostElement = SalaryCodePickerViewModel?.SelectedSalaryCodeId ?? 0;
            quicklistItemModel.FrIncomeCategory = IncomeCategoryPickerViewModel?.SelectedIncomeCategoryId ?? 0;

            quicklistItemModel.Quantity = Amount;
            quicklistItemModel.Info = Info;
            quicklistItemModel.StartTime = DateHelper.GetDateTimeFromHours(StartTime);
            quicklistItemModel.StopTime = DateHelper.GetDateTimeFromHours(FinishTime);
            // Position is set to 0 on every save, whatever it was before.
            quicklistItemModel.Position = 0;

            if (Context.Mode == NavigationData.ViewMode.Add || Context.Mode == NavigationData.ViewMode.Copy)
                _quicklistManager.CreateQuicklistItem(quicklistItemModel);
            else
                _quicklistManager.UpdateQuicklistItem(quicklistItemModel);

            // Marks the quick list as changed in settings after every create or update.
            _settingsManager.SetQuicklistChangedFlag();

            // Update local settings.
            var settings = _settingsManager.GetSettingsLocal();
            // Only nonzero ids replace the remembered values, so saving without a salary code or
            // income category keeps the earlier defaults.
            if (quicklistItemModel.FrIncomeCategory != 0)
                settings.LastUsedIncomeCategory = quicklistItemModel.FrIncomeCategory;
            if (quicklistItemModel.FrCostElement != 0)
                settings.SistLonnsart = quicklistItemModel.FrCostElement;
            _settingsManager.UpdateSettingsLocal(settings);

            IsBusy = false;
        }

        private void SelectedEmployeeChanged()
        {
            // For a new employee, the salary code picker is set up again with no preselected cost
            // element (0).
            SalaryCodePickerViewModel?.SetupSalaryCode_OrderHoursAndCosts(0, EmployeePickerViewModel?.SelectedEmployeeId, null, false);
            EvaluateIsValid();
        }

        private void SelectedSalaryCodeChanged()
        {
            // Recomputes whether an income category is required. It then notifies the amount
            // properties, which are computed and have no fields of their own.
            IncomeCategoryPickerViewModel?.Setup_IncomeCategory(SalaryCodePickerViewModel?.IsICRequiredForSelectedSalaryCode() ?? false);
            OnPropertyChanged(nameof(AmountNumericButtonSet));
            OnPropertyChanged(nameof(IsTimeInput));
            OnPropertyChanged(nameof(AmountText));
            EvaluateIsValid();
        }

        /// <summary>
        /// Passed in at navigation. Id is the quick list item (0 for a new one) and IdQuicklist is
        /// the parent list written to FrQuickList on save.
        /// </summary>
        public class NavigationData
        {
            public ViewMode Mode { get; set; }
            public int Id { get; set; }
            public int IdQuicklist { get; set; }

            public NavigationData(ViewMode mode, int id, int idQuicklist)
            {
                Mode = mode;
                Id = id;
                IdQuicklist = idQuicklist;
            }

            /// <summary>
            /// Add and Copy save through CreateQuicklistItem, and Edit saves through
            /// UpdateQuicklistItem.
            /// </summary>
            public enum ViewMode
            {
                Add,
                Edit,
                Copy
            }
        }
    }
}
