/*
 * Backs the events list screen: it loads either every event (OrderId 0) or the events of one
 * order, drops done and dismissed events unless the preference flags allow them, and wraps each
 * event in an item view model. Grouping options are completed in OnInitializeAsync before base
 * initialization, then items load and the sync status properties are raised. Item and context menu
 * choices go to EventSyncHelper, which receives callbacks that reload the list or navigate to the
 * sync screen. Status text and icon are computed on each read from the global sync time and the
 * per-order event sync dates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Events.Helpers;
using NorbeVio.Content.Sync;
using NorbeVio.Content.Events.ListOptions;
using NorbeVio.Content.OrderMenu;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource;
using NorbeVio.Resource.Graphics;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using NorbeVio.Sync.Enums;

namespace NorbeVio.Content.Events
{
    [MasterViewModel]
    public class EventsListViewModel : ListViewModel<EventItemViewModel, EventsListViewModel.NavigationData>
    {
        private readonly IEventManager _eventManager;
        /// <summary>
        /// Set on every reload and passed to each item and to the item menu parameters, so both
        /// know whether the list shows one order.
        /// </summary>
        private bool _singleOrderMode;

        /// <summary>
        /// The item whose menu chose the edit-date action; ExecuteSaveNewDateCommand later saves
        /// the date against this item's model.
        /// </summary>
        private EventItemViewModel _selectedContextItemViewModel;
        private readonly EventSyncHelper _eventSyncHelper;

        private bool _showDone;
        private bool _showDismissed;

        private DateTime? _editedDate;
        private DateTime? _initialDate;
        /// <summary>
        /// Raised for the edit-date menu action; the chosen date comes back through EditedDate,
        /// whose setter starts the save.
        /// </summary>
        public event EventHandler ShowDatePicker;

        /// <summary>
        /// Once the last sync is older than this, StatusIcon shows the overdue graphic.
        /// </summary>
        readonly TimeSpan _syncWarningThreshold = TimeSpan.FromMinutes(30);
        /// <summary>
        /// These three bounds split the time since the last sync into the four wordings chosen in
        /// GetStatusText.
        /// </summary>
        readonly TimeSpan _syncWarningTextTwoMinutesThreshold = TimeSpan.FromMinutes(2);
        readonly TimeSpan _syncWarningTextOneHourThreshold = TimeSpan.FromHours(1);
        readonly TimeSpan _syncWarningTextTwoHourThreshold = TimeSpan.FromHours(2);

        public EventsListViewModel(ISharedPreferences sharedPreferences, MenuController menuController, ISettingsManager settingsManager,
            IEventManager eventManager, EventSyncHelper eventSyncHelper)
            : base(sharedPreferences, menuController, settingsManager)
        {
            NavigationBarVM.Title = SharedStrings.events;
            NavigationBarVM.ShowPageMenuButton = true;
            NavigationBarVM.ShowTimerButton = false;
            NavigationBarVM.ShowSearchButton = false;

            SearchBarVM = new EventsListSearchBarViewModel
            {
                SearchTextType = SearchBarViewModelBase.SearchTypeEnum.ExecuteSearch
            };

            _eventManager = eventManager;

            _eventSyncHelper = eventSyncHelper;
            // The helper is given this view model as owner before any command can call into it.
            _eventSyncHelper.SetOwnerModel(this);

            // Starts with only the None option; OnInitializeAsync adds a status or template option
            // depending on the order context.
            GroupingFieldList = new List<PickerItem>
            {
                new PickerItem(GroupingFieldId.None, SharedStrings.Common_OptionNone)
            };

            RefreshCommand = new CustomCommand(async () => await ExecuteRefreshCommand());
            // Initial filter flags come from preferences; OnListOptionsSave reads them again after
            // the options popup is saved.
            ShowDismissed = SharedPreferences.ShowDismissedEvents;
            ShowDone = SharedPreferences.ShowDoneEvents;

            ListInfoBarViewModel.ShowSortingInfo = false;
        }

        /// <summary>
        /// Saves the date for the stored item, reloading the list through the callback, then clears
        /// the backing field without SetField, so no notification fires and picking the same date
        /// again still counts as a change.
        /// </summary>
        private async Task ExecuteSaveNewDateCommand()
        {
            await _eventSyncHelper.SetEventDateTime(_selectedContextItemViewModel.Model, EditedDate, () => UpdateItemsAsync(true));
            _editedDate = null;
        }

        public bool ShowDone
        {
            get { return _showDone; }
            set { SetField(ref _showDone, value); }
        }

        public bool ShowDismissed
        {
            get { return _showDismissed; }
            set { SetField(ref _showDismissed, value); }
        }

        public DateTime? EditedDate
        {
            get => _editedDate;
            set
            {
                // The save starts only when the value really changes, and it runs on the thread
                // pool without being awaited, so the setter returns at once.
                if (SetField(ref _editedDate, value))
                {
                    Task.Run(ExecuteSaveNewDateCommand);
                }
            }
        }

        public DateTime? InitialDate
        {
            get => _initialDate;
            set => SetField(ref _initialDate, value);
        }

        private List<PickerItem> GroupingFieldList { get; }

        public override List<PickerItem> GetGroupingFieldList()
        {
            return GroupingFieldList;
        }

        public override SearchBarViewModelBase SearchBarVM { get; }

        public string ScreenId => GetScreenId();

        public DateTime? LastSyncTime => GetLastSyncTime();

        public string StatusText => GetStatusText();

        public string StatusIcon
        {
            // Example: a last sync 45 minutes ago exceeds the 30-minute threshold and gives the
            // overdue icon; 20 minutes ago or no sync time gives an empty string.
            get => LastSyncTime.HasValue && DateTime.Now - LastSyncTime.Value > _syncWarningThreshold ? ListItem.Overdue : string.Empty;
        }

        public ICommand RefreshCommand { get; set; }

        protected override async Task OnInitializeAsync()
        {
            // OrderId 0 is the all-events list, grouped by status with no back navigation; any
            // other id shows that order's events, grouped by template, with back navigation.
            if (Context.OrderId == 0)
            {
                GroupingFieldList.Add(new PickerItem(GroupingFieldId.EventList_StateName, SharedStrings.EventsList_Status));
                NavigationBarVM.CanGoBack = false;
            }
            else
            {
                GroupingFieldList.Add(new PickerItem(GroupingFieldId.EventList_Template, SharedStrings.EventsList_Template));
                NavigationBarVM.CanGoBack = true;
            }
            // Base initialization runs only after the grouping list holds its context-specific
            // option.
            await base.OnInitializeAsync();

            await UpdateItemsAsync();

            // Raised once the items are loaded, as the sync age depends on them.
            OnPropertyChanged("StatusText");
            OnPropertyChanged("StatusIcon");
        }

        private async Task ExecuteRefreshCommand()
        {
            // The helper runs the refresh and may call AfterHideCallback to open the sync screen,
            // and the reload callback to rebuild the list.
            await _eventSyncHelper.ExecuteRefreshCommand(Context.OrderId, AfterHideCallback, () => UpdateItemsAsync(true));

            // These properties are computed, so their change notifications must be raised by hand
            // after a refresh.
            OnPropertyChanged("LastSyncTime");
            OnPropertyChanged("StatusText");
            OnPropertyChanged("StatusIcon");
        }

        private string GetStatusText()
        {
            var text = string.Empty;
            // With no context, or no sync time yet, the text stays empty.
            if (Context != null)
            {
                if (LastSyncTime.HasValue)
                {
                    var timeSinceLastSync = DateTime.Now - LastSyncTime.Value;

                    // Example: 90 seconds gives the minute wording; 59.9 minutes gives the minutes
                    // wording with 59 (truncated); 75 minutes gives the hour wording; 5 h 50 min
                    // gives the hours wording with 5.
                    if (timeSinceLastSync < _syncWarningTextTwoMinutesThreshold)
                    {
                        text = string.Format(SharedStrings.EventsList_Minute);
                    }
                    else if(timeSinceLastSync >= _syncWarningTextTwoMinutesThreshold 
                        && timeSinceLastSync < _syncWarningTextOneHourThreshold)
                    {
                        text = string.Format(SharedStrings.EventsList_CustomMinutes, (int)timeSinceLastSync.TotalMinutes);
                    }
                    else if (timeSinceLastSync >= _syncWarningTextOneHourThreshold 
                        && timeSinceLastSync < _syncWarningTextTwoHourThreshold)
                    {
                        text = string.Format(SharedStrings.EventsList_Hour);
                    }
                    else
                    {
                        text = string.Format(SharedStrings.EventsList_CustomHour, (int)timeSinceLastSync.TotalHours);
                    }
                    // Every wording gets the since-last-update suffix.
                    text += " " + SharedStrings.Common_SinceLastUpdate;
                }
            }
            return text;
        }

        private DateTime? GetLastSyncTime()
        {
            // Returns null until items exist, so status text and icon stay empty before the first
            // load.
            if (Context != null && Items != null)
            {
                var globalSyncTime = SharedPreferences.LastSynchronization;
                DateTime lastSyncTime;
                if (Context.OrderId != 0)
                {
                    lastSyncTime = SharedPreferences.GetLastSyncDateForOrderEvent(Context.OrderId);
                    // For one order the result is the later of the global sync time and that
                    // order's event sync date.
                    return globalSyncTime > lastSyncTime ? globalSyncTime : lastSyncTime;
                }
                else
                {
                    // For all events the oldest per-order sync date among the listed events is
                    // taken, then the later of it and the global time; e.g. orders at 10:00 and
                    // 11:00 with global 10:30 give 10:30. With no items, MinValue makes the global
                    // time win.
                    var lastSyncTimesOfPresentOrders = Items.Select(item => SharedPreferences.GetLastSyncDateForOrderEvent(item.Model.OrderId));
                    var minLastSyncTimesOfOrders = lastSyncTimesOfPresentOrders.Any() ? lastSyncTimesOfPresentOrders.Min() : DateTime.MinValue;
                    return globalSyncTime > minLastSyncTimesOfOrders ? globalSyncTime : minLastSyncTimesOfOrders;
                }
            }
            else
            {
                return null;
            }
        }

        protected override MenuParameters GetContextMenuParameters()
        {
            return new MenuParameters(MenuId.EventListMenu);
        }

        protected override List<FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId, SortingOrder direction)
        {
            var fieldDescriptors = new List<FieldDescriptor>();
            // Template grouping sorts by TemplateId in the chosen direction, then Sequence
            // ascending; otherwise events sort by calculated time ascending, and direction is not
            // used.
            if (GetGroupingFieldId() == GroupingFieldId.EventList_Template)
            {
                fieldDescriptors.Add(new FieldDescriptor(nameof(EventItemViewModel.TemplateId), direction));
                fieldDescriptors.Add(new FieldDescriptor(nameof(EventItemViewModel.Sequence), SortingOrder.Ascending));
            }
            else
            {
                fieldDescriptors.Add(new FieldDescriptor(nameof(EventItemViewModel.CalculatedEventTimeForSorting), SortingOrder.Ascending));

            }
            return fieldDescriptors;
        }

        protected override Task UpdateItemsImplAsync()
        {
            _singleOrderMode = Context.OrderId != 0;
            IEnumerable<EventModel> events;
            if (Context.OrderId == 0)
            {
                events = _eventManager.GetAllEvents();
            }
            else
            {
                events = _eventManager.GetEventsLinkedToOrder(Context.OrderId);
            }
            // The filters are deferred Where clauses; they are evaluated only when the collection
            // is built below.
            if (!ShowDone)
            {
                events = events.Where(item => !(item.Status == EventStatus.Done));
            }
            if (!ShowDismissed)
            {
                events = events.Where(item => !(item.Status == EventStatus.Dismissed));
            }
            var models = events
                .Select(model => new EventItemViewModel(this, model, _singleOrderMode));

            // Each reload replaces Items with a new collection and updates the total count from
            // it.
            Items = new ObservableRangeCollection<EventItemViewModel>(models);
            UpdateTotalItemsCount(Items.Count);
            return Task.CompletedTask;
        }

        protected override string GetScreenId()
        {
            var screenId = base.GetScreenId();
            // A null context makes the comparison false, so it yields "_Menu", as any non-zero
            // OrderId does.
            var listTypeId = Context?.OrderId == 0 ? "_Main" : "_Menu";
            return screenId + listTypeId;
        }

        protected override async Task ProcessContextMenuItemAsync(MenuItemViewModel menuItem)
        {
            if (menuItem.MenuId == MenuItemModelId.ListOptions)
            {
                var selectedGroupingId = GetGroupingFieldId();
                // Find returns null when the current grouping id matches no option in the list.
                var selectedGroupingPicker = GroupingFieldList.Find(x => (GroupingFieldId)x.Key == selectedGroupingId);

                // OnListOptionsSave is handed to the popup as its save callback.
                var navigationData = new EventListOptionsViewModel.NavigationData(GroupingFieldList, selectedGroupingPicker, OnListOptionsSave,
                    GetScreenId());
                await Dialog.ShowPopupAsync<EventListOptionsViewModel, EventListOptionsViewModel.NavigationData>(
                    navigationData,
                    PopupStyles.Default());
            }
            else
            {
                await base.ProcessContextMenuItemAsync(menuItem);
            }
        }

        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, EventItemViewModel viewModel)
        {
            switch (menuItem.MenuId)
            {
                case MenuItemModelId.EventItemDone:
                    // Both done and dismiss pass a reload callback; done also passes
                    // AfterHideCallback, while dismiss routes the chosen reason through
                    // DismissalReasonPicked.
                    await _eventSyncHelper.SetEventDone(viewModel.Model, AfterHideCallback, () => UpdateItemsAsync(true));
                    break;
                case MenuItemModelId.EventItemDismiss:
                    await _eventSyncHelper.SetEventDismissed(viewModel.Model, DismissalReasonPicked, () => UpdateItemsAsync(true));
                    break;
                case MenuItemModelId.EventItemEditDate:
                    ShowDatePicker?.Invoke(this, new EventArgs());
                    // Stored so that the date save started later through EditedDate applies to
                    // this item.
                    _selectedContextItemViewModel = viewModel;
                    break;
                case MenuItemModelId.EventItemViewDescription:
                    await Dialog.ShowPopupAsync<NotePopupViewModel, string>(viewModel.Model.Description, PopupStyles.Medium());
                    break;
                case MenuItemModelId.EventItemGoToOrder:
                    await Navigation.NavigateToAsync<OrderMenuViewModel, OrderMenuViewModel.OrderMenuParams>(new OrderMenuViewModel.OrderMenuParams(viewModel.Model.OrderId));
                    break;
            }
        }

        private async Task DismissalReasonPicked(PickerItem dismissalReason, EventModel model)
        {
            // The busy flag covers only the sync call and is cleared before the list reload.
            IsBusy = true;
            await _eventSyncHelper.SyncDismissWithReason((int)dismissalReason.Key, model);
            IsBusy = false;
            await UpdateItemsAsync(true);
        }

        /// <summary>
        /// Only when the helper reports that a sync is needed, the sync screen becomes the root
        /// with a manual sync type.
        /// </summary>
        private async Task AfterHideCallback(bool needsSync)
        {
            if (needsSync)
            {
                await Navigation.NavigateToRootAsync<SyncViewModel, SyncViewModel.SyncParameters>(new SyncViewModel.SyncParameters(SyncType.Manual));
            }
        }

        private async Task OnListOptionsSave(PickerItem selectedGrouping)
        {
            // Order matters: the grouping is set first because the sort descriptors depend on it,
            // then sortings are reapplied, filters reread and the list reloaded.
            OnGroupingFieldSelected(selectedGrouping);

            ReapplySortings();
            ShowDismissed = SharedPreferences.ShowDismissedEvents;
            ShowDone = SharedPreferences.ShowDoneEvents;
            await UpdateItemsAsync(true);
        }

        protected override string ListItemNamePlural => SharedStrings.ListInfo_Events_Pl;

        protected override string ListItemNameSingular => SharedStrings.ListInfo_Events_Si;

        protected override MenuParameters GetListItemMenuParameters(EventItemViewModel itemViewModel)
        {
            // Set each time an item menu is requested, so InitialDate holds that event's
            // calculated time when the edit-date action follows.
            InitialDate = itemViewModel.CalculatedEventTime;
            return new EventListItemMenuParameters(itemViewModel.Model, _singleOrderMode);
        }

        public class NavigationData : IComparableContext
        {
            public int OrderId { get; set; }

            /// <summary>
            /// Contexts are interchangeable when both are the all-events list or both are
            /// single-order lists, even for different orders: ids 5 and 8 give true, 0 and 5 give
            /// false, and a non-NavigationData object gives false.
            /// </summary>
            public bool IsInterchangeableWith(object otherContext)
            {
                var other = otherContext as NavigationData;

                return other != null
                    && ((other.OrderId == 0 && OrderId == 0) || (other.OrderId != 0 && OrderId != 0));
            }
        }
    }
}
