/*
 * Drives a checklist item's radio-button answer. Init copies in the button models, subscribes to
 * their ItemChecked events, sets which OK and discrepancy buttons are enabled, and restores the
 * saved selection from Item.State. A click lands in OnItemChecked, which may first pass through
 * HandleResponseUpdateModel before the SelectedStateModel setter writes the new state back to the
 * item. The Reload overrides resync the selection after the discrepancy, measuring value or
 * additional info changes; they write the backing field directly and raise change notices by hand.
 * Init must run before any of these, and OnUnsubscribe detaches the click handlers.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Models;
using NorbeVio.Content.ChecklistItemDetails.States.ValidationRules;
using NorbeVio.Content.CommonItemContent.StateBehaviors;
using NorbeVio.Core;
using NorbeVio.Core.Validation;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.ChecklistItemDetails.States
{
    public class RadioChecklistItemStateViewModel : BaseChecklistItemStateViewModel
    {
        public RadioChecklistItemStateViewModel(bool isEnabled,
            List<ChecklistRadioButtonModel> radioItems,
            Func<CommonItemUpdateResponseModel, CommonItemContentItemModel, Task<bool>> handleModelStateChange,
            ChecklistItemType type)
            : base(isEnabled, handleModelStateChange)
        {
            ContentTypeRadioButtonIsVisible = true;
            // The ObservableCollection copies the list, so the removal in Init leaves the caller's
            // list intact, but the button models inside are still the caller's instances.
            StateModels = new ObservableCollection<ChecklistRadioButtonModel>(radioItems);
            _type = type;
        }

        /// <summary>
        /// Filled in Init from the item's requirements; every rule must pass for the OK button to
        /// be enabled, and an empty list enables it.
        /// </summary>
        public List<IValidationRule<CommonItemContentItemModel>> ValidationRules = new List<IValidationRule<CommonItemContentItemModel>>();

        private ChecklistRadioButtonModel _selectedStateModel;
        public ChecklistRadioButtonModel SelectedStateModel
        {
            get => _selectedStateModel;
            set
            {
                if (SetField(ref _selectedStateModel, value))
                {
                    // State 0, the first button, is stored as an empty string; any higher state is
                    // stored as its number, so state 2 becomes "2".
                    Item.State = value.State > 0
                        ? value.State.ToString()
                        : string.Empty;

                    OnStateChanged(true);

                    SetDiscrepancyRadioButtonEnabledState();
                }
            }
        }
        public ObservableCollection<ChecklistRadioButtonModel> StateModels { get; set; }

        private readonly RadioGroupResponceUpdateProvider _responceUpdateProvider = new RadioGroupResponceUpdateProvider();
        private ChecklistRadioButtonModel _okRadioButtonModel;
        private ChecklistRadioButtonModel _discrepancyRadioButtonModel;
        private ChecklistItemType _type;

        public override void Init(CommonItemContentItemModel checklistItem)
        {
            base.Init(checklistItem);

            SubscribeOnItemCheckedEvent();

            if (Item.AdditionalInfoRequired)
            {
                ValidationRules.Add(new HasAdditionalInfoRule());
            }

            if (Item.MeasuringValueRequired)
            {
                ValidationRules.Add(new HasMeasuringValueRule());
            }

            StateModels.ToList().ForEach(item =>
            {
                item.ForceDisabled = !IsEnabled;
            });

            var defaultState = Item.State;
            var isItemValueRequired = checklistItem.ItemValueRequired;
            // Buttons are found by position. With the factory's OkDiscrepancy list (states 0, 1,
            // 2, 3) this picks 1 as OK, 2 as discrepancy and 3 as not relevant; for
            // CarriedoutNotrelevant (0, 2, 3) the OK slot holds the carried-out button, state 2.
            _okRadioButtonModel = StateModels.Skip(1).FirstOrDefault();

            if (_type == ChecklistItemType.OkDiscrepancy)
            {
                _discrepancyRadioButtonModel = StateModels.Skip(2).FirstOrDefault();
            }

            var notRelevantRadioButton = StateModels.LastOrDefault();
            // The rules were added above, so OK starts enabled only when any required additional
            // info or measuring value is already present.
            _okRadioButtonModel.Enabled = GetOkRadioButtonEnabledState();
            SetDiscrepancyRadioButtonEnabledState();

            if (isItemValueRequired)
            {
                StateModels.Remove(notRelevantRadioButton);
            }

            // A failed parse leaves 0, so an empty or non-numeric state selects the
            // not-carried-out button; a saved "3" matches nothing once the not-relevant button is
            // removed, leaving no selection.
            _ = int.TryParse(defaultState, out var defaultStateId);

            // The backing field is set directly, so restoring the saved state neither rewrites
            // Item.State nor raises OnStateChanged.
            _selectedStateModel = StateModels.FirstOrDefault(model => model.State == defaultStateId);
            _selectedStateModel?.SetChecked(true, false);
        }

        /// <summary>
        /// Handles a click on any button. States 1 and 2 (OK, Yes, Discrepancy, No or carried out)
        /// go through HandleResponseUpdateModel first when there is no OK response status; every
        /// other click is applied at once.
        /// </summary>
        private async void OnItemChecked(object sender, EventArgs e)
        {
            var updateResponseModel = _responceUpdateProvider.GetUpdateResponseModel(Item);

            updateResponseModel.FromChecklistDetails = true;

            var checkedRadioButtonModel = (ChecklistRadioButtonModel)sender;

            if (!updateResponseModel.HasOkResponseStatus &&
                (checkedRadioButtonModel.State == 1 ||
                 checkedRadioButtonModel.State == 2))
            {
                // Unchecks every button except the current selection, including the one just
                // clicked, so the new choice does not show as checked while the handler awaits.
                ResetSelection(_selectedStateModel);

                if (!await HandleResponseUpdateModel(updateResponseModel))
                {
                    if (_selectedStateModel != null)
                    {
                        await _selectedStateModel.SetChecked(true, false);
                    }

                    return;
                }

                ResetSelection(checkedRadioButtonModel);

                await checkedRadioButtonModel.SetChecked(true, false);

                SelectedStateModel = checkedRadioButtonModel;

                return;
            }

            ResetSelection(checkedRadioButtonModel);

            SelectedStateModel = checkedRadioButtonModel;
        }

        private void ResetSelection(ChecklistRadioButtonModel ignoredItem = null)
        {
            foreach (var button in StateModels.Where(model => model != ignoredItem))
            {
                button.SetChecked(false, false);
            }
        }

        private bool GetOkRadioButtonEnabledState()
        {
            return ValidationRules.All(rule => rule.Check(Item));
        }

        private void SetDiscrepancyRadioButtonEnabledState()
        {
            if (_discrepancyRadioButtonModel != null)
            {
                // Example: HasDiscrepancies true with ServiceTaskDiscrepancyId 0 disables the
                // button; once an id above 0 is linked, it is enabled again.
                _discrepancyRadioButtonModel.Enabled = !Item.HasDiscrepancies || Item.ServiceTaskDiscrepancyId > 0;
            }
        }

        /// <summary>
        /// Makes the selection follow ServiceTaskDiscrepancyId. A linked id above 0 selects the
        /// discrepancy button, and an id of 0 while that button is checked falls back to the first
        /// button; negative ids change nothing.
        /// </summary>
        private void SetDiscrepancyButtonState()
        {
            var hasSelectedStateChanged = false;
            var previousSelectedState = _selectedStateModel;

            if (_discrepancyRadioButtonModel == null)
            {
                return;
            }

            if (Item.ServiceTaskDiscrepancyId > 0 && !_discrepancyRadioButtonModel.Checked)
            {
                _selectedStateModel = _discrepancyRadioButtonModel;

                hasSelectedStateChanged = true;
            }
            else if (Item.ServiceTaskDiscrepancyId == 0 && _discrepancyRadioButtonModel.Checked)
            {
                _selectedStateModel = StateModels.FirstOrDefault();

                hasSelectedStateChanged = true;
            }

            if (hasSelectedStateChanged)
            {
                previousSelectedState?.SetChecked(false, false);
                _selectedStateModel.SetChecked(true, false);

                // Unlike the setter, the number is written as is, so falling back to the first
                // button stores "0". PropertyChanged is raised by hand because the backing field
                // bypasses the setter, and OnStateChanged is not called.
                Item.State = _selectedStateModel.State.ToString();

                OnPropertyChanged(nameof(SelectedStateModel));

                SetDiscrepancyRadioButtonEnabledState();
            }
        }

        /// <summary>
        /// Recomputes OK after the measuring value or additional info changes. It acts only when
        /// one of them is required; despite its name, the first flag holds only
        /// MeasuringValueRequired.
        /// </summary>
        private void SetOkButtonState(bool needNotify)
        {
            var isAdditionalInfoAndMeasuringValueRequired = Item.MeasuringValueRequired;
            var isAdditionalInfoRequired = Item.AdditionalInfoRequired;

            if (_okRadioButtonModel != null && (isAdditionalInfoAndMeasuringValueRequired || isAdditionalInfoRequired))
            {
                var previousSelectedState = _selectedStateModel;
                var isOkRadioButtonEnabled = GetOkRadioButtonEnabledState();
                var hasOkResponse = _responceUpdateProvider.GetUpdateResponseModel(Item).HasOkResponseStatus;
                _okRadioButtonModel.Enabled = isOkRadioButtonEnabled;

                // A checked discrepancy keeps its selection; only OK's Enabled flag is refreshed.
                if (_discrepancyRadioButtonModel?.Checked ?? false)
                {
                    return;
                }

                // Example: with MeasuringValueRequired set and MeasuringValue null, the rule
                // fails, OK is disabled and the selection falls back to the first button, state 0.
                _selectedStateModel = isOkRadioButtonEnabled && hasOkResponse
                    ? _okRadioButtonModel
                    : StateModels.FirstOrDefault();

                // When both values are required and filled and needNotify is set, the new button
                // is checked with the second argument true, and the previous button is not
                // unchecked here.
                if (isAdditionalInfoRequired && !string.IsNullOrEmpty(Item.AdditionalInfo) &&
                    isAdditionalInfoAndMeasuringValueRequired && Item.MeasuringValue.HasValue && needNotify)
                {
                    _selectedStateModel.SetChecked(true, true);
                }
                else
                {
                    previousSelectedState?.SetChecked(false, false);

                    _selectedStateModel.SetChecked(true, false);
                }

                // Item.State keeps its old value when the item has no OK response but does have
                // additional info.
                if (hasOkResponse || string.IsNullOrEmpty(Item.AdditionalInfo))
                {
                    Item.State = _selectedStateModel.State.ToString();
                }

                OnStateChanged(false);

                OnPropertyChanged(nameof(SelectedStateModel));
            }
        }

        public override void ReloadDiscrepancy()
        {
            base.ReloadDiscrepancy();

            SetDiscrepancyButtonState();
        }

        public override void ReloadMeasuringValue()
        {
            base.ReloadMeasuringValue();

            SetOkButtonState(true);
        }

        public override void ReloadAdditionalInfo()
        {
            base.ReloadAdditionalInfo();

            // Unlike ReloadMeasuringValue, a checked discrepancy skips SetOkButtonState entirely,
            // so OK's Enabled flag is not refreshed.
            if (_discrepancyRadioButtonModel?.Checked ?? false)
            {
                return;
            }

            SetOkButtonState(false);
        }

        private void SubscribeOnItemCheckedEvent()
        {
            foreach (var model in StateModels)
            {
                model.ItemChecked += OnItemChecked;
            }
        }

        private void UnsubscribeOnItemCheckedEvent()
        {
            foreach (var model in StateModels)
            {
                model.ItemChecked -= OnItemChecked;
            }
        }

        public override void OnUnsubscribe()
        {
            UnsubscribeOnItemCheckedEvent();
        }
    }
}
