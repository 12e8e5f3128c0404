/*
 * Backs an employee picker with the employee list, a validated selection, a pinned top item and an
 * order-participant prefilter. SetupEmployee builds the list on the first call and marks order
 * participants when given an order id. It then applies a preselected id and, if self-registration
 * is allowed, falls back to the machine owner. Every selection change refreshes
 * ShowEmployeeWarning, and a non-null selection also calls the owner's callback. Validity changes
 * call the evaluateIsValid callback, and the prefilter toggle is stored in shared preferences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.SharedListItems;
using NorbeVio.Controls.Form.ItemPicker;
using NorbeVio.Core.Validation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;

namespace NorbeVio.Shared
{
    public class EmployeePickerViewModel : ViewModelBase
    {
        [JsonIgnore] private readonly ISettingsManager _settingsManager;
        [JsonIgnore] private readonly ISharedPreferences _sharedPreferences;
        [JsonIgnore] private readonly IHoursAndCostsManager _hoursAndCostsManager;
        [JsonIgnore] private readonly IOrderManager _orderManager;
        [JsonIgnore] private readonly ISalaryCodeManager _salaryCodeManager;
        /// <summary>
        /// The owner's callback, run after each change to a non-null selection.
        /// </summary>
        private Action _selectedEmployeeChanged;
        /// <summary>
        /// When self-registration is allowed and the machine owner is in the list, this holds the
        /// owner as the single pinned entry.
        /// </summary>
        private List<EmployeeViewModel> _employeeTopItem;
        /// <summary>
        /// In copy or edit mode this turns off ShowEmployeeWarning.
        /// </summary>
        private bool IsCopyOrEditMode;

        public List<EmployeeViewModel> Employees { get; set; }

        public Validatable<EmployeeViewModel> SelectedEmployee { get; }

        public List<EmployeeViewModel> EmployeeTopItem
        {
            get { return _employeeTopItem; }
            private set { SetField(ref _employeeTopItem, value); }
        }

        /// <summary>
        /// This is 0 when nothing is selected, and the validation rule below rejects an Id of 0.
        /// </summary>
        public int SelectedEmployeeId => SelectedEmployee.Value?.Id ?? 0;
        
        private bool _isEnabled = true;

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetField(ref _isEnabled, value); }
        }
        
        private bool _isVisible = true;

        public bool IsVisible
        {
            get { return _isVisible; }
            set { SetField(ref _isVisible, value); }
        }
        
        /// <summary>
        /// The warning is recomputed on each read, for example true for owner Id 5, selected Id 7
        /// and no copy or edit mode. It is only announced from SelectedEmployeeChanged.
        /// </summary>
        public bool ShowEmployeeWarning => SelectedEmployeeId != _settingsManager.GetMachineOwner().Id && !IsCopyOrEditMode;

        public ItemPickerParamsExtension EmployeePickerParamsExtension { get; }

        public EmployeePickerViewModel(IHoursAndCostsManager hoursAndCostsManager, ISalaryCodeManager salaryCodeManager, ISettingsManager settingsManager, IOrderManager orderManager, ISharedPreferences sharedPreferences, bool isEnabled, bool isCopyOrEditMode, Action selectedEmployeeChanged, Action evaluateIsValid, bool showOrderParticipantFilter)
        {
            _settingsManager = settingsManager;
            _hoursAndCostsManager = hoursAndCostsManager;
            _salaryCodeManager = salaryCodeManager;
            _orderManager = orderManager;
            _sharedPreferences = sharedPreferences;
            IsEnabled = isEnabled;
            IsCopyOrEditMode = isCopyOrEditMode;
            _selectedEmployeeChanged = selectedEmployeeChanged;
            
            // The rule is added before the subscriptions, so validity is judged by it from the
            // first value change onward.
            SelectedEmployee = new Validatable<EmployeeViewModel>().AddRule(new EmployeeValidationRule());
            SelectedEmployee.SubscribeValidityChange(evaluateIsValid);
            SelectedEmployee.ValueChanged += SelectedEmployeeChanged;

            // FilterExpression casts each item to EmployeeViewModel, so picker items must be of
            // that type. The prefilter state is read from preferences once here, and toggles are
            // written back through UpdatePrefilterEnabled.
            EmployeePickerParamsExtension = new ItemPickerParamsExtension
            {
                FilterExpression = x => ((EmployeeViewModel)x).IsOrderParticipant,
                IsPrefilterVisible = showOrderParticipantFilter,
                UpdatePrefilterEnabled = value => _sharedPreferences.IsPickerPrefilterEnabledEmployee = value,
                IsPrefilterEnabled = _sharedPreferences.IsPickerPrefilterEnabledEmployee,
                PrefilterText = SharedStrings.ShowOrderParticipantsOnly
            };
        }

        private void SelectedEmployeeChanged(object sender, EmployeeViewModel value)
        {
            OnPropertyChanged(nameof(ShowEmployeeWarning));

            // Clearing the selection refreshes the warning but does not notify the owner.
            if (_selectedEmployeeChanged is not null && SelectedEmployee.Value is not null)
                _selectedEmployeeChanged();
        }

        public void SetupEmployee(int? preselectedEmployee, int? selectedOrderId)
        {
            var showEmployeeId = _settingsManager.GetSettingsLocal().VisAnsNr;
            var isOtherIncludedAtLeastOnce = _salaryCodeManager.IsIncludeOthersAtLeastOnce();
            var isSelfIncludedAtLeastOnce = _salaryCodeManager.IsIncludeSelfAtLeastOnce();

            // The list is built only once, and later calls reuse it as it stands.
            if (Employees == null)
            {
                var list = _hoursAndCostsManager.GetHoursAndCostsEmployees(isSelfIncludedAtLeastOnce, isOtherIncludedAtLeastOnce)
                    .Select(x => new EmployeeViewModel(x, showEmployeeId, _settingsManager.GetMachineOwner().DepartmentName)).ToList();
                Employees = new List<EmployeeViewModel>(list);
            }

            // Participant flags are reset on each call that has an order. A missing order model
            // sets every flag to false, and a call without an order id keeps the earlier flags.
            if (selectedOrderId != null && Employees.Any())
            {
                var participants = _orderManager.GetOrderModel(selectedOrderId.Value)?.AllParticipants;
                
                foreach (var employee in Employees)
                    employee.IsOrderParticipant = participants != null && participants.Any(x => x.Id == employee.Id);
            }

            var machineOwnerEmployee = Employees.FirstOrDefault(model => model.Id == _settingsManager.GetMachineOwner().Id);

            // A preselection applies only while nothing is selected, and an id not found in the
            // list leaves the selection null.
            if (SelectedEmployee.Value == null && preselectedEmployee.HasValue)
            {
                var selectedUser = Employees.FirstOrDefault(model => model.Id == preselectedEmployee);
                SelectedEmployee.Value = selectedUser;
            }

            // Only if self-registration is allowed, select the machine owner by default.
            if (isSelfIncludedAtLeastOnce)
            {
                if (machineOwnerEmployee != null)
                {
                    EmployeeTopItem = new List<EmployeeViewModel> { machineOwnerEmployee };
                }
                
                // The machine owner fills the selection only if preselection left it empty, and
                // stays null when the owner is not in the list.
                SelectedEmployee.Value ??= machineOwnerEmployee;
            }
        }

        private class EmployeeValidationRule : IValidationRule<EmployeeViewModel>
        {
            public string ValidationMessage { get; set; }

            /// <summary>
            /// A null employee or an Id of zero or below fails.
            /// </summary>
            public bool Check(EmployeeViewModel value) => value != null && value.Id > 0;
        }
    }
}
