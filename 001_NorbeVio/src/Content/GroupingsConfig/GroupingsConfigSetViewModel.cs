/*
 * Edits a set of three grouping configurations that are loaded and saved through the navigation
 * data's config adapter. Initialization first resolves the header and labels, then loads the model
 * and builds three chained child view models. Grouping 2's picker is filtered by grouping 1's
 * default, and grouping 3's by grouping 2's. A change to grouping 1's default rebuilds groupings 2
 * and 3, and a change to grouping 2's rebuilds grouping 3. Because the children write through to
 * the GroupingConfigModel objects held in _groupingsConfig, submitting saves those objects
 * directly, while returning from the lists screen only refreshes their list values.
 */
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using NorbeVio.Bll.Models;
using NorbeVio.Core.ViewModels;
using System;
using NorbeVio.Core.Extensions;
using NorbeVio.Bll.Interfaces;

namespace NorbeVio.Content.GroupingsConfig
{
    public class GroupingsConfigSetViewModel : ContentViewModel<GroupingsConfigSetViewModel.NavigationData>, IAcceptsResult<GroupingsListsConfigViewModel.ScreenResult>
    {
        readonly ITerminologyManager _terminologyManager;
        readonly ISettingsManager _settingsManager;
        GroupingConfigViewModel _grouping1VM;
        GroupingConfigViewModel _grouping2VM;
        GroupingConfigViewModel _grouping3VM;
        string _groupings1Label;
        string _groupings2Label;
        string _groupings3Label;
        bool _valuesAreRequired;
        GroupingsConfigSetModel _groupingsConfig;
        bool _isLocked;

        public class NavigationData
        {
            public IGroupingsConfigAdapter ConfigAdapter { get; }

            public NavigationData(IGroupingsConfigAdapter configAdapter)
            {
                ConfigAdapter = configAdapter;
            }
        }

        public class ScreenResult { }

        public ICommand CancelCommand { get; }

        public ICommand SubmitCommand { get; }

        public ICommand EditListsCommand { get; }

        public bool ValuesAreRequired
        {
            get => _valuesAreRequired;
            set => SetField(ref _valuesAreRequired, value);
        }

        public new bool IsLocked
        {
            get => _isLocked;
            // The IsEditable notification is raised even when SetField finds no change.
            private set
            {
                SetField(ref _isLocked, value);
                OnPropertyChanged(nameof(IsEditable));
            }
        }

        public bool IsEditable => !IsLocked;

        public bool EditListsIsVisible => GetEditListsVisibility();

        public GroupingConfigViewModel Grouping1VM
        {
            get => _grouping1VM;
            private set => SetField(ref _grouping1VM, value);
        }

        public GroupingConfigViewModel Grouping2VM
        {
            get => _grouping2VM;
            private set => SetField(ref _grouping2VM, value);
        }

        public GroupingConfigViewModel Grouping3VM
        {
            get => _grouping3VM;
            private set => SetField(ref _grouping3VM, value);
        }

        public GroupingsConfigSetViewModel(ITerminologyManager terminologyManager, ISettingsManager settingsManager)
        {
            _terminologyManager = terminologyManager;
            _settingsManager = settingsManager;

            CancelCommand = new CustomCommand(async () =>
            {
                await Navigation.NavigateBackAsync();
            });

            SubmitCommand = new CustomCommand(SubmitCommandHandler);

            EditListsCommand = new CustomCommand(EditListsCommandHandler);
        }

        public Task ReactivateAsync(GroupingsListsConfigViewModel.ScreenResult result)
        {
            // Only the list values are copied over, so enabled, locked and default edits still
            // held in _groupingsConfig survive the trip to the lists screen.
            var updatedGroupingConfig = Context.ConfigAdapter.LoadModel();

            _groupingsConfig.Grouping1Config.ListItemValues = updatedGroupingConfig.Grouping1Config.ListItemValues;
            _groupingsConfig.Grouping2Config.ListItemValues = updatedGroupingConfig.Grouping2Config.ListItemValues;
            _groupingsConfig.Grouping3Config.ListItemValues = updatedGroupingConfig.Grouping3Config.ListItemValues;

            // The rebuild passes the current selections, so they survive unless the refreshed
            // lists no longer contain them, in which case they fall back to none.
            ReloadGroupingVMs();

            return Task.FromResult(false);
        }

        protected override Task OnInitializeAsync()
        {
            Title = _terminologyManager.GetGroupingsHeader(Context.ConfigAdapter.PreferableHeader);
            // The labels must be set before ReloadGroupingVMs, because BuildGroupingVM uses them
            // as the child titles.
            _groupings1Label = _terminologyManager.GetGroupings1Label(Context.ConfigAdapter.PreferableGrouping1Label);
            _groupings2Label = _terminologyManager.GetGroupings2Label(Context.ConfigAdapter.PreferableGrouping2Label);
            _groupings3Label = _terminologyManager.GetGroupings3Label(Context.ConfigAdapter.PreferableGrouping3Label);

            _groupingsConfig = Context.ConfigAdapter.LoadModel();
            ReloadGroupingVMs();

            ValuesAreRequired = _groupingsConfig.ValuesAreRequired;

            IsLocked = Context.ConfigAdapter.IsLocked;

            // EditListsIsVisible is computed rather than stored, so it is announced once Context
            // and the child view models exist.
            OnPropertyChanged(nameof(EditListsIsVisible));

            return Task.FromResult(false);
        }

        async Task SubmitCommandHandler()
        {
            // A locked config is never saved; the screen closes without a ScreenResult.
            if (Context.ConfigAdapter.IsLocked)
            {
                await Navigation.NavigateBackAsync();
                return;
            }

            // Only ValuesAreRequired needs copying here, because the children have already written
            // their fields into the models that _groupingsConfig holds.
            _groupingsConfig.ValuesAreRequired = ValuesAreRequired;
            Context.ConfigAdapter.SaveModel(_groupingsConfig);
            await Navigation.NavigateBackAsync(new ScreenResult());
        }

        async Task EditListsCommandHandler()
        {
            // The enabled flags are read from the children, so they reflect unsaved toggles on
            // this screen.
            var navData = new GroupingsListsConfigViewModel.NavigationData(Context.ConfigAdapter)
            {
                GroupingLabels = new[] { _groupings1Label, _groupings2Label, _groupings3Label },
                ShowGrouping1 = _grouping1VM.IsEnabled,
                ShowGrouping2 = _grouping2VM.IsEnabled,
                ShowGrouping3 = _grouping3VM.IsEnabled
            };

            await Navigation.NavigateToAsync<GroupingsListsConfigViewModel, GroupingsListsConfigViewModel.NavigationData>(navData);
        }

        void ReloadGroupingVMs()
        {
            // The order matters: grouping 2 is built after grouping 1 so that it filters by
            // grouping 1's new DefaultValue, and grouping 3 follows grouping 2 for the same
            // reason. On the first call the previous view models are null, so each child falls
            // back to its model default.
            Grouping1VM = BuildGroupingVM(_groupingsConfig.Grouping1Config, _groupings1Label, Grouping1VM?.SelectedItem?.Value,
                pickerChangeAction: t => ReloadGroupingVMsAfterDefaultValue1Changed());
            Grouping2VM = BuildGroupingVM(_groupingsConfig.Grouping2Config, _groupings2Label, Grouping2VM?.SelectedItem?.Value,
                dependOnValue: Grouping1VM.DefaultValue, pickerChangeAction: t => ReloadGroupingVMsAfterDefaultValue2Changed());
            // Grouping 3 gets no change action because nothing depends on its value.
            Grouping3VM = BuildGroupingVM(_groupingsConfig.Grouping3Config, _groupings3Label, Grouping3VM?.SelectedItem?.Value, Grouping2VM.DefaultValue);
        }

        /// <summary>
        /// Reload grouping 3 view-model in case of need of update grouping 3 values list.
        /// </summary>
        void ReloadGroupingVMsAfterDefaultValue2Changed()
        {
            if (_groupingsConfig.Grouping3Config.ListItemValues == null || !_groupingsConfig.Grouping3Config.ListItemValues.Any())
            {
                return;
            }

            // If the old grouping 3 selection is missing from the list filtered by grouping 2's
            // new default, the rebuilt child selects the none entry.
            Grouping3VM = BuildGroupingVM(_groupingsConfig.Grouping3Config, _groupings3Label, Grouping3VM?.SelectedItem?.Value, Grouping2VM.DefaultValue);
        }

        /// <summary>
        /// Reload grouping 2 and 3 view-models in case of need of update grouping 2 and 3 values lists.
        /// </summary>
        void ReloadGroupingVMsAfterDefaultValue1Changed()
        {
            if (_groupingsConfig.Grouping2Config.ListItemValues == null || !_groupingsConfig.Grouping2Config.ListItemValues.Any())
            {
                return;
            }

            Grouping2VM = BuildGroupingVM(_groupingsConfig.Grouping2Config, _groupings2Label, Grouping2VM?.SelectedItem?.Value,
                dependOnValue: Grouping1VM.DefaultValue, pickerChangeAction: t => ReloadGroupingVMsAfterDefaultValue2Changed());

            // The new grouping 2 child may change its default during construction, before
            // BuildGroupingVM attaches its listener. That change triggers nothing, so grouping 3
            // is refreshed explicitly here.
            ReloadGroupingVMsAfterDefaultValue2Changed();
        }

        GroupingConfigViewModel BuildGroupingVM(GroupingConfigModel configModel, string title, string currentValue = null, string dependOnValue = null, Action<string> pickerChangeAction = null)
        {
            var result = new GroupingConfigViewModel(configModel, title, currentValue, dependOnValue);

            // Every child's IsEnabled change re-announces EditListsIsVisible, which depends on all
            // three flags.
            result.ListenTo<bool>(this, nameof(result.IsEnabled), t => OnPropertyChanged(nameof(EditListsIsVisible)));

            if (pickerChangeAction != null)
            {
                // A grouping without list items has no picker whose change could matter to a
                // dependent grouping, so no listener is attached.
                if (configModel.ListItemValues != null && configModel.ListItemValues.Any())
                {
                    result.ListenTo<string>(this, nameof(GroupingConfigViewModel.DefaultValue), pickerChangeAction);
                }
            }

            return result;
        }

        bool GetEditListsVisibility()
        {
            // Context is absent until navigation data arrives, and bindings can read this property
            // before then.
            if (Context == null)
            {
                return false;
            }

            // This reads the model's IsEnabled, which the grouping 3 child writes through, so it
            // follows the toggle on screen.
            if (_settingsManager.GetSettings().Produkt == 310 && !_groupingsConfig.Grouping3Config.IsEnabled)
            {
                return false;
            }

            if (Context.ConfigAdapter.ForceDisablingEditLists)
            {
                return false;
            }

            // Visible when at least one grouping is enabled, e.g. false only when all three
            // toggles are off.
            return (Grouping1VM.IsEnabled || Grouping2VM.IsEnabled || Grouping3VM.IsEnabled);
        }
    }
}
