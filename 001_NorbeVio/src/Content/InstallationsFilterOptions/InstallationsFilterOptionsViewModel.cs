/*
 * Backs the screen that picks between showing all equipment or only the user's own in the
 * equipment list. The choice is read from and saved to the shared preference
 * EquipmentListFilterMyEquipment. Saving reports back to the previous screen whether that
 * preference changed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.InstallationsFilterOptions
{
    public class InstallationsFilterOptionsViewModel : NavigationContentViewModel<NullContext>
    {
        private readonly ISharedPreferences _preferences;
        /// <summary>
        /// Always holds one of the two option instances, because the selection is compared by
        /// reference when saving.
        /// </summary>
        private RadioButtonModel _selectedEquipmentOption;

        private readonly RadioButtonModel _radioButtonModelAll;
        private readonly RadioButtonModel _radioButtonModelMy;

        public List<RadioButtonModel> EquipmentOptions { get; }

        public RadioButtonModel SelectedEquipmentOption {
            get => _selectedEquipmentOption;
            set => SetField(ref _selectedEquipmentOption, value);
        }

        public ICommand CancelCommand { get; }
        public ICommand SaveCommand { get; }

        public InstallationsFilterOptionsViewModel(MenuController menuController, ISharedPreferences preferences) : base(menuController)
        {
            _preferences = preferences;

            _radioButtonModelAll = new RadioButtonModel(SharedStrings.EquipmentList_Filter_AllEquipment);
            _radioButtonModelMy = new RadioButtonModel(SharedStrings.EquipmentList_Filter_MyEquipment);

            EquipmentOptions = new List<RadioButtonModel> { _radioButtonModelAll, _radioButtonModelMy };
            // A stored preference of true preselects the "my equipment" option; false preselects
            // "all".
            SelectedEquipmentOption = _preferences.EquipmentListFilterMyEquipment ? _radioButtonModelMy : _radioButtonModelAll;

            // Cancel leaves the preference untouched and returns no result.
            CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());
            SaveCommand = new CustomCommand(SaveCommandHandler);
        }

        private async Task SaveCommandHandler()
        {
            // Any selection other than the exact "my" instance counts as "all equipment".
            var isMyEquipmentFilterActive = ReferenceEquals(SelectedEquipmentOption, _radioButtonModelMy);

            // Example: stored false and "my" selected gives true, so the preference is saved and
            // the previous screen receives ScreenResult(true). Saving without a change navigates
            // back with no result, so the caller can skip reloading.
            if (_preferences.EquipmentListFilterMyEquipment != isMyEquipmentFilterActive)
            {
                _preferences.EquipmentListFilterMyEquipment = isMyEquipmentFilterActive;

                var result = new ScreenResult(true);

                await Navigation.NavigateBackAsync(result);
            }
            else
            {
                await Navigation.NavigateBackAsync();
            }
        }

        /// <summary>
        /// Result handed back on navigation; here it is only ever created with SettingsChanged set
        /// to true.
        /// </summary>
        public class ScreenResult
        {
            public bool SettingsChanged { get; set; }

            public ScreenResult(bool settingsChanged)
            {
                SettingsChanged = settingsChanged;
            }
        }
    }
}
