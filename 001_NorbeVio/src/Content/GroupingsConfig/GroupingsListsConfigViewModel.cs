/*
 * Lets the user maintain the value lists of three groupings, shown as tabs, through the config
 * adapter passed in NavigationData. Initialization loads the stored model, enables each grouping
 * from the navigation flags and builds two lists: the visible tabs, and a three-slot positional
 * list used to find the parent (previous) and child (next) grouping. Tapping, copying or adding a
 * value opens the details screen with clones and the parent grouping's values. The edited value
 * comes back through ReactivateAsync, which merges it into the selected list, saves and reloads.
 * Deleting a value also clears matching dependencies in the child grouping before saving.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.GroupingsConfig
{
    public class GroupingsListsConfigViewModel : ListViewModel<GroupingsListsItemViewModel, GroupingsListsConfigViewModel.NavigationData>, IAcceptsResult<GroupingValueDetailsViewModel.ScreenResult>
    {
        private RadioButtonModel _selectedGrouping;
        /// <summary>
        /// Always holds three slots in grouping order, with null where a grouping is disabled, so
        /// IndexOf gives a grouping's position and its neighbours; Groupings holds only the
        /// non-null entries.
        /// </summary>
        private List<RadioButtonModel> _internalGroupings;
        private GroupingsConfigSetModel _groupingsConfig;
        private bool _readonly;

        public ICommand BackCommand { get; }
        public ICommand AddListItemCommand { get; }

        public List<RadioButtonModel> Groupings { get; private set; }
        /// <summary>
        /// The tab strip is shown only when at least two groupings are enabled.
        /// </summary>
        public bool GroupingsTabControlIsVisible => (Groupings?.Count ?? 0) > 1;

        public RadioButtonModel SelectedGrouping
        {
            get => _selectedGrouping;
            set
            {
                // Items are rebuilt only when SetField reports a change, so reassigning the same
                // tab does not reload.
                if (SetField(ref _selectedGrouping, value))
                {
                    ReloadItems();
                }
            }
        }

        /// <summary>
        /// Requires a selected grouping; its Tag is the GroupingConfigModel attached in AddTabVM.
        /// </summary>
        public List<GroupingValueModel> SelectedGroupingItems => ((GroupingConfigModel)SelectedGrouping.Tag).ListItemValues;

        protected override string ListItemNamePlural { get; }
        protected override string ListItemNameSingular { get; }

        public GroupingsListsConfigViewModel(ISharedPreferences sharedPreferences, MenuController menuController, ISettingsManager settingsManager) : base(sharedPreferences, menuController, settingsManager)
        {
            BackCommand = new CustomCommand(BackCommandHandler);
            AddListItemCommand = new CustomCommand(AddListItemCommandHandler);
        }

        private async Task BackCommandHandler()
        {
            // A locked configuration goes back with no result, while an unlocked one hands a
            // ScreenResult to the previous screen.
            if (Context.ConfigAdapter.IsLocked)
            {
                await Navigation.NavigateBackAsync();
            }
            else
            {
                await Navigation.NavigateBackAsync(new ScreenResult());
            }
        }

        protected override Task OnInitializeAsync()
        {
            _groupingsConfig = Context.ConfigAdapter.LoadModel();
            // The enabled flags come from the navigation data and override whatever the loaded
            // model holds.
            _groupingsConfig.Grouping1Config.IsEnabled = Context.ShowGrouping1;
            _groupingsConfig.Grouping2Config.IsEnabled = Context.ShowGrouping2;
            _groupingsConfig.Grouping3Config.IsEnabled = Context.ShowGrouping3;
            var groupingLabels = Context.GroupingLabels;
            _internalGroupings = new List<RadioButtonModel>(3);
            Groupings = new List<RadioButtonModel>(3);
            // GroupingLabels must have at least three entries, one per grouping in order.
            AddTabVM(_groupingsConfig.Grouping1Config, groupingLabels[0]);
            AddTabVM(_groupingsConfig.Grouping2Config, groupingLabels[1]);
            AddTabVM(_groupingsConfig.Grouping3Config, groupingLabels[2]);
            // First() throws if all three groupings are disabled; setting the property also
            // triggers ReloadItems.
            SelectedGrouping = Groupings.First();
            OnPropertyChanged("Groupings");
            OnPropertyChanged(nameof(GroupingsTabControlIsVisible));
            return Task.FromResult(false);
        }

        private void AddTabVM(GroupingConfigModel groupingConfig, string tabTitle)
        {
            // A disabled grouping still adds a null slot so later groupings keep their index.
            RadioButtonModel tabVM = null;
            if (groupingConfig.IsEnabled)
            {
                tabVM = new RadioButtonModel(tabTitle, groupingConfig);
                Groupings.Add(tabVM);
            }

            _internalGroupings.Add(tabVM);
        }

        protected override Task UpdateItemsImplAsync()
        {
            return Task.FromResult(false);
        }

        protected override async Task ProcessItemTappedAsync(GroupingsListsItemViewModel obj)
        {
            await base.ProcessItemTappedAsync(obj);

            GroupingValueDetailsViewModel.NavigationData navigationData;

            // Locked values open read-only. Edit mode additionally receives the existing values of
            // the selected grouping. Both modes pass a clone of the model and the parent
            // grouping's values.
            if (obj.Model.IsLocked)
            {
                navigationData = GroupingValueDetailsViewModel.NavigationData.View(obj.Model.Clone(), BuildParentGroupingItems());
            }
            else
            {
                navigationData = GroupingValueDetailsViewModel.NavigationData.Edit(obj.Model.Clone(), BuildParentGroupingItems(), SelectedGroupingItems.Select(item => item.Value));
            }

            await Navigation.NavigateToAsync<GroupingValueDetailsViewModel, GroupingValueDetailsViewModel.NavigationData>(navigationData);
        }

        protected override MenuParameters GetListItemMenuParameters(GroupingsListsItemViewModel itemViewModel)
        {
            return new GroupingsListsItemContextMenuParameters(itemViewModel.Model, Context.ConfigAdapter.IsLocked);
        }

        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, GroupingsListsItemViewModel itemVM)
        {
            GroupingValueDetailsViewModel.NavigationData navigationData;
            switch (menuItem.MenuId)
            {
                case MenuItemModelId.GroupingsListsItemDelete:
                    if (await Dialog.ShowMessage(SharedStrings.Message_DeleteEntry, null, SharedStrings.Yes, SharedStrings.No))
                    {
                        DeleteItem(itemVM.Model);
                        // Reloads the stored model and copies in only the three value lists, which
                        // DeleteItem has already changed in memory, so the other stored settings
                        // are written back as loaded.
                        var saveModel = Context.ConfigAdapter.LoadModel();
                        saveModel.Grouping1Config.ListItemValues = _groupingsConfig.Grouping1Config.ListItemValues;
                        saveModel.Grouping2Config.ListItemValues = _groupingsConfig.Grouping2Config.ListItemValues;
                        saveModel.Grouping3Config.ListItemValues = _groupingsConfig.Grouping3Config.ListItemValues;
                        Context.ConfigAdapter.SaveModel(saveModel);
                        await RemoveItem(itemVM);
                    }

                    break;
                case MenuItemModelId.GroupingsListsItemCopy:
                    // Copy opens the details screen in add mode, prefilled with a clone of the
                    // tapped value.
                    navigationData = GroupingValueDetailsViewModel.NavigationData.Add(itemVM.Model.Clone(), BuildParentGroupingItems(), SelectedGroupingItems.Select(item => item.Value));
                    await Navigation.NavigateToAsync<GroupingValueDetailsViewModel, GroupingValueDetailsViewModel.NavigationData>(navigationData);
                    break;
                default:
                    await base.ProcessListItemMenuAsync(menuItem, itemVM);
                    break;
            }
        }

        private void DeleteItem(GroupingValueModel deletingValueModel)
        {
            ((GroupingConfigModel)SelectedGrouping.Tag).ListItemValues.Remove(deletingValueModel);

            // The child is the next slot. For example, deleting from grouping 1 (index 0) checks
            // index 1. Nothing happens when the selected grouping is the last one or its child is
            // disabled.
            var nextVMIndex = _internalGroupings.IndexOf(SelectedGrouping) + 1;
            if (nextVMIndex >= _internalGroupings.Count || _internalGroupings[nextVMIndex] == null)
            {
                return;
            }

            foreach (var groupingValue in ((GroupingConfigModel)_internalGroupings[nextVMIndex].Tag).ListItemValues)
            {
                // Child values that depended on the deleted value are kept but have their
                // dependency cleared to an empty string.
                if (groupingValue.DependOnValue == deletingValueModel.Value)
                {
                    groupingValue.DependOnValue = string.Empty;
                }
            }
        }

        private void SaveValueDetails(GroupingValueModel valueModel)
        {
            // Matching is by Value. A known value has its description, dependency and fixed price
            // updated in place. An unknown value is appended to the selected grouping's list.
            var item = Items.FirstOrDefault(vm => vm.Model.Value == valueModel.Value);
            if (item == null)
            {
                // The new view model only serves to add its model; ReloadItems rebuilds Items
                // afterwards.
                item = new GroupingsListsItemViewModel(this, valueModel);
                SelectedGroupingItems.Add(item.Model);
            }
            else
            {
                item.Model.Description = valueModel.Description;
                item.Model.DependOnValue = valueModel.DependOnValue;
                item.Model.FixedPrice = valueModel.FixedPrice;
            }

            // Same merge as on delete: only the three value lists replace the stored ones.
            var saveModel = Context.ConfigAdapter.LoadModel();
            saveModel.Grouping1Config.ListItemValues = _groupingsConfig.Grouping1Config.ListItemValues;
            saveModel.Grouping2Config.ListItemValues = _groupingsConfig.Grouping2Config.ListItemValues;
            saveModel.Grouping3Config.ListItemValues = _groupingsConfig.Grouping3Config.ListItemValues;
            Context.ConfigAdapter.SaveModel(saveModel);

            ReloadItems();
        }

        private async Task AddListItemCommandHandler()
        {
            // A null model opens the details screen for a blank new value.
            var navigationData = GroupingValueDetailsViewModel.NavigationData.Add(null, BuildParentGroupingItems(), SelectedGroupingItems.Select(item => item.Value));
            await Navigation.NavigateToAsync<GroupingValueDetailsViewModel, GroupingValueDetailsViewModel.NavigationData>(navigationData);
        }

        public Task ReactivateAsync(GroupingValueDetailsViewModel.ScreenResult result)
        {
            // Every returned result is merged and persisted immediately.
            SaveValueDetails(result.Model);
            return Task.FromResult(false);
        }

        private IEnumerable<GroupingValueModel> BuildParentGroupingItems()
        {
            // The parent is the previous slot. The result is null for the first grouping or when
            // the previous grouping is disabled.
            var parentIndex = _internalGroupings.IndexOf(SelectedGrouping) - 1;
            if (parentIndex < 0 || _internalGroupings[parentIndex] == null)
            {
                return null;
            }

            // Select is lazy, so fresh clones are produced each time the result is enumerated.
            return ((GroupingConfigModel)_internalGroupings[parentIndex].Tag).ListItemValues.Select(item => item.Clone());
        }

        private void ReloadItems()
        {
            // Replaces the whole collection with new item view models rather than updating the
            // existing one.
            Items = new System.Collections.ObjectModel.ObservableCollection<GroupingsListsItemViewModel>(SelectedGroupingItems.Select(m => new GroupingsListsItemViewModel(this, m)));
        }

        public class NavigationData
        {
            public string[] GroupingLabels { get; set; }
            public bool ShowGrouping1 { get; set; }
            public bool ShowGrouping2 { get; set; }
            public bool ShowGrouping3 { get; set; }

            /// <summary>
            /// Set only by the constructor; the label and show flags are assigned separately by the
            /// caller.
            /// </summary>
            public IGroupingsConfigAdapter ConfigAdapter { get; }

            public NavigationData(IGroupingsConfigAdapter configAdapter)
            {
                ConfigAdapter = configAdapter;
            }
        }

        /// <summary>
        /// Carries no data; its presence alone tells the previous screen this one closed unlocked.
        /// </summary>
        public class ScreenResult
        {

        }
    }
}
