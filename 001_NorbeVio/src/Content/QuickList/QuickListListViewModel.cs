/*
 * Shows the user's quicklists in one of two modes: a browsing screen, or a picker that returns the
 * chosen quicklist to the screen that opened it. Items are rebuilt from the quicklist manager each
 * time, and picker mode hides empty lists and context menus. Change collectors for the QuickList
 * and QuickListItem tables feed ProcessDatabaseChanges, which reloads the list and restores a
 * selection. Taps, context-menu actions and the create command either navigate to the edit or item
 * screens or delete a list. ReactivateAsync receives the edit screen's result and opens a newly
 * created list with its adder showing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

using NorbeVio.Content.QuickList.QuickListItem;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.QuickList
{
    [MasterViewModel]
    public class QuickListListViewModel : ListViewModel<QuickListListItemViewModel, QuickListListViewModel.NavigationData>,
        IAcceptsResult<QuickListEditViewModel.ScreenResult>
    {
        #region Fields

        /// <summary>
        /// Source of the quicklists shown here, and the target of deletes from the context menu.
        /// </summary>
        private readonly IQuicklistManager _quicklistManager;

        /// <summary>
        /// Both collectors are subscribed once in the constructor, and ProcessDatabaseChanges reads
        /// their created, updated and deleted ids.
        /// </summary>
        private readonly TableChangeCollector _quickListChanges;
        private readonly TableChangeCollector _quickListItemChanges;

        /// <summary>
        /// Delays forcing the reselected row into view after a database-driven reload.
        /// </summary>
        private readonly ThrottleHelper _refreshThrottleHelper = new ThrottleHelper();

        #endregion

        #region Properties

        public ICommand CreateQuickListCommand { get; set; }

        public ICommand ClosePickerCommand { get; set; }

        /// <summary>
        /// Copied from Context during initialization, while the list-building and tap code read
        /// Context.IsPickerMode directly.
        /// </summary>
        public bool IsPickerMode { get; set; }

        #endregion

        #region Constructor

        public QuickListListViewModel(ISharedPreferences sharedPreferences, MenuController menuController, ISettingsManager settingsManager,
            IQuicklistManager quicklistManager) : base(sharedPreferences, menuController, settingsManager)
        {
            _quicklistManager = quicklistManager;

            _quickListChanges = SubscribeTableChanges("QuickList");
            _quickListItemChanges = SubscribeTableChanges("QuickListItem");

            NavigationBarVM.Title = SharedStrings.QuickListList_Title;

            CreateQuickListCommand = new CustomCommand(CreateQuickListCommandHandler);

            // Leaves the picker without passing a result back.
            ClosePickerCommand = new CustomCommand(async () =>
            {
                await Navigation.NavigateBackAsync();
            });
        }

        #endregion

        #region Command handlers

        private async Task CreateQuickListCommandHandler()
        {
            // Add mode is given id 0 because no quicklist exists yet.
            await Navigation.NavigateToAsync<QuickListEditViewModel, QuickListEditViewModel.NavigationData>(new QuickListEditViewModel.NavigationData(QuickListEditViewModel.NavigationData.ViewMode.Add, 0));
        }

        #endregion

        #region List - Label getters

        protected override string ListItemNamePlural => SharedStrings.QuickList_Info_Pl;

        protected override string ListItemNameSingular => SharedStrings.QuickList_Info_Si;

        #endregion

        #region Base list implementation

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            IsPickerMode = Context.IsPickerMode;

            // Must finish before the lookup below, or Items would not yet hold the quicklist to
            // preselect.
            await UpdateItemsAsync(false);

            var lastUsedQuickList = SharedPreferences.LastUsedQuickListId;
            // If the last used list is missing, for example because it is empty and picker mode
            // filtered it out, selectedItem is null and nothing is selected.
            var selectedItem = Items.FirstOrDefault(x => x.IdQuickList == lastUsedQuickList);
            SelectedItem = selectedItem;

            InvalidatePageMenu();
        }

        protected override void InvalidatePageMenu()
        {
            // The page menu button is shown in both modes.
            NavigationBarVM.ShowPageMenuButton = true;
        }

        protected override Task UpdateItemsImplAsync()
        {
            var items = _quicklistManager.GetAllQuicklists();

            // A picker only offers quicklists that have at least one item to pick from.
            if (Context.IsPickerMode)
            {
                items = items.Where(x => x.ItemsCount > 0).ToList();
            }

            // Replaces the whole collection on each update, so selection must be restored
            // afterwards by the caller.
            Items = new System.Collections.ObjectModel.ObservableCollection<QuickListListItemViewModel>(items.Select(x =>
                new QuickListListItemViewModel(this, x)
                {
                    ShowContextMenu = !Context.IsPickerMode
                }));

            // Counts the filtered list, so in picker mode empty quicklists are not included.
            ListInfoBarViewModel.TotalItemsCount = Items.Count;

            return Task.CompletedTask;
        }

        #region Sorting

        protected override List<SortingField> GetSortingFields()
        {
            // Builds the single name field once and caches it in SortingFieldList for later calls.
            return SortingFieldList ?? (SortingFieldList = new List<SortingField>
            {
                new SortingField(SortingFieldId.QuickListName, SharedStrings.QuickList_Name)
            });
        }

        protected override List<FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId, SortingOrder direction)
        {
            var descriptors = new List<FieldDescriptor>();

            // Any other sorting id yields no descriptors.
            if (sortingId == SortingFieldId.QuickListName)
            {
                descriptors.Add(new FieldDescriptor(nameof(QuickListListItemViewModel.SortingName), direction));
            }

            return descriptors;
        }

        #endregion

        #region Context menu

        protected override MenuParameters GetContextMenuParameters()
        {
            return new MenuParameters(MenuId.QuickListContextMenu);
        }

        protected override MenuParameters GetListItemMenuParameters(QuickListListItemViewModel itemViewModel)
        {
            return new MenuParameters(MenuId.QuickListContextMenu, true);
        }

        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, QuickListListItemViewModel model)
        {
            await base.ProcessListItemMenuAsync(menuItem, model);

            switch (menuItem.MenuId)
            {
                case MenuItemModelId.QuickListEdit:
                    await Navigation.NavigateToAsync<QuickListEditViewModel, QuickListEditViewModel.NavigationData>(new QuickListEditViewModel.NavigationData(QuickListEditViewModel.NavigationData.ViewMode.Edit, model.IdQuickList));
                    break;

                case MenuItemModelId.QuickListCopy:
                    await Navigation.NavigateToAsync<QuickListEditViewModel, QuickListEditViewModel.NavigationData>(new QuickListEditViewModel.NavigationData(QuickListEditViewModel.NavigationData.ViewMode.Copy, model.IdQuickList));
                    break;

                case MenuItemModelId.QuickListDelete:
                    // Nothing is removed unless the user confirms.
                    var result = await Dialog.ShowMessage(SharedStrings.Message_DeleteEntry, null, SharedStrings.Common_OK, SharedStrings.Common_Cancel);
                    if (result)
                    {
                        // The row leaves the visible list first, then the quicklist is deleted
                        // through the manager and the changed flag is set in settings.
                        await RemoveItem(model);

                        _quicklistManager.DeleteQuickList(model.IdQuickList);
                        SettingsManager.SetQuicklistChangedFlag();
                    }
                    break;
            }
        }

        #endregion

        protected override async Task ProcessItemTappedAsync(QuickListListItemViewModel obj)
        {
            await base.ProcessItemTappedAsync(obj);

            // Saved before navigating, so the next initialization of this screen preselects this
            // list.
            SharedPreferences.LastUsedQuickListId = obj.IdQuickList;

            if (Context.IsPickerMode)
            {
                // In picker mode the tapped quicklist's model goes back to the caller instead of
                // opening its items.
                await Navigation.NavigateBackAsync(new ScreenResult(obj.Model));
            }
            else
            {
                await Navigation.NavigateToAsync<QuicklistitemListViewModel, QuicklistitemListViewModel.NavigationData>(
                    new QuicklistitemListViewModel.NavigationData { QuicklistId = obj.IdQuickList, OpenAdder = false });
            }

        }

        protected override async Task ProcessDatabaseChanges(List<DatabaseChange> changes)
        {
            // Changes that arrive while an item update is already running are not handled here.
            if (!UpdatingItemsInProgress)
            {
                var deleted = _quickListChanges.GetDeletedIds();
                var updated = _quickListChanges.GetUpdatedIds();
                var created = _quickListChanges.GetCreatedIds();

                // Item-table changes alone also trigger a reload, because a list's item count
                // decides whether picker mode shows it.
                if (_quickListItemChanges.GetChanges().Any() || deleted.Any() || updated.Any() || created.Any())
                {
                    // Selection priority is the first created id, then the first updated id, then
                    // the current selection, with 0 meaning none. For example, with created empty
                    // and updated [7, 9], id 7 is selected.
                    var idToSelect = created.FirstOrDefault();

                    if (idToSelect == 0)
                    {
                        idToSelect = updated.FirstOrDefault();
                    }

                    if (idToSelect == 0)
                    {
                        idToSelect = SelectedItem?.IdQuickList ?? 0;
                    }

                    await UpdateItemsAsync(true);

                    // The selection is reapplied on the main thread against the newly built Items.
                    ThreadHelper.BeginInvokeOnMainThread(() =>
                    {
                        var selectedItem = Items.FirstOrDefault(x => x.IdQuickList == idToSelect);

                        SelectedItem = selectedItem;

                        if (SelectedItem != null)
                        {
                            // Throttled by 500 and then run on the main thread, this reads
                            // SelectedItem at that moment rather than the item found here.
                            _refreshThrottleHelper.Throttle(task =>
                            {
                                ThreadHelper.BeginInvokeOnMainThread(() =>
                                {
                                    ListViewItemUpdater.ForceUpdateItemVisibility(SelectedItem);
                                });

                            }, 500);
                        }
                    });
                }
            }
        }

        public async Task ReactivateAsync(QuickListEditViewModel.ScreenResult result)
        {
            // A null result brings no action, and only a newly created quicklist opens its item
            // list, with the adder open so items can be added right away.
            if (result != null)
            {
                if (result.NewQuicklistCreated)
                {
                    await Navigation.NavigateToAsync<QuicklistitemListViewModel, QuicklistitemListViewModel.NavigationData>(
                        new QuicklistitemListViewModel.NavigationData { QuicklistId = result.QuicklistId, OpenAdder = true });
                }
            }
        }

        #endregion

        #region Navigation data

        /// <summary>
        /// Navigation input for this screen, read back through Context to switch picker mode on.
        /// </summary>
        public class NavigationData
        {
            public bool IsPickerMode { get; set; }
        }

        #endregion

        #region Screen result

        /// <summary>
        /// Returned to the opener when a quicklist is tapped in picker mode.
        /// </summary>
        public class ScreenResult
        {
            public QuicklistModel Quicklist { get; }

            public ScreenResult(QuicklistModel quicklist)
            {
                Quicklist = quicklist;
            }
        }

        #endregion
    }
}
