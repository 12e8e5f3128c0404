/*
 * Abstract base for list screens that holds the item collection, the current selection, the search
 * bar state and the counts shown in the list info bar. Subclasses fill Items in
 * UpdateItemsImplAsync and supply item names and per-item menus, and may also supply sorting
 * fields, sorting descriptors, a total count, grouping choices and list options. Sorting and
 * grouping choices are stored in SharedPreferences under the key from GetScreenId. A sorting
 * change either triggers a full reload through UpdateItemsAsync, when ReloadOnSortingChanged is
 * set, or only recomputes Sortings. Search, cancel, barcode scan and sorting changes all end in
 * UpdateItemsAsync, which also maintains the cached _totalItemsCount.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Test;
using NorbeVio.Controls;
using NorbeVio.Controls.Form.ItemPicker;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace NorbeVio.Content.Shared
{
    public abstract class ListViewModel<TViewModel, TContext> : NavigationContentViewModel<TContext>, IListViewModel,
        IListItemMenuSupport, IAcceptsResult<ScanResult>
        where TViewModel : BaseListItemViewModel
        where TContext : class
    {
        /// <summary>
        /// Keyed store for the per-screen sorting field, sorting order and grouping field.
        /// </summary>
        [JsonIgnore] protected readonly ISharedPreferences SharedPreferences;

        [JsonIgnore] protected readonly ISettingsManager SettingsManager;

        /// <summary>
        /// Read through SettingsManager on every access, so the value is never cached here.
        /// </summary>
        protected Settings Settings => SettingsManager.GetSettings();

        protected SettingsLocal SettingsLocal => SettingsManager.GetSettingsLocal();

        private ObservableCollection<TViewModel> _items;

        /// <summary>
        /// Subclasses usually assign a new collection from UpdateItemsImplAsync, and
        /// UpdateItemsAsync replaces a null with an empty collection.
        /// </summary>
        public virtual ObservableCollection<TViewModel> Items
        {
            get => _items;
            protected set
            {
                // OnItemsChanging runs only when a different collection reference is assigned,
                // before the field changes, so overrides can still work with the old collection.
                if (!ReferenceEquals(_items, value))
                {
                    OnItemsChanging(_items, value);
                }

                // The old collection is captured here because the field is overwritten by SetField
                // before the posted callback runs.
                var temp = _items;
                if (SetField(ref _items, value))
                {
                    // The change callback is posted to the main thread and runs later. It only
                    // runs when SetField reports a change.
                    ThreadHelper.BeginInvokeOnMainThread(() => OnItemsChanged(temp, value));
                }
            }
        }

        protected virtual void OnItemsChanging(ObservableCollection<TViewModel> oldValue,
            ObservableCollection<TViewModel> newValue)
        {
        }

        protected virtual void OnItemsChanged(ObservableCollection<TViewModel> oldValue,
            ObservableCollection<TViewModel> newValue)
        {
        }

        private TViewModel _selectedItem;

        public TViewModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                // OnSelectedItemSet runs only for a new non-null value. Clearing the selection or
                // assigning the same item again does not call it.
                if (SetField(ref _selectedItem, value))
                {
                    if (value != null)
                    {
                        OnSelectedItemSet(value);
                    }
                }
            }
        }

        protected virtual void OnSelectedItemSet(TViewModel model)
        {
        }

        /// <summary>
        /// Cached total item count for the info bar. -1 means unknown, and UpdateItemsAsync then
        /// asks GetTotalItemsCount again.
        /// </summary>
        private int _totalItemsCount;
        /// <summary>
        /// When true, a sorting change reloads the items. When false, only the Sortings descriptors
        /// are recomputed, and GetSortingFieldDescriptors must then be overridden because the base
        /// version throws.
        /// </summary>
        protected bool ReloadOnSortingChanged;
        protected List<SortingField> SortingFieldList;

        public event EventHandler DisplayOptionsChanged;

        public event EventHandler<EventArgs<GroupingFieldId>> GroupingFieldChanged;

        public event EventHandler CollapseGroups;

        /// <summary>
        /// Sorting descriptors produced by GetSortingFieldDescriptors, used when sorting is applied
        /// without a reload.
        /// </summary>
        private IEnumerable<FieldDescriptor> _sortings;

        public IEnumerable<FieldDescriptor> Sortings
        {
            get => _sortings;
            protected set => SetField(ref _sortings, value);
        }

        /// <summary>
        /// Set by subclasses when the loaded items are only part of the data. UpdateItemsAsync then
        /// takes the total from GetTotalItemsCount instead of from Items.Count.
        /// </summary>
        protected bool IsPartialResult { get; set; }

        public IListInfoBarViewModel ListInfoBarViewModel { get; protected set; }

        /// <summary>
        /// Null by default, which turns off all search handling in the constructor's command and in
        /// InitializeSearchBarVM.
        /// </summary>
        public virtual SearchBarViewModelBase SearchBarVM => null;

        public CustomCommand ItemTappedCommand { get; }

        public CustomCommand LaunchScanCommand { get; }

        private IListViewItemUpdate _listViewItemUpdater;

        public IListViewItemUpdate ListViewItemUpdater
        {
            // While no updater is assigned, each read returns a new dummy instance, so callers
            // never get null but also never share state between reads.
            get => _listViewItemUpdater ?? new DummyListViewItemUpdate();
            set => _listViewItemUpdater = value;
        }

        private IListViewWithFilter _listViewWithFilter;

        public IListViewWithFilter ListViewWithFilter
        {
            // Same fallback as ListViewItemUpdater: a new dummy instance on each read while unset.
            get => _listViewWithFilter ?? new DummyListViewWithFilter();
            set => _listViewWithFilter = value;
        }

        protected ListViewModel(
            ISharedPreferences sharedPreferences,
            MenuController menuController,
            ISettingsManager settingsManager
        ) : base(menuController)
        {
            SettingsManager = settingsManager;
            SharedPreferences = sharedPreferences;

            ListInfoBarViewModel = new ListInfoBarViewModel();

            // Runs when search is activated. It does nothing without a search bar, and it reloads
            // only if the user has changed the search, so opening an unchanged search bar does not
            // refetch.
            NavigationBarVM.SearchActivatedCommand = new CustomCommand<Button>(async parameter =>
            {
                if (SearchBarVM == null)
                {
                    return;
                }

                InitializeSearchBar();

                if (SearchBarVM.IsSearchAlteredByUser())
                {
                    await UpdateItemsAsync();
                }
            });

            ItemTappedCommand = new CustomCommand<TViewModel>(OnItemTappedCommand);

            // The lambda wraps the scan navigation. Its result comes back later through
            // ReactivateAsync.
            LaunchScanCommand = new CustomCommand(async () => { await OnLaunchScanCommand();});
        }

        /// <summary>
        /// Switches the info bar and navigation bar into search mode. The subscriptions in
        /// InitializeSearchBarVM are made only once per search bar, guarded by IsInitialized;
        /// subscribing again would attach the handlers twice and run every search twice.
        /// </summary>
        protected void InitializeSearchBar()
        {
            ListInfoBarViewModel.SearchMode = true;
            NavigationBarVM.SearchActivated = true;

            if (!SearchBarVM.IsInitialized)
            {
                InitializeSearchBarVM();
                SearchBarVM.MarkAsInitialized();
            }
        }

        public virtual void InitializeSearchBarVM()
        {
            if (SearchBarVM == null)
            {
                return;
            }

            // Cancelling leaves search mode and reloads, so the unfiltered list and its totals
            // come back.
            SearchBarVM.CancelSearch += async (sender, args) => { await HideSearchBar(); };

            SearchBarVM.ExecuteSearch += async (sender, args) =>
            {
                // The search is moved to a background thread, so the ExecuteSearch handler returns
                // without waiting for the reload.
                await ThreadHelper.BeginInvokeOnBackgroundThreadAsync(async () => { await OnExecuteSearch(); });
            };
        }

        protected virtual async Task OnExecuteSearch()
        {
            await UpdateItemsAsync();
        }

        /// <summary>
        /// Invalidating the count here makes the next UpdateItemsAsync in search mode fetch the
        /// total again. The returned task is already complete and does not wait for the async work
        /// that SearchActivatedCommand starts.
        /// </summary>
        protected Task ShowSearchBar(bool invalidateTotalItemsCount = false)
        {
            if (invalidateTotalItemsCount)
            {
                _totalItemsCount = -1;
            }

            NavigationBarVM.SearchActivated = true;
            NavigationBarVM.SearchActivatedCommand.Execute(null);
            return Task.CompletedTask;
        }

        protected async Task HideSearchBar()
        {
            // Search mode is cleared before the reload, so UpdateItemsAsync takes the non-search
            // branch and recomputes the total.
            ListInfoBarViewModel.SearchMode = false;
            NavigationBarVM.SearchActivated = false;
            await UpdateItemsAsync();
        }

        protected override async Task OnInitializeAsync()
        {
            ListInfoBarViewModel.SortingLabelClickCommand = new CustomCommand(async () => { await OpenSortingPopup(); });

            ListInfoBarViewModel.ItemNameSingular = ListItemNameSingular;
            ListInfoBarViewModel.ItemNamePlural = ListItemNamePlural;

            // The label shows the name of the stored field. If the stored id is not among
            // GetSortingFields, the name is null.
            var sortingFields = GetSortingFields();
            var sortingFieldId = GetSortingFieldId();
            ListInfoBarViewModel.SelectedSortingFieldName = sortingFields
                .FirstOrDefault(field => field.Id == sortingFieldId)?.Name;

            ListInfoBarViewModel.SelectedSortingOrder = GetSortingOrder();
            // Descriptors are built only for in-memory sorting. With ReloadOnSortingChanged set,
            // the subclass applies sorting itself during the reload, so GetSortingFieldDescriptors
            // is never called here.
            if (!ReloadOnSortingChanged)
            {
                var sortings = GetSortingFieldDescriptors(sortingFieldId, ListInfoBarViewModel.SelectedSortingOrder);
                Sortings = sortings;
            }

            await base.OnInitializeAsync();
        }

        protected async Task OnItemTappedCommand(TViewModel obj)
        {
            await ProcessItemTappedAsync(obj);
        }

        /// <summary>
        /// By default a tap only selects the item, which in turn calls OnSelectedItemSet.
        /// </summary>
        protected virtual Task ProcessItemTappedAsync(TViewModel obj)
        {
            SelectedItem = obj;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Starts the reload without awaiting it, so this returns before the items or counts are
        /// updated.
        /// </summary>
        protected void UpdateItems(bool invalidateTotalItemsCount = false)
        {
            UpdateItemsAsync(invalidateTotalItemsCount);
        }

        /// <summary>
        /// True from the start of UpdateItemsAsync until after OnItemsUpdatedAsync completes.
        /// </summary>
        protected bool UpdatingItemsInProgress { get; private set; }

        /// <summary>
        /// Reloads the list and recomputes the counts. -1 in _totalItemsCount means the total is
        /// unknown. With invalidateTotalItemsCount set, search mode fetches the total again once,
        /// so later searches keep the cached value. With setBusyAfter the list stays marked active
        /// after the reload, for a caller that clears it itself.
        /// </summary>
        protected async Task UpdateItemsAsync(bool invalidateTotalItemsCount = false, bool setBusyAfter = false)
        {
            UpdatingItemsInProgress = true;
            if (invalidateTotalItemsCount)
            {
                _totalItemsCount = -1;
            }

            HasActivity = true;

            // The subclass loader runs through Task.Run, so it does not run on the calling thread.
            await Task.Run(() => UpdateItemsImplAsync());

            if (Items == null)
            {
                Items = new ObservableCollection<TViewModel>();
            }

            // The displayed count is always the number of loaded items. The total is handled
            // separately below.
            UpdateDisplayedItemsCount(Items.Count);
            if (NavigationBarVM.SearchActivated)
            {
                // In search mode a known total is kept across searches. Only an unknown total (-1)
                // is fetched, and if GetTotalItemsCount still returns -1, the info bar's total is
                // left unchanged.
                if (_totalItemsCount == -1)
                {
                    _totalItemsCount = GetTotalItemsCount();
                    if (_totalItemsCount != -1)
                    {
                        UpdateTotalItemsCount(_totalItemsCount);
                    }
                }
            }
            else
            {
                // Outside search mode the total is recomputed on every reload. For example, with
                // 25 loaded items and IsPartialResult false, the total is -1, then falls back to
                // 25. With IsPartialResult true and GetTotalItemsCount returning 200, the bar
                // shows 25 of 200.
                if (IsPartialResult)
                {
                    _totalItemsCount = GetTotalItemsCount();
                }
                else
                {
                    _totalItemsCount = -1;
                }

                // Both -1 (unknown, the base default) and 0 fall back to the loaded count.
                if (_totalItemsCount <= 0)
                {
                    _totalItemsCount = Items?.Count ?? 0;
                }

                UpdateTotalItemsCount(_totalItemsCount);
            }

            // A selection that is no longer among the reloaded items is cleared, so it never
            // points outside the list.
            if (SelectedItem != null && !Items.Contains(SelectedItem))
            {
                SelectedItem = default(TViewModel);
            }

            // Normally this clears the activity flag. With setBusyAfter, the caller stays
            // responsible for clearing it.
            HasActivity = setBusyAfter;

            await OnItemsUpdatedAsync();
            UpdatingItemsInProgress = false;
        }

        protected virtual Task OnItemsUpdatedAsync()
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// -1 means the subclass cannot report a total, and UpdateItemsAsync then relies on
        /// Items.Count.
        /// </summary>
        protected virtual int GetTotalItemsCount()
        {
            return -1;
        }

        protected void UpdateDisplayedItemsCount(int count)
        {
            ListInfoBarViewModel.DisplayedItemsCount = count;
        }

        protected void UpdateTotalItemsCount(int count)
        {
            ListInfoBarViewModel.TotalItemsCount = count;
        }

        /// <summary>
        /// Changes both counts by the same amount. For example, removing one item from 10 shown of
        /// 40 gives 9 of 39.
        /// </summary>
        protected void UpdateItemsCountWithIncrement(int addition)
        {
            ListInfoBarViewModel.TotalItemsCount += addition;
            ListInfoBarViewModel.DisplayedItemsCount += addition;
        }

        protected virtual string GetScreenId()
        {
            // The runtime type's simple name, without namespace, is the key under which sorting
            // and grouping preferences are stored, so each concrete list keeps its own.
            return GetType().Name;
        }

        protected abstract string ListItemNamePlural { get; }

        protected abstract string ListItemNameSingular { get; }

        protected abstract Task UpdateItemsImplAsync();

        protected async Task RemoveItem(TViewModel item)
        {
            bool closeDetails = false;
            // The selection is cleared before the removal, and details are closed afterwards only
            // if the removed item was the selected one.
            if (SelectedItem == item)
            {
                closeDetails = true;
                SelectedItem = null;
            }

            bool removed = false;
            // The removal runs on the main thread and is awaited there, so removed holds the
            // result before the counts are adjusted.
            await ThreadHelper.BeginInvokeOnMainThreadAsync(() => { removed = Items.Remove(item); });

            // Counts change only if the item was actually in Items.
            if (removed)
            {
                UpdateItemsCountWithIncrement(-1);
            }

            if (closeDetails)
            {
                await CloseListDetails();
            }
        }

        protected void ReapplySortings()
        {
            // Rebuilds descriptors from the stored field and the order currently shown in the info
            // bar, for example after a subclass changes what the descriptors depend on.
            var sortingId = GetSortingFieldId();
            var sortings = GetSortingFieldDescriptors(sortingId, ListInfoBarViewModel.SelectedSortingOrder);
            Sortings = sortings;
        }

        #region Sorting

        private async Task OpenSortingPopup()
        {
            var sortings = GetSortingFields();
            // With two or more fields the user picks from a popup. With zero or one field, tapping
            // the label only flips the order, for example from Ascending to Descending.
            if (sortings.Count > 1)
            {
                // set up all the available sortings
                var sortingFieldList = sortings.Select(m => new FieldViewModel(m.Id.ToString(), m.Name)).ToList();
                var selectedSortingFieldId = GetSortingFieldId();
                // The current field is matched by comparing FieldViewModel.Name with the id's
                // string form. OnSortingFieldSelected uses the same comparison to map a choice
                // back to a field.
                var selectedItem = sortingFieldList.FirstOrDefault(i => i.Name == selectedSortingFieldId.ToString());

                var sortingPopupParameters = new SortingPopupParameters(sortingFieldList, selectedItem,
                    GetSortingOrder(),
                    async fieldViewModel => await OnSortingFieldSelected(fieldViewModel),
                    async sortingOrder => await OnSortingOrderSelected(sortingOrder)
                );

                await Dialog.ShowPopupAsync<SortingPopupViewModel, SortingPopupParameters>(
                    sortingPopupParameters, PopupStyles.Auto());
            }
            else
            {
                // toggle ascending/descending
                var currentSortingOrder = GetSortingOrder();
                SortingOrder newSortingOrder = currentSortingOrder == SortingOrder.Ascending ? SortingOrder.Descending : SortingOrder.Ascending;
                await OnSortingOrderSelected(newSortingOrder);
            }
        }

        private async Task OnSortingFieldSelected(FieldViewModel fieldViewModel)
        {
            var oldSortingFieldId = GetSortingFieldId();
            // First throws if the chosen item matches no field in GetSortingFields.
            var newSortingField = GetSortingFields().First(d => d.Id.ToString() == fieldViewModel.Name);
            // Choosing the current field again does nothing: no save, no event and no reload.
            if (!oldSortingFieldId.Equals(newSortingField.Id))
            {
                SaveSortingFieldId(newSortingField.Id);
                OnDisplayOptionsChanged();
                ListInfoBarViewModel.SelectedSortingFieldName = newSortingField.Name;
                await UpdateSortings(newSortingField.Id);
            }
        }

        private async Task OnSortingOrderSelected(SortingOrder sortingOrder)
        {
            // Choosing the current order again does nothing.
            if (GetSortingOrder().Equals(sortingOrder))
            {
                return;
            }

            // The new order is saved before UpdateSortings, and the label is updated as well,
            // because GetSortingFieldDescriptors reads the order from the info bar.
            SaveSortingOrder(sortingOrder);
            OnDisplayOptionsChanged();
            ListInfoBarViewModel.SelectedSortingOrder = sortingOrder;
            var sortingFieldId = GetSortingFieldId();
            await UpdateSortings(sortingFieldId);
        }

        private async Task UpdateSortings(SortingFieldId sortingFieldId)
        {
            if (ReloadOnSortingChanged)
            {
                await UpdateItemsAsync();
            }
            else
            {
                var sortings = GetSortingFieldDescriptors(sortingFieldId, ListInfoBarViewModel.SelectedSortingOrder);
                Sortings = sortings;
            }
        }

        /// <summary>
        /// Get all possible sorting options
        /// </summary>
        protected virtual List<SortingField> GetSortingFields()
        {
            return new List<SortingField>();
        }

        /// <summary>
        /// Get sorting for the Db
        /// </summary>
        protected virtual List<FieldDescriptor> GetSortingFieldDescriptors(
            SortingFieldId sortingId,
            SortingOrder direction)
        {
            throw new NotImplementedException(
                $"Must implement the {nameof(GetSortingFieldDescriptors)}() method, or set the {nameof(ReloadOnSortingChanged)} field to true.");
        }

        protected virtual SortingFieldId GetDefaultSortingFieldId()
        {
            List<SortingField> sortingFields = GetSortingFields();
            // The first listed field is the default. With no fields, SortingFieldId.Default is
            // used.
            return sortingFields == null || sortingFields.Count == 0 ? SortingFieldId.Default : sortingFields[0].Id;
        }

        protected SortingFieldId GetSortingFieldId()
        {
            var defaultSortingField = GetDefaultSortingFieldId();
            // The stored value for this screen, or the default when none is saved.
            var sortingFieldId = SharedPreferences.GetSortingField(GetScreenId(), defaultSortingField);
            return sortingFieldId;
        }

        protected void SaveSortingFieldId(SortingFieldId sortingField)
        {
            SharedPreferences.SetSortingField(GetScreenId(), sortingField);
        }

        protected SortingOrder GetSortingOrder()
        {
            return SharedPreferences.GetSortingOrder(GetScreenId(), DefaultSortingOrder);
        }

        protected virtual SortingOrder DefaultSortingOrder => SortingOrder.Ascending;

        protected void SaveSortingOrder(SortingOrder sortingOrder)
        {
            SharedPreferences.SetSortingOrder(GetScreenId(), sortingOrder);
        }

        protected SortingInfo GetSortingInfo()
        {
            return new SortingInfo(GetSortingFieldId(), GetSortingOrder());
        }

        /// <summary>
        /// Ids that are not among GetSortingFields are ignored. The selection runs through
        /// OnSortingFieldSelected without being awaited, so any reload may finish after this
        /// returns.
        /// </summary>
        protected void SetSortingField(SortingFieldId sortingId)
        {
            var sortingField = GetSortingFields()?.FirstOrDefault(x => x.Id == sortingId);
            if (sortingField != null)
            {
                var selectedItem = new FieldViewModel(sortingField.Id.ToString(), sortingField.Name);
                OnSortingFieldSelected(selectedItem);
            }
        }

        /// <summary>
        /// Not awaited either. An order equal to the stored one changes nothing.
        /// </summary>
        protected void SetSortingOrder(SortingOrder order)
        {
            OnSortingOrderSelected(order);
        }

        #endregion

        #region Grouping

        private async Task OpenGroupingPopup()
        {
            var groupingFields = GetGroupingFieldList();

            // The picker hands back an object, which is cast to PickerItem before being applied.
            Action<object> onItemSelected = async item =>
            {
                var pickerItem = (PickerItem)item;
                await OnGroupingFieldSelected(pickerItem);
            };

            var currentOptionKey = GetGroupingFieldId();
            // Keys are compared with Equals against the stored GroupingFieldId, so the picker keys
            // must be GroupingFieldId values for the current choice to be highlighted.
            var currentPickerItem = groupingFields.FirstOrDefault(x => x.Key.Equals(currentOptionKey));
            var parameters = new ItemPickerParams("Text",
                null,
                SharedStrings.SelectFieldForGrouping,
                null,
                false,
                groupingFields.Count,
                groupingFields,
                null,
                currentPickerItem,
                onItemSelected);

            await Dialog.ShowPopupAsync<ItemPickerPopupViewModel, ItemPickerParams>(parameters,
                PopupStyles.Auto());
        }

        /// <summary>
        /// Get all possible grouping methods
        /// </summary>
        public virtual List<PickerItem> GetGroupingFieldList()
        {
            return new List<PickerItem>();
        }

        protected GroupingFieldId GetGroupingFieldId()
        {
            // With nothing stored, the list is not grouped.
            var enumValue = SharedPreferences.GetGroupingField(GetScreenId(), GroupingFieldId.DoNotGroup);
            return enumValue;
        }

        protected async Task OnGroupingFieldSelected(PickerItem pickerItem)
        {
            var oldValue = GetGroupingFieldId();
            // The cast assumes the picker key holds a GroupingFieldId.
            var newValue = (GroupingFieldId)pickerItem.Key;

            // A new grouping is saved and announced. Choosing the current grouping again raises
            // CollapseGroups instead. In both cases the event sender is null.
            if (!oldValue.Equals(newValue))
            {
                SetGroupingFieldId(newValue);
                GroupingFieldChanged?.Invoke(null, new EventArgs<GroupingFieldId>(newValue));
            }
            else
            {
                CollapseGroups?.Invoke(null, null);
            }

            // The popup is closed whichever branch ran.
            await Dialog.ClosePopupAsync();
        }

        public void CollapseGroupsNow()
        {
            // The event is raised on the main thread, so handlers can change the view directly.
            ThreadHelper.BeginInvokeOnMainThread(() => { CollapseGroups?.Invoke(null, null); });
        }

        protected void SetGroupingFieldId(GroupingFieldId groupingField)
        {
            SharedPreferences.SetGroupingField(GetScreenId(), groupingField);
        }

        #endregion

        #region Context menu

        public virtual Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, TViewModel model)
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// Sorting, grouping and list options are handled here. Every other menu id goes to the
        /// base class.
        /// </summary>
        protected override async Task ProcessContextMenuItemAsync(MenuItemViewModel menuItem)
        {
            switch (menuItem.MenuId)
            {
                case MenuItemModelId.Sorting:
                    await OpenSortingPopup();
                    break;
                case MenuItemModelId.Grouping:
                    await OpenGroupingPopup();
                    break;
                case MenuItemModelId.ListOptions:
                    await OpenListOptionsPopup();
                    break;
                default:
                    await base.ProcessContextMenuItemAsync(menuItem);
                    break;
            }
        }

        /// <summary>
        /// The three list-options members throw unless overridden. They are reached only through
        /// the ListOptions menu entry.
        /// </summary>
        protected virtual Task OnListOptionsChangedAsync(PickerItem pickerItem)
        {
            throw new NotImplementedException("Implement OnListOptionsChangedAsync in your list.");
        }

        protected virtual object GetCurrentListOptionKey()
        {
            throw new NotImplementedException("Implement GetCurrentListOptionKey in your list.");
        }

        protected virtual ICollection<PickerItem> GetListOptionsPickerItems()
        {
            throw new NotImplementedException("Implement GetListOptionsPickerItems in your list.");
        }

        #endregion

        public async Task SelectItemWithoutTap(BaseListItemViewModel itemViewModel)
        {
            // The cast throws if the item is not a TViewModel.
            var item = (TViewModel)itemViewModel;
            // Details of a previously selected item are closed before the new selection is set.
            // Unlike a tap, ProcessItemTappedAsync is not called, though OnSelectedItemSet still
            // runs for a new non-null item.
            if (SelectedItem != item)
            {
                await CloseListDetails();
            }

            SelectedItem = item;
        }

        public async Task ShowListItemContextMenu(BaseListItemViewModel itemViewModel, VisualElement anchor)
        {
            var item = (TViewModel)itemViewModel;
            // select the other item to make any open details (el. clain) display the item in the anchor element
            await SelectItemWithoutTap(item);

            var menuParameters = GetListItemMenuParameters(item);
            var menuItems = MenuController.GetMenuItems(menuParameters);
            // The popup is shown only when the menu controller returns at least one entry.
            if (menuItems.Length > 0)
            {
                var menuParameter = new MenuInitializeParameters(menuItems,
                    async m => await ProcessListItemMenuAsync(m, item));

                await Dialog.ShowPopupAsync<MenuPopupViewModel, MenuInitializeParameters>(menuParameter,
                    PopupStyles.ItemContextMenu(menuItems.Length, anchor));
            }
        }

        protected async Task CloseListDetails()
        {
            // Nothing is done while a navigation is in progress.
            if (Navigation.Model?.IsNavigating == true)
            {
                return;
            }

            // Only the stack entry directly before this list is asked to navigate back. For
            // example, with the list at index 1, the view model at index 0 navigates back. An
            // index of 0 or -1 does nothing.
            var listIndex = Navigation.NavigationStack.IndexOf(this);
            if (listIndex > 0)
            {
                var detailsViewViewModel = Navigation.NavigationStack.ElementAt(listIndex - 1);
                await detailsViewViewModel.Navigation.NavigateBackAsync();
            }
        }

        protected abstract MenuParameters GetListItemMenuParameters(TViewModel itemViewModel);

        protected virtual void OnDisplayOptionsChanged()
        {
            DisplayOptionsChanged?.Invoke(this, System.EventArgs.Empty);
        }

        private async Task OnLaunchScanCommand()
        {
            await Navigation.NavigateToAsync<ScanBarcodeViewModel, NullContext>(null);
        }

        /// <summary>
        /// The scanned result is applied synchronously, and an already completed task is returned.
        /// </summary>
        public Task ReactivateAsync(ScanResult result)
        {
            OnBarcodeScanned(result);
            return Task.FromResult(false);
        }

        protected virtual void OnBarcodeScanned(ScanResult result)
        {
            // A blank or missing scan text is ignored. Otherwise search mode is opened and the
            // text is placed in the search bar.
            if (!string.IsNullOrWhiteSpace(result?.Text))
            {
                InitializeSearchBar();
                SearchBarVM.SearchText = result?.Text;
            }
        }

        #region List options

        private async Task OpenListOptionsPopup()
        {
            var pickerItems = GetListOptionsPickerItems();

            // After an option is applied, DisplayOptionsChanged is raised and the popup is closed,
            // in that order.
            Action<object> onItemSelected = async item =>
            {
                var pickerItem = (PickerItem)item;
                await OnListOptionsChangedAsync(pickerItem);
                OnDisplayOptionsChanged();
                await Dialog.ClosePopupAsync();
            };

            var currentOptionKey = GetCurrentListOptionKey();
            // The current option is matched with Equals against GetCurrentListOptionKey, and is
            // null when nothing matches.
            var currentPickerItem = pickerItems.FirstOrDefault(x => x.Key.Equals(currentOptionKey));
            var parameters = new ItemPickerParams("Text",
                null,
                SharedStrings.Common_ListOptions,
                null,
                false,
                pickerItems.Count,
                pickerItems,
                null,
                currentPickerItem,
                onItemSelected);

            await Dialog.ShowPopupAsync<ItemPickerPopupViewModel, ItemPickerParams>(parameters,
                PopupStyles.Auto());
        }

        #endregion
    }
}
