/*
 * Keeps a salary code list and a validated selection for a picker. The two setup methods load
 * codes from the salary code manager, either as absence cost elements or as order salary codes.
 * They refill the list and then call SetupSalaryCode, which picks an initial selection by a fixed
 * priority. Each selection change re-raises IsSCInvalid and calls the caller's callback when a
 * code is set. Validity changes are forwarded to the evaluateIsValid action given to the
 * constructor.
 */
using Unity;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Models;
using NorbeVio.Content.SharedListItems;
using NorbeVio.Controls;
using NorbeVio.Core.ViewModels;
using NorbeVio.Core.Validation;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.SharedPreferences;

namespace NorbeVio.Shared
{
    public class SalaryCodePickerViewModel : ViewModelBase
    {
        [JsonIgnore]
        readonly ISettingsManager _settingsManager;
        [JsonIgnore]
        readonly ISalaryCodeManager _salaryCodeManager;
        [JsonIgnore]
        readonly ISharedPreferences _sharedPreferences;
        /// <summary>
        /// Called from SelectedSalaryCodeChanged only when the new selection is non-null.
        /// </summary>
        private Action _selectedSalaryCodeChanged;

        public List<SalaryCodeViewModel> SalaryCodes { get; set; }
        public Validatable<SalaryCodeViewModel> SelectedSalaryCode { get; }
        /// <summary>
        /// Falls back to 0 when nothing is selected, which the other checks treat as "no code".
        /// </summary>
        public int SelectedSalaryCodeId => SelectedSalaryCode.Value?.Id ?? 0;
        public List<FieldDescriptor> SalaryCodeFieldDescriptors { get; }
        /// <summary>
        /// Returns false with no selection; otherwise passes the selected model's Unit and
        /// HoursType, either of which may be null, to SalaryCodeHelper.
        /// </summary>
        public bool IsICRequiredForSelectedSalaryCode()
        {
            if (SelectedSalaryCode == null || SelectedSalaryCode.Value == null)
                return false;
            return SalaryCodeHelper.IsIncomeCategoryRequired(SelectedSalaryCode.Value.Model?.Unit, SelectedSalaryCode.Value.Model?.HoursType);
        }

        public bool IsTimeRequiredForSelectedSalaryCode()
        {
            if (SelectedSalaryCode == null || SelectedSalaryCode.Value == null)
                return false;
            return SelectedSalaryCode.Value.Model?.RequiredTime ?? false;
        }

        private bool _isSCEnabled = true;
        public bool IsSCEnabled
        {
            get => _isSCEnabled;
            set => SetField(ref _isSCEnabled, value);
        }

        private bool _isSCVisible;
        public bool IsSCVisible
        {
            get => _isSCVisible;
            set => SetField(ref _isSCVisible, value);
        }

        /// <summary>
        /// Only reports invalid while the picker is visible, so a hidden picker with no selection
        /// is never invalid.
        /// </summary>
        public bool IsSCInvalid => IsSCVisible && SelectedSalaryCodeId == 0;

        public SalaryCodePickerViewModel(ISalaryCodeManager salaryCodeManager, ISettingsManager settingsManager, ISharedPreferences sharedPreferences, 
            bool isSCEnabled, Action selectedSalaryCodeChanged, Action evaluateIsValid)
        {
            _settingsManager = settingsManager;
            _salaryCodeManager = salaryCodeManager;
            _sharedPreferences = sharedPreferences;
            IsSCEnabled = isSCEnabled;
            IsSCVisible = true;
            _selectedSalaryCodeChanged = selectedSalaryCodeChanged;

            SalaryCodeFieldDescriptors = new List<FieldDescriptor>()
            {
                new FieldDescriptor(nameof(SalaryCodeViewModel.BackofficeId), SharedStrings.HoursAndCost_CostElementId),
                new FieldDescriptor(nameof(SalaryCodeViewModel.Name), SharedStrings.HoursAndCost_CostElementName)
            };

            // The rule passes only for a non-null code with Id above 0, and evaluateIsValid is
            // called whenever that validity flips.
            SelectedSalaryCode = new Validatable<SalaryCodeViewModel>()
                .AddRule(new SalaryCodeValidationRule());
            SelectedSalaryCode.SubscribeValidityChange(evaluateIsValid);
            SelectedSalaryCode.ValueChanged += SelectedSalaryCodeChanged;
        }

        /// <summary>
        /// Raises the IsSCInvalid change on every change, including clearing. The callback is
        /// skipped for null, so the temporary reset in SetupSalaryCode does not trigger it.
        /// </summary>
        private void SelectedSalaryCodeChanged(object sender, SalaryCodeViewModel value)
        {
            OnPropertyChanged(nameof(IsSCInvalid));

            if (_selectedSalaryCodeChanged != null && SelectedSalaryCode.Value != null)
                _selectedSalaryCodeChanged.Invoke();
        }

        public void SetupSalaryCode_Absence(int orderId, int? selectedEmployee, bool viewMode)
        {
            // Without an employee or an order, the list is replaced by an empty one and no
            // preselection runs, so the current selection is left as it is.
            if (selectedEmployee == 0 || selectedEmployee == null || orderId == 0)
            {
                SalaryCodes = new List<SalaryCodeViewModel>();
                return;
            }

            var salaryCodesModelTemp = _salaryCodeManager.GetAbsenceCostElements(orderId, selectedEmployee.Value, 
                _settingsManager.GetMachineOwner().Id);
            var salaryCodesTemp = new List<SalaryCodeViewModel>(salaryCodesModelTemp
                .Select(model => new SalaryCodeViewModel(model)));

            // Refilling the existing list in place keeps the same instance for anything already
            // holding a reference to SalaryCodes.
            if (SalaryCodes == null)
                SalaryCodes = salaryCodesTemp;
            else
            {
                SalaryCodes.Clear();
                SalaryCodes.AddRange(salaryCodesTemp);
            }
            
            // Preselects the last used absence cost element stored in shared preferences.
            SetupSalaryCode(_sharedPreferences.LastUsedAbsenceCostElementId, viewMode);
        }

        public void SetupSalaryCode_OrderHoursAndCosts(int? preselectedSalaryCode, int? selectedEmployee, Dal.Models.Ordre order,
            bool viewMode)
        {
            // A null employee is sent as a single-item list containing 0, and a null preselection
            // is sent as 0.
            var salaryCodesModel = _salaryCodeManager.GetSalaryCodes(order, SalaryCodeFilteringType.OrderHoursAndCosts, 
                new List<int>() { selectedEmployee?? 0}, preselectedSalaryCode?? 0, _settingsManager.GetMachineOwner().Id);
            var salaryCodes = new List<SalaryCodeViewModel>(salaryCodesModel
                .Select(model => new SalaryCodeViewModel(model)));

            if (SalaryCodes == null)
                SalaryCodes = salaryCodes;
            else
            {
                SalaryCodes.Clear();
                SalaryCodes.AddRange(salaryCodes);
            }

            SetupSalaryCode(preselectedSalaryCode?? 0, viewMode);
        }

        public void SetupSalaryCode(int salaryCodeToPreselect, bool viewMode)
        {
            // This static flag, taken from the local setting VisLonnNr, is shared by every
            // SalaryCodeViewModel instance.
            SalaryCodeViewModel.ShowCostElementNo = _settingsManager.GetSettingsLocal().VisLonnNr;

            // Stores the current id and clears the selection, so the block below re-resolves it
            // against the freshly loaded list.
            var oldSelectedSalaryCodeId = 0;
            if (SelectedSalaryCode.Value != null)
            {
                oldSelectedSalaryCodeId = SelectedSalaryCodeId;
                SelectedSalaryCode.Value = null;
            }

            if (SelectedSalaryCode.Value == null)
            {
                // Priority: previous selection, then salaryCodeToPreselect, then StandardLonnsart
                // only if it is in SalaryCodes, then SistLonnsart. With a previous id of 12 and
                // salaryCodeToPreselect 7, code 12 is looked up.
                SalaryCode preselectedSalaryCode = null;
                if (oldSelectedSalaryCodeId != 0)
                {
                    preselectedSalaryCode = _salaryCodeManager.GetSalaryCodeById(oldSelectedSalaryCodeId);
                }
                else if (salaryCodeToPreselect != 0)
                {
                    preselectedSalaryCode = _salaryCodeManager.GetSalaryCodeById(salaryCodeToPreselect);
                }
                else if (_settingsManager.GetSettingsLocal().StandardLonnsart > 0 && 
                         SalaryCodes.FirstOrDefault(m => m.Id == _settingsManager.GetSettingsLocal().StandardLonnsart) != null)
                {
                    preselectedSalaryCode = _salaryCodeManager.GetSalaryCodeById(_settingsManager.GetSettingsLocal().StandardLonnsart);
                }
                else if (_settingsManager.GetSettingsLocal().SistLonnsart > 0)
                {
                    preselectedSalaryCode = _salaryCodeManager.GetSalaryCodeById(_settingsManager.GetSettingsLocal().SistLonnsart);
                }

                // The resolved code is matched by Id in SalaryCodes. If it is not in the list, it
                // is selected only in view mode, wrapped in a new view model; otherwise the
                // selection stays empty.
                if (preselectedSalaryCode != null)
                {
                    var sc = SalaryCodes.FirstOrDefault(m => m.Id == preselectedSalaryCode.Id);
                    if (sc != null)
                    {
                        SelectedSalaryCode.Value = sc;
                    }
                    else if (viewMode)
                        SelectedSalaryCode.Value = new SalaryCodeViewModel(preselectedSalaryCode);
                }
            }
        }

        /// <summary>
        /// True only when the selected model's Unit equals 1; false when nothing is selected.
        /// </summary>
        public bool IsSelectedSalaryCodeAmountUnit => SelectedSalaryCode?.Value?.Model?.Unit == 1;

        /// <summary>
        /// ValidationMessage is never assigned here; Check fails for null and for an Id of 0 or
        /// below.
        /// </summary>
        private class SalaryCodeValidationRule : IValidationRule<SalaryCodeViewModel>
        {
            public string ValidationMessage { get; set; }

            public bool Check(SalaryCodeViewModel value)
            {
                return value != null && value.Id >0;
            }
        }
    }
}
