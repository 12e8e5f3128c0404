/*
 * Drives a task list that can be shown either as a plain list or as a Syncfusion schedule, for all
 * tasks or for the tasks of a single order. OnInitializeAsync builds the two tabs, works out edit
 * rights and restores the last tab and view mode from shared preferences, then loads items.
 * UpdateItemsImplAsync reads tasks from the task manager and applies search and status filters; on
 * the schedule tab it adds holidays, sick leave and events from the device calendars. Database
 * change notifications either trigger a full reload or are applied one row at a time through the
 * two table change collectors. Schedule gestures (tap, long press, drag and drop) edit
 * appointments directly through the appointment manager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.HoursAndCostsDetails;
using NorbeVio.Content.Map;
using NorbeVio.Content.OrderMenu;
using NorbeVio.Content.OrderWorkLocation;
using NorbeVio.Content.Shared;
using NorbeVio.Content.SimpleTimers;
using NorbeVio.Content.Timer;
using NorbeVio.Controls;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.Services.Map;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Resource;
using NorbeVio.Resource.Graphics;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services;
using NorbeVio.Services.EventNotification;
using NorbeVio.Shared;
using Newtonsoft.Json;
using Plugin.Calendars;
using Syncfusion.DataSource.Extensions;
using Syncfusion.SfSchedule.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using CalendarEvent = Plugin.Calendars.Abstractions.CalendarEvent;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings;
using Graphics = NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.MyTasks
{
    /// <summary>
    /// Each Newtonsoft-serialized state of this view model skips the manager and service references
    /// marked with JsonIgnore, so only plain view state is kept.
    /// </summary>
    [MasterViewModel]
    public class MyTasksListViewModel : ListViewModel<MyTasksListItemViewModel, MyTasksListViewModel.NavigationData>,
                                        IAcceptsResult<MyTasksListFilterViewModel.ScreenResult>,
                                        IAcceptsResult<BaseMapViewModel.ScreenResult>
    {
        [JsonIgnore]
        private readonly IMyTaskManager _myTaskManager;
        [JsonIgnore]
        private IAppointmentManager _appointmentManager;
        [JsonIgnore]
        private readonly ISettingsManager _settingsManager;
        [JsonIgnore]
        private readonly IOrderManager _orderManager;
        [JsonIgnore]
        private readonly IMapService _mapService;
        [JsonIgnore]
        private readonly ISyncHelper _syncHelper;
        [JsonIgnore]
        private readonly IDialogService _dialog;
        [JsonIgnore]
        protected readonly IEventNotificationService _eventNotificationService;
        /// <summary>
        /// Collects Appointment table changes between database notifications;
        /// ProcessDatabaseChanges reads it either for incremental updates or drains it after a full
        /// reload.
        /// </summary>
        private TableChangeCollector _appointmentChanges;
        /// <summary>
        /// Collects Timeliste table changes; any pending id in it forces a full reload rather than
        /// incremental updates.
        /// </summary>
        private TableChangeCollector _timelisteChanges;
        /// <summary>
        /// Count of tasks loaded before search and status filters are applied, returned by
        /// GetTotalItemsCount, so it does not include filtered-out rows or holiday and calendar
        /// entries.
        /// </summary>
        private int _totaltaskCount;
        private bool _canAddEditTask;
        /// <summary>
        /// Starts as week view but is overwritten from shared preferences during initialization.
        /// </summary>
        private Syncfusion.SfSchedule.XForms.ScheduleView _scheduleViewMode = ScheduleView.WeekView;
        private List<RadioButtonModel> _myTaskTabs;
        private RadioButtonModel _selectedMyTaskTab;
        private DateTime? _scheduleSelectedDate;
        private int _scheduleTimeInterval;
        /// <summary>
        /// Spreads repeated visibility refreshes from UpdateItem so that bursts of updates trigger
        /// one refresh per 500 ms window.
        /// </summary>
        private ThrottleHelper _refreshThrottleHelper = new ThrottleHelper();
        /// <summary>
        /// Set after the first item load; until then visible date changes from the schedule do not
        /// read external calendars.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Wires services, navigation bar buttons, search and schedule gesture commands; items are
        /// not loaded here but in OnInitializeAsync.
        /// </summary>
        public MyTasksListViewModel(ISharedPreferences sharedPreferences, MenuController menuController, ISettingsManager settingsManager,
                                    IMyTaskManager myTaskManager, IAppointmentManager appointmentManager, IOrderManager orderManager, IMapService mapService,
                                    ISyncHelper syncHelper, IEventNotificationService eventNotificationService, IDialogService dialog)
            : base(sharedPreferences, menuController, settingsManager)
        {
            _myTaskManager = myTaskManager;
            _appointmentManager = appointmentManager;
            _orderManager = orderManager;
            _mapService = mapService;
            _settingsManager = settingsManager;
            _syncHelper = syncHelper;
            _eventNotificationService = eventNotificationService;
            _dialog = dialog;
            NavigationBarVM.Title = LocalizedStrings.SharedStrings.Menu_MyTasks;
            NavigationBarVM.ShowTimerButton = true;
            NavigationBarVM.ShowSearchButton = true;
            NavigationBarVM.ShowPageMenuButton = true;

            ListItemNameSingular = LocalizedStrings.SharedStrings.MyTask_ListInfo_Si;
            ListItemNamePlural = LocalizedStrings.SharedStrings.MyTask_ListInfo_Pl;

            IsPartialResult = true;

            // Throttled search text means UpdateItemsImplAsync runs after typing pauses, not on
            // each keystroke.
            SearchBarVM = new TaskListSearchBarViewModel
            {
                ScanCommand = LaunchScanCommand,
                SearchTextType = SearchBarViewModelBase.SearchTypeEnum.ThrottleSearch
            };

            // Subscribing here means changes are collected from construction on, even before the
            // first load.
            _appointmentChanges = SubscribeTableChanges("Appointment");
            _timelisteChanges = SubscribeTableChanges("Timeliste");

            AddItemCommand = new CustomCommand(async () => await AddItemCommandExecute());
            AddItemPersonalCommand = new CustomCommand(async () => await AddItemPersonalCommandExecute());

            // On UWP a double tap on an empty cell creates a task; on other platforms a long press
            // does the same, through the same handler.
            if (Device.RuntimePlatform == Device.UWP) {
                CellDoubleTappedCommand = new CustomCommand<CellTappedEventArgs>(CellLongPressedCommandExecute);
            } else {
                CellLongPressedCommand = new CustomCommand<CellTappedEventArgs>(CellLongPressedCommandExecute);
            }
            CellTappedCommand = new CustomCommand<CellTappedEventArgs>(CellTappedCommandExecute);
            AppointmentDropCommand = new CustomCommand<AppointmentDropEventArgs>(AppointmentDropCommandExecute);
            AppointmentDragStartingCommand = new CustomCommand<AppointmentDragStartingEventArgs>(AppointmentDragStartingCommandExecute);
            VisibleDatesChangedCommand = new CustomCommand<VisibleDatesChangedEventArgs>(VisibleDatesChangedCommandExecute);
        }

        public override SearchBarViewModelBase SearchBarVM { get; }

        /// <summary>
        /// Statuses chosen on the filter screen; restored from shared preferences at start and
        /// replaced by ReactivateAsync when the filter screen returns.
        /// </summary>
        public List<AppointmentTaskStatus> ActiveFilters { get; set; }

        protected override string ListItemNamePlural { get; }
        protected override string ListItemNameSingular { get; }

        public bool CanAddEditTask {
            get => _canAddEditTask;
            set => SetField(ref _canAddEditTask, value);
        }

        /// <summary>
        /// Personal tasks can only be added outside order mode, where the context has no order id.
        /// </summary>
        public bool CanAddEditPersonalTask
        {
            get => Context.OrderId == 0;
        }

        public List<RadioButtonModel> MyTaskTabs {
            get => _myTaskTabs;
            set => SetField(ref _myTaskTabs, value);
        }

        /// <summary>
        /// The first assignment (from OnInitializeAsync) only stores the tab, because
        /// initialization loads items itself; later changes persist the tab, reload items on the
        /// main thread and request full screen only for the schedule tab.
        /// </summary>
        public RadioButtonModel SelectedMyTaskTab {
            get => _selectedMyTaskTab;
            set {
                var isFirstTimeSet = _selectedMyTaskTab == null;
                if (SetField(ref _selectedMyTaskTab, value)) {
                    if (isFirstTimeSet) return;

                    // The preference is written inside the callback, after the field has changed,
                    // so ListTabVisible already reflects the new tab.
                    ThreadHelper.BeginInvokeOnMainThreadAsync(async () => {
                        SharedPreferences.LastMyTasksTab = ListTabVisible ? MyTaskTabsEnum.List : MyTaskTabsEnum.Schedule;
                        await UpdateItemsAsync(false);
                        OnPropertyChanged(nameof(ListTabVisible));
                        OnPropertyChanged(nameof(ScheduleTabVisible));
                        RequestFullScreen = ScheduleTabVisible;
                    });
                }
            }
        }

        /// <summary>
        /// With no tab selected yet the list counts as visible and the schedule does not, so list
        /// behaviour is the default before initialization.
        /// </summary>
        public bool ListTabVisible => SelectedMyTaskTab == null || (MyTaskTabsEnum) SelectedMyTaskTab.Tag == MyTaskTabsEnum.List;
        public bool ScheduleTabVisible => SelectedMyTaskTab != null && (MyTaskTabsEnum)SelectedMyTaskTab.Tag == MyTaskTabsEnum.Schedule;

        public ICommand AddItemCommand { get; set; }
        public ICommand AddItemPersonalCommand { get; set; }

        public ICommand AppointmentDropCommand { get; set; }
        public ICommand AppointmentDragStartingCommand { get; set; }
        public ICommand CellLongPressedCommand { get; set; }
        public ICommand CellDoubleTappedCommand { get; set; }
        public ICommand CellTappedCommand { get; set; }
        public ICommand VisibleDatesChangedCommand { get; set; }

        /// <summary>
        /// Changing the mode saves it as an int in shared preferences, swaps the schedule tab icon
        /// and raises ScheduleSelectedDate so the view re-reads the selected date for the new mode.
        /// </summary>
        public Syncfusion.SfSchedule.XForms.ScheduleView ScheduleViewMode {
            get => _scheduleViewMode;
            set {
                if (SetField(ref _scheduleViewMode, value)) {
                    SharedPreferences.LastMyTasksScheduleViewMode = (int)value;
                    UpdateScheduleTabIcon();
                    OnPropertyChanged(nameof(ScheduleSelectedDate));
                }
            }
        }

        public DateTime? ScheduleSelectedDate {
            get => _scheduleSelectedDate;
            set => SetField(ref _scheduleSelectedDate, value);
        }

        public int ScheduleTimeInterval {
            get => _scheduleTimeInterval;
            set => SetField(ref _scheduleTimeInterval, value);
        }

        /// <summary>
        /// Remembers the last chosen item so that OnItemsUpdatedAsync can select it again after a
        /// reload replaces Items.
        /// </summary>
        public MyTasksListItemViewModel ListPreselectedItem { get; set; }

        /// <summary>
        /// Work day bounds as fractional hours, for example 7:30 becomes 7.5; defaults are 7 and 19
        /// when settings hold no time.
        /// </summary>
        public double WorkStartHour { get; set; }
        public double WorkEndHour { get; set; }
        public DateTime VisibleDateFrom { get; set; }
        public DateTime VisibleDateTo { get; set; }

        /// <summary>
        /// Moves the schedule to the selected task's start day; items without a real start date
        /// (MinValue) clear the schedule selection instead.
        /// </summary>
        protected override void OnSelectedItemSet(MyTasksListItemViewModel model)
        {
            if (model != null && model.StartDate != DateTime.MinValue) {
                ScheduleSelectedDate = model.StartDate;
            } else {
                ScheduleSelectedDate = null;
            }
            ListPreselectedItem = model;
        }

        /// <summary>
        /// Keeps the visible range so ShowExternalCalendarAppointments reads only events inside it.
        /// The end is stretched to the last second of the last visible day; an empty list sets both
        /// bounds to MinValue, which disables the external calendar read.
        /// </summary>
        private async Task VisibleDatesChangedCommandExecute(VisibleDatesChangedEventArgs arg)
        {
            VisibleDateFrom = arg.visibleDates.Any() ? arg.visibleDates.Min() : DateTime.MinValue;
            // For example, if the last visible day is a Friday, VisibleDateTo becomes that Friday
            // at 23:59:59.
            VisibleDateTo = arg.visibleDates.Any() ? arg.visibleDates.Max().Date.AddDays(1).AddSeconds(-1) : DateTime.MinValue;
            if (_initialized) {
                await ShowExternalCalendarAppointments();
            }
        }

        /// <summary>
        /// Holidays, sick leave and events from device calendars cannot be dragged; regular tasks
        /// and any non-task appointment are left draggable.
        /// </summary>
        private Task AppointmentDragStartingCommandExecute(AppointmentDragStartingEventArgs arg)
        {
            var myTask = arg.Appointment as MyTasksListItemViewModel;
            arg.Cancel = myTask != null && (myTask.IsHolidayOrSickleave || myTask.IsFromExternalCalendar);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Both add handlers pass the tapped time range as suggested start and end; the personal
        /// variant only differs by the trailing flag that marks the new task as personal.
        /// </summary>
        private async Task AddItemCommandExecute(DateTime? suggestedStartDateTime = null, DateTime? suggestedEndDateTime = null)
        {
            var navigationData = new MyTaskFormViewModel.NavigationData(null, Context.OrderId, MyTaskFormViewModel.NavigationData.ViewMode.Add, Context.IsOrderMode, suggestedStartDateTime, suggestedEndDateTime);
            await Navigation.NavigateToAsync<MyTaskFormViewModel, MyTaskFormViewModel.NavigationData>(navigationData);
        }

        private async Task AddItemPersonalCommandExecute(DateTime? suggestedStartDateTime = null, DateTime? suggestedEndDateTime = null)
        {
            var navigationData = new MyTaskFormViewModel.NavigationData(null, Context.OrderId, MyTaskFormViewModel.NavigationData.ViewMode.Add, Context.IsOrderMode, suggestedStartDateTime, suggestedEndDateTime, null, true);
            await Navigation.NavigateToAsync<MyTaskFormViewModel, MyTaskFormViewModel.NavigationData>(navigationData);
        }

        /// <summary>
        /// Moves a dropped task to the drop time while keeping its stored duration, then saves it,
        /// updates its order and reschedules notifications. A drop that the schedule cancelled, or
        /// a task no longer in the database, changes nothing.
        /// </summary>
        private async Task AppointmentDropCommandExecute(AppointmentDropEventArgs args)
        {
            if (!args.Cancel && args.Appointment is MyTasksListItemViewModel myTask) {
                var myTaskBll = _appointmentManager.GetAppointmentById(myTask.MyTaskId);
                if (myTaskBll != null) {
                    var duration = myTaskBll.FinishDate - myTaskBll.StartDate;
                    // With a snap interval above one minute the drop time is rounded to the
                    // nearest multiple of the interval, counted from midnight.
                    var i = SharedPreferences.MyTasksScheduleSnapTimeInterval;
                    var dropTime = args.DropTime;

                    if (i > 1) {
                        // Example with a 15 minute interval and a drop at 10:07: before is 607, x
                        // is 600, y is 615; 7 is less than 8, so the task starts at 10:00. An
                        // exact tie goes to the later slot.
                        var before = (args.DropTime - args.DropTime.Date).TotalMinutes;
                        var x = i * Math.Floor(before / i);
                        var y = x + i;
                        if (Math.Abs(before - x) < Math.Abs(before - y)) {
                            dropTime = args.DropTime.Date.AddMinutes(x);
                        } else {
                            dropTime = args.DropTime.Date.AddMinutes(y);
                        }
                    }

                    myTaskBll.StartDate = dropTime;
                    myTaskBll.FinishDate = myTaskBll.StartDate.Add(duration);
                    // A task not yet synced keeps its New flag so it is still sent as a creation;
                    // otherwise it is flagged Changed.
                    myTaskBll.ChangeFlag = myTaskBll.ChangeFlag == AppointmentChangeFlag.New ? AppointmentChangeFlag.New : AppointmentChangeFlag.Changed;
                    _appointmentManager.UpdateAppointment(myTaskBll);

                    // Tasks linked to an order also flag the order and recompute its start and
                    // finish dates from its appointments.
                    if (myTaskBll.OrderId != 0) {
                        _orderManager.MarkOrderAsChanged(myTaskBll.OrderId);
                        _orderManager.UpdateOrderStartAndFinishDates(myTaskBll.OrderId);
                    }

                    _eventNotificationService.ScheduleNotifications();
                    // In landscape master-detail with a task form open, the form is reopened for
                    // the moved task so it shows the new times.
                    if (IsMasterAndLandscape && Navigation.NavigationStack.FirstOrDefault() is MyTaskFormViewModel) {
                        await ProcessItemTappedAsync(myTask);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a one hour task at the pressed time, only on an empty cell and only when editing
        /// is allowed.
        /// </summary>
        private async Task CellLongPressedCommandExecute(CellTappedEventArgs args) {
            if (args.Appointment == null && CanAddEditTask) {
                await AddItemCommandExecute(args.Datetime, args.Datetime.AddHours(1));
            }
        }

        /// <summary>
        /// Tapping a task selects it, refreshes an open form and shows its context menu. Tapping
        /// empty space clears the selection, closes details and, from month or week view, zooms
        /// into day view on the tapped date.
        /// </summary>
        private async Task CellTappedCommandExecute(CellTappedEventArgs arg) {
            ScheduleSelectedDate = arg.Datetime;
            if (arg.Appointment is MyTasksListItemViewModel item) {
                SelectedItem = item;

                if (IsMasterAndLandscape && Navigation.NavigationStack.FirstOrDefault() is MyTaskFormViewModel) {
                    await ProcessItemTappedAsync(item);
                }
                await ShowListItemContextMenu(item, null);
            } else {
                SelectedItem = null;
                await CloseListDetails();
                if (ScheduleViewMode == ScheduleView.MonthView || ScheduleViewMode == ScheduleView.WeekView) {
                    ScheduleSelectedDate = arg.Datetime;
                    ScheduleViewMode = ScheduleView.DayView;
                }
            }
            // Stored so a later reload can select the same task again, or nothing when empty space
            // was tapped.
            ListPreselectedItem = SelectedItem;
        }

        /// <summary>
        /// The order of steps matters: tabs must exist before the saved tab is selected, and the
        /// tab must be selected before UpdateItemsAsync so that holidays are loaded when the
        /// schedule tab is active.
        /// </summary>
        protected override async Task OnInitializeAsync()
        {
            MyTaskTabs = new List<RadioButtonModel>
                         {
                             new RadioButtonModel(string.Empty) { Tag = MyTaskTabsEnum.List, Icon = Graphics.Controls.ListViewModeList },
                             new RadioButtonModel(string.Empty) { Tag = MyTaskTabsEnum.Schedule, Icon = Graphics.Controls.ListViewModeTimeLine }
                         };

            NavigationBarVM.CanGoBack = Context.IsOrderMode;
            // Editing is forbidden by a global setting, and in order mode also when the order is
            // locked.
            CanAddEditTask =
                !_settingsManager.GetSettings().ForbidAddEditTasksOnPda && (!Context.IsOrderMode || !_orderManager.IsOrderLocked(Context.OrderId));

            ListInfoBarViewModel.OwnerEntityName =
                !Context.IsOrderMode ? string.Empty : _orderManager.GetFormattedOrderId(Context.OrderId);

            ActiveFilters = SharedPreferences.MyTasksLastFilters;

            await base.OnInitializeAsync();

            // Any saved tab other than List opens the schedule tab.
            if (SharedPreferences.LastMyTasksTab == MyTaskTabsEnum.List) {
                SelectedMyTaskTab = MyTaskTabs.First(x => (MyTaskTabsEnum) x.Tag == MyTaskTabsEnum.List);
            } else {
                SelectedMyTaskTab = MyTaskTabs.First(x => (MyTaskTabsEnum) x.Tag == MyTaskTabsEnum.Schedule);
            }

            await UpdateItemsAsync(false);

            // Restoring the view mode also saves it back and updates the icon through the
            // ScheduleViewMode setter when the value differs.
            ScheduleViewMode = (Syncfusion.SfSchedule.XForms.ScheduleView) SharedPreferences.LastMyTasksScheduleViewMode;
            UpdateScheduleTabIcon();
            UpdateScheduleSettings();

            // GetValueOrDefault turns a missing setting into MinValue, which is then treated as
            // unset.
            var startHour = _settingsManager.GetSettings().WorkDayStartTime.GetValueOrDefault();
            if (startHour != DateTime.MinValue) {
                WorkStartHour = startHour.Hour + startHour.Minute / 60.0;
            } else {
                WorkStartHour = 7;
            }

            var endHour = _settingsManager.GetSettings().WorkDateEndTime.GetValueOrDefault();
            if (endHour != DateTime.MinValue) {
                WorkEndHour = endHour.Hour + endHour.Minute / 60.0;
            } else {
                WorkEndHour = 19;
            }
            RequestFullScreen = ScheduleTabVisible;
        }

        private void UpdateScheduleSettings()
        {
            ScheduleTimeInterval = SharedPreferences.MyTasksScheduleTimeInterval;
        }

        /// <summary>
        /// Reselects the remembered task in the new Items by id, because reloads create new item
        /// view models.
        /// </summary>
        protected override Task OnItemsUpdatedAsync()
        {
            if (ListPreselectedItem != null) {
                SelectedItem = Items.FirstOrDefault(x => x.MyTaskId == ListPreselectedItem.MyTaskId);
            }

            return Task.FromResult(false);
        }

        /// <summary>
        /// Rebuilds Items from scratch: reads tasks for all orders or for the current order, counts
        /// them, applies search and status filters, adds holidays and sick leave on the schedule
        /// tab, then merges device calendar events.
        /// </summary>
        protected override async Task UpdateItemsImplAsync()
        {
            ObservableCollection<MyTasksListItemViewModel> temp = null;
            if (!Context.IsOrderMode) {
                temp = new ObservableCollection<MyTasksListItemViewModel>(
                    _myTaskManager.GetTaskLists().Select(model => new MyTasksListItemViewModel(this, model, _appointmentManager, _settingsManager,
                                                             _orderManager, _syncHelper, _eventNotificationService, _dialog, Context.IsOrderMode, MyTasksListItemViewModel.AppointmentType.Regular)));
            } else {
                temp = new ObservableCollection<MyTasksListItemViewModel>(
                    _myTaskManager.GetTaskListsByOrderId(Context.OrderId).Select(model => new MyTasksListItemViewModel(this, model, _appointmentManager,
                                                                                     _settingsManager, _orderManager, _syncHelper,
                                                                                     _eventNotificationService, _dialog, Context.IsOrderMode, MyTasksListItemViewModel.AppointmentType.Regular)));

                // An order with no tasks gets a default task when editing is allowed. The
                // appointment collector is disposed during creation so that this write is not
                // recorded as a pending change, then a fresh collector is subscribed and the list
                // is read again.
                if (CanAddEditTask && temp.Count() == 0) {
                    _appointmentChanges.Dispose();
                    CreateDefaultTask();
                    _appointmentChanges = SubscribeTableChanges("Appointment");

                    temp = new ObservableCollection<MyTasksListItemViewModel>(
                        _myTaskManager.GetTaskListsByOrderId(Context.OrderId).Select(model => new MyTasksListItemViewModel(this, model, _appointmentManager,
                                                                                         _settingsManager, _orderManager, _syncHelper,
                                                                                         _eventNotificationService, _dialog, Context.IsOrderMode, MyTasksListItemViewModel.AppointmentType.Regular)));
                }
            }

            // Taken before filtering so the total reflects all loaded tasks.
            _totaltaskCount = temp.Count;

            // Search matches case-insensitively on any of six text fields; null fields simply do
            // not match.
            if (NavigationBarVM.SearchActivated) {
                var searchText = ((TaskListSearchBarViewModel) SearchBarVM).SearchText?.ToLower();
                if (!string.IsNullOrEmpty(searchText)) {
                    temp = temp.Where(item => item.SubjectAndLocation?.ToLower().Contains(searchText) == true ||
                                              item.OrderInfo?.ToLower().Contains(searchText) == true ||
                                              item.Description?.ToLower().Contains(searchText) == true ||
                                              item.ItemName?.ToLower().Contains(searchText) == true ||
                                              item.Location?.ToLower().Contains(searchText) == true ||
                                              item.Subject?.ToLower().Contains(searchText) == true).ToObservableCollection();
                }
            }

            // Status filters apply only outside order mode, and tasks with status Next always
            // pass. An empty filter list shows every task.
            if (!Context.IsOrderMode && ActiveFilters != null && ActiveFilters.Count > 0) {
                temp = temp.Where(cus => ActiveFilters.Contains(cus.State) || cus.State == AppointmentTaskStatus.Next).ToObservableCollection();
            }

            // Holidays and sick leave are only placed on the schedule, never in the plain list.
            if (ScheduleTabVisible) {
                foreach (var task in _myTaskManager.GetHolidays()) {
                    var x = new MyTasksListItemViewModel(this, task, _appointmentManager, _settingsManager, _orderManager, _syncHelper, _eventNotificationService, _dialog, Context.IsOrderMode, MyTasksListItemViewModel.AppointmentType.Holiday);
                    temp.Add(x);
                }

                foreach (var task in _myTaskManager.GetPersonalHolidaysAndSickleave()) {
                    var x = new MyTasksListItemViewModel(this, task, _appointmentManager, _settingsManager, _orderManager, _syncHelper, _eventNotificationService, _dialog, Context.IsOrderMode, MyTasksListItemViewModel.AppointmentType.PersonalHolidayOrSickleave);
                    temp.Add(x);
                }
            }

            Items = new ObservableCollection<MyTasksListItemViewModel>(temp);
            // Runs before _initialized is set, so the first load also reads external calendar
            // events when the schedule already has a visible range.
            await ShowExternalCalendarAppointments();
            _initialized = true;
        }

        /// <summary>
        /// Reads events from the device calendars chosen in preferences for the visible range and
        /// adds them as read-only items. It does nothing on the list tab or before a visible range
        /// is known.
        /// </summary>
        private async Task ShowExternalCalendarAppointments()
        {
            if (ScheduleTabVisible && VisibleDateFrom != DateTime.MinValue && VisibleDateTo != DateTime.MinValue) {
                try {
                    var temp = new List<MyTasksListItemViewModel>();
                    var selectedCalendars = SharedPreferences.MyTasksScheduleExternalCalendars;

                    if (selectedCalendars.Any()) {
                        foreach (var calendar in await CrossCalendars.Current.GetCalendarsAsync()) {
                            var selectedCalendar = selectedCalendars.FirstOrDefault(x => x.ExternalID == calendar.ExternalID);
                            // Calendars are matched to the saved selection by external id, and a
                            // calendar whose name equals the fixed literal is skipped.
                            if (selectedCalendar != null && !string.Equals(calendar.Name, "Handyman")) {
                                var events = await CrossCalendars.Current.GetEventsAsync(calendar, VisibleDateFrom, VisibleDateTo);

                                foreach (var calendarEvent in events) {
                                    var start = calendarEvent.Start;
                                    // All-day events end one second earlier, so an event ending at
                                    // midnight of the next day stays on its own day.
                                    var end = calendarEvent.AllDay ? calendarEvent.End.AddSeconds(-1) : calendarEvent.End;

                                    var model = new MyTaskModel
                                                {
                                                    StartDate = start,
                                                    FinishDate = end,
                                                    Subject = calendarEvent.Name,
                                                    Location = calendarEvent.Location,
                                                    Description = calendarEvent.Description
                                                };

                                    // Each event is shown with the colour saved for its calendar
                                    // in preferences.
                                    var viewModel = new MyTasksListItemViewModel(this, model, _appointmentManager, _settingsManager, _orderManager, _syncHelper, _eventNotificationService, _dialog, Context.IsOrderMode, MyTasksListItemViewModel.AppointmentType.FromExternalCalendar, selectedCalendar.Color)
                                                    {
                                                        IsAllDay = calendarEvent.AllDay
                                                    };
                                    
                                    temp.Add(viewModel);
                                }
                            }
                        }
                    }

                    // Existing calendar entries are replaced only when at least one event was
                    // read; task, holiday and sick leave items are kept in their order.
                    if (temp.Any()) {
                        Items = new ObservableCollection<MyTasksListItemViewModel>(
                            Items?.Where(x => !x.IsFromExternalCalendar).ToList() ?? new List<MyTasksListItemViewModel>())
                                .Concat(temp.ToList())
                                .ToObservableCollection();
                    }
                } catch (Exception) {
                    // NOP
                }
            }
        }

        protected override int GetTotalItemsCount()
        {
            return _totaltaskCount;
        }

        /// <summary>
        /// Maps a sorting choice to one column of the item view model; an unknown id yields an
        /// empty list, which means no sorting.
        /// </summary>
        protected override List<FieldDescriptor> GetSortingFieldDescriptors(SortingFieldId sortingId, SortingOrder direction)
        {
            List<FieldDescriptor> sortingColumns = new List<FieldDescriptor>();
            switch (sortingId) {
                case SortingFieldId.MyTaskList_StartDate:
                    sortingColumns.Add(new FieldDescriptor(nameof(MyTasksListItemViewModel.StartDate), direction));
                    break;
                case SortingFieldId.MyTaskList_FinishDate:
                    sortingColumns.Add(new FieldDescriptor(nameof(MyTasksListItemViewModel.EndDate), direction));
                    break;
                case SortingFieldId.MyTaskList_Order:
                    sortingColumns.Add(new FieldDescriptor(nameof(MyTasksListItemViewModel.OrderId), direction));
                    break;
            }
            return sortingColumns;
        }

        /// <summary>
        /// The list is built once and cached in SortingFieldList; the order here is the order
        /// offered to the user.
        /// </summary>
        protected override List<SortingField> GetSortingFields()
        {
            return SortingFieldList ?? (SortingFieldList = new List<SortingField>
                                                           {
                                                               new SortingField(SortingFieldId.MyTaskList_FinishDate, LocalizedStrings.SharedStrings.Finish_Date),
                                                               new SortingField(SortingFieldId.MyTaskList_StartDate, LocalizedStrings.SharedStrings.Start_Date),
                                                               new SortingField(SortingFieldId.MyTaskList_Order, LocalizedStrings.SharedStrings.Common_Order)
                                                           });
        }

        /// <summary>
        /// Opens the task form after the base handling. Regular tasks open in edit or view mode
        /// depending on edit rights; holidays, sick leave and calendar events open in external view
        /// mode and pass the item itself as the model to show.
        /// </summary>
        protected override async Task ProcessItemTappedAsync(MyTasksListItemViewModel model)
        {
            await base.ProcessItemTappedAsync(model);

            MyTaskFormViewModel.NavigationData.ViewMode viewMode;
            MyTasksListItemViewModel myTaskViewModel = null;
            if (!model.IsHolidayOrSickleave && !model.IsFromExternalCalendar) {
                viewMode = CanAddEditTask ? MyTaskFormViewModel.NavigationData.ViewMode.Edit : MyTaskFormViewModel.NavigationData.ViewMode.View;
            } else {
                viewMode = MyTaskFormViewModel.NavigationData.ViewMode.ViewExternal;
                myTaskViewModel = model;
            }

            // A task without an order is opened as a personal appointment.
            await Navigation.NavigateToAsync<MyTaskFormViewModel, MyTaskFormViewModel.NavigationData>(
                new MyTaskFormViewModel.NavigationData(model.MyTaskId, model.OrderId, viewMode, Context.IsOrderMode, externalModel: myTaskViewModel, isPersonalAppointment: model.OrderId == 0));
        }

        /// <summary>
        /// Builds the per-item menu from the item's order, id and kind, plus the active tab, so the
        /// menu can vary its entries.
        /// </summary>
        protected override MenuParameters GetListItemMenuParameters(MyTasksListItemViewModel itemViewModel)
        {
            return new MyTasksListItemMenuParameters(itemViewModel.OrderId, true, itemViewModel.MyTaskId, Context.IsOrderMode,
                                                     itemViewModel.IsHolidayOrSickleave, itemViewModel.IsFromExternalCalendar, SharedPreferences.LastMyTasksTab);
        }

        protected override MenuParameters GetContextMenuParameters()
        {
            return new MyTasksListMenuParameters(Context.IsOrderMode, ScheduleTabVisible);
        }

        /// <summary>
        /// Handles page menu entries: map of all order tasks, filter screen, schedule view modes
        /// and scheduler options; any other entry goes to the base class.
        /// </summary>
        protected override async Task ProcessContextMenuItemAsync(MenuItemViewModel menuItem)
        {
            switch (menuItem.MenuId) {
                case MenuItemModelId.MyTasksListMap: {
                    // Only tasks linked to an order produce a pin, one per task, so several tasks
                    // of one order give several pins.
                    var baseLocationViewModels = Items.Where(item => item.OrderId != 0).Select(item =>
                        new OrderWorkLocationProvider(item.OrderId, _settingsManager, _orderManager, _mapService).BuildBaseLocationViewModel()).ToList();

                    var navigationData = new BaseMapViewModel.NavigationData(baseLocationViewModels);
                    await Navigation.NavigateToAsync<MultiPinMapViewModel, BaseMapViewModel.NavigationData>(navigationData);
                }
                break;
                case MenuItemModelId.MyTasksListFilterSettings: {
                    await Navigation.NavigateToAsync<MyTasksListFilterViewModel, NullContext>();
                }
                break;
                case MenuItemModelId.MyTaskListDayView:
                    ScheduleViewMode = ScheduleView.DayView;
                    break;
                case MenuItemModelId.MyTaskListWeekView:
                    ScheduleViewMode = ScheduleView.WeekView;
                    break;
                case MenuItemModelId.MyTaskListMonthView:
                    ScheduleViewMode = ScheduleView.MonthView;
                    break;
                case MenuItemModelId.MyTaskListTimelineView:
                    ScheduleViewMode = ScheduleView.TimelineView;
                    break;
                case MenuItemModelId.MyTaskListSchedulerOptions: {
                    // The callback runs when the options popup reports a change; it reloads the
                    // time interval and then all items.
                    var args = new MyTasksSchedulerOptionsViewModel.NavigationData(async () => {
                        UpdateScheduleSettings();
                        await UpdateItemsAsync(false);
                    });
                    await Dialog.ShowPopupAsync<MyTasksSchedulerOptionsViewModel, MyTasksSchedulerOptionsViewModel.NavigationData>(args, PopupStyles.Auto());
                }
                break;
                default:
                    await base.ProcessContextMenuItemAsync(menuItem);
                    break;
            }
        }

        /// <summary>
        /// Runs the base handling first, then the entry specific to a task item.
        /// </summary>
        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, MyTasksListItemViewModel model)
        {
            await base.ProcessListItemMenuAsync(menuItem, model);

            switch (menuItem.MenuId) {
                case MenuItemModelId.MyTasksListItemContextHoursAndCostAdd: {
                    await Navigation.NavigateToAsync<HoursAndCostDetailsViewModel, HoursAndCostDetailsParams>(
                        new HoursAndCostDetailsParams(ViewMode.Add, model.OrderId, myTaskId: model.MyTaskId));
                }
                break;
                case MenuItemModelId.MyTasksListItemContextMap: {
                    BaseLocationViewModel location;
                    // Calendar events are placed by their location text only; holidays and sick
                    // leave have no location, so no map opens for them.
                    if (model.IsFromExternalCalendar) {
                        location = new BaseLocationViewModel(0, 0, 0, model.Location, string.Empty, new[] { model.Location });
                    } else if (model.IsHolidayOrSickleave) {
                        location = null;
                    } else {
                        location = new OrderWorkLocationProvider(model.OrderId, _settingsManager, _orderManager, _mapService).BuildBaseLocationViewModel();
                    }

                    if (location != null) {
                        await Navigation.NavigateToAsync<SinglePinMapViewModel, BaseMapViewModel.NavigationData>(new BaseMapViewModel.NavigationData(new List<BaseLocationViewModel>(new[] { location })));
                    }
                }
                break;
                case MenuItemModelId.MyTasksListItemContextGoToOrder: {
                    await Navigation.NavigateInPlaceAsync<OrderMenuViewModel, OrderMenuViewModel.OrderMenuParams>(new OrderMenuViewModel.OrderMenuParams(model.OrderId));
                }
                break;
                case MenuItemModelId.MyTasksListItemContextView:
                case MenuItemModelId.MyTasksListItemContextEdit:
                    await ProcessItemTappedAsync(model);
                    break;
                case MenuItemModelId.MyTasksListItemContextDelete:
                    await DeleteMyTask(model.MyTaskId);
                    break;
                // The timers screen depends on whether continuous timers are enabled in settings;
                // both versions are opened for the task's order and id.
                case MenuItemModelId.MyTasksListItemContextTimers: {
                    if (Settings.TmsAndContinuousTimersInUse) {
                        await Navigation.NavigateToAsync<TimersViewModel, TimersViewModel.NavigationData>(
                            new TimersViewModel.NavigationData(true, model.OrderId, model.MyTaskId));
                    } else {
                        await Navigation.NavigateToAsync<SimpleTimersViewModel, SimpleTimersViewModel.NavigationData>(
                            SimpleTimersViewModel.NavigationData.WithOrder(true, model.OrderId, model.MyTaskId));
                    }

                }
                break;
                // Switches to the schedule tab in day view on the start date of the selected task.
                case MenuItemModelId.MyTasksListItemViewInCalendar: {
                    ScheduleSelectedDate = SelectedItem?.StartDate;
                    SelectedMyTaskTab = MyTaskTabs.First(x => (MyTaskTabsEnum) x.Tag == MyTaskTabsEnum.Schedule);
                    ScheduleViewMode = ScheduleView.DayView;
                }
                break;
            }
        }

        /// <summary>
        /// Writes a default appointment for the current order only if the order has start and
        /// finish dates, is not free, is not planned at the office, is shown in the calendar and
        /// the resource planner licence is present. In every other case nothing is written.
        /// </summary>
        private void CreateDefaultTask()
        {
            var order = _orderManager.GetOrderModel(Context.OrderId);
            if (order != null) {
                if (order.StartDate.HasValue) {
                    if (order.FinishDate.HasValue && !order.IsFree && !order.PlannedAtOffice && order.ShowInCalendar && _settingsManager.GetSettings().RettigheterFlags.ResourcePlannerLicence) {
                        _myTaskManager.CreateDefaultOrderAppointment(order);
                        _orderManager.UpdateOrderStartAndFinishDates(Context.OrderId);
                        _orderManager.MarkOrderAsChanged(Context.OrderId);
                    }
                }
            }
        }

        /// <summary>
        /// Reloads everything when the schedule is shown or Timeliste rows changed, and jumps to
        /// the first changed appointment's start date. Otherwise, unless a load is running, pending
        /// appointment changes are applied to the existing items on the main thread.
        /// </summary>
        protected override async Task ProcessDatabaseChanges(List<DatabaseChange> changes)
        {
            if (ScheduleTabVisible || _timelisteChanges.GetAffectedIds().Any(x => x.Value.Any())) {
                await UpdateItemsAsync(false);

                var orderChange = changes.FirstOrDefault(x => x.Table == "Appointment");
                if (orderChange != null) {
                    var id = orderChange.RowId;
                    var myTask = _appointmentManager.GetAppointmentById(id);
                    if (myTask != null && myTask.StartDate != DateTime.MinValue) {
                        ScheduleSelectedDate = myTask.StartDate;
                    }
                }

                // Draining the collector after the full reload prevents the same changes from
                // being applied again as incremental updates later.
                _appointmentChanges.GetChanges();
            } else if (!UpdatingItemsInProgress) {
                ThreadHelper.BeginInvokeOnMainThread(() => {
                    // Deletes run before updates and creations, so an id that was both removed and
                    // re-added is not left behind as a duplicate.
                    _appointmentChanges.GetDeletedIds().ForEach(DeleteItem);
                    _appointmentChanges.GetUpdatedIds().ForEach(UpdateItem);
                    _appointmentChanges.GetCreatedIds().ForEach(AddItem);
                });
            }
        }

        /// <summary>
        /// Adds a created task, re-applies the current sort, selects the new item and raises the
        /// shown count by one; ids that no longer load are ignored.
        /// </summary>
        private void AddItem(int id)
        {
            var model = _myTaskManager.GetTaskById(id);
            if (model != null) {
                var viewModel = new MyTasksListItemViewModel(this, model, _appointmentManager, _settingsManager, _orderManager, _syncHelper, _eventNotificationService, _dialog, Context.IsOrderMode, MyTasksListItemViewModel.AppointmentType.Regular);
                Items.Add(viewModel);
                ListViewItemUpdater.ForceUpdateSortings(GetSortingFieldDescriptors(GetSortingFieldId(), ListInfoBarViewModel.SelectedSortingOrder));
                SelectedItem = viewModel;
                ListViewItemUpdater.ForceUpdateItemVisibility(viewModel);
                UpdateItemsCountWithIncrement(1);
            }
        }

        /// <summary>
        /// Refreshes an item that is already shown; a task that can no longer be loaded is removed.
        /// Only a change of start or end date forces a re-sort.
        /// </summary>
        private void UpdateItem(int id)
        {
            var existing = Items.FirstOrDefault(m => m.MyTaskId == id);
            if (existing != null) {
                var updatedItem = _myTaskManager.GetTaskById(id);
                if (updatedItem != null) {
                    // Compared before Initialize, because Initialize overwrites the item's dates
                    // with the new ones.
                    var startDateChanged = existing.StartDate != updatedItem.StartDate || existing.EndDate != updatedItem.FinishDate;

                    existing.Initialize(updatedItem);
                    existing.RaiseAllPropertiesChanged();

                    ListViewItemUpdater.RefreshListViewItem(existing);

                    if (startDateChanged) {
                        ListViewItemUpdater.ForceUpdateSortings(GetSortingFieldDescriptors(GetSortingFieldId(), ListInfoBarViewModel.SelectedSortingOrder));
                    }

                    // Visibility is refreshed through the throttle so many quick updates give a
                    // single refresh.
                    _refreshThrottleHelper.Throttle(task => ThreadHelper.BeginInvokeOnMainThread(() => ListViewItemUpdater.ForceUpdateItemVisibility(existing)), 500);
                } else {
                    DeleteItem(existing);
                }
            }
        }

        private void DeleteItem(int id)
        {
            var existing = Items.FirstOrDefault(m => m.MyTaskId == id);
            DeleteItem(existing);
        }

        /// <summary>
        /// Ids that are not shown resolve to null and are ignored.
        /// </summary>
        private void DeleteItem(MyTasksListItemViewModel existing)
        {
            if (existing != null) {
                RemoveItem(existing);
            }
        }

        /// <summary>
        /// Asks for confirmation, then marks the appointment Deleted instead of removing the row,
        /// so the deletion can be synced; the list itself changes when the database notification
        /// arrives.
        /// </summary>
        private async Task DeleteMyTask(int myTaskId)
        {
            var result = await Dialog.ShowMessage(LocalizedStrings.SharedStrings.Message_DeleteEntry, null, LocalizedStrings.SharedStrings.Common_OK, LocalizedStrings.SharedStrings.Common_Cancel);
            if (result) {
                var appointment = _appointmentManager.GetAppointmentById(myTaskId);
                appointment.ChangeFlag = AppointmentChangeFlag.Deleted;
                _appointmentManager.UpdateAppointment(appointment);

                if (appointment.OrderId != 0) {
                    _orderManager.UpdateOrderStartAndFinishDates(appointment.OrderId);
                    _orderManager.MarkOrderAsChanged(appointment.OrderId);
                }
            }
        }

        /// <summary>
        /// Receives the statuses chosen on the filter screen and reloads; the new filters are not
        /// written to preferences here.
        /// </summary>
        public async Task ReactivateAsync(MyTasksListFilterViewModel.ScreenResult result)
        {
            ActiveFilters = result.ActiveFilters;
            await UpdateItemsAsync(false);
        }

        /// <summary>
        /// Returns the tab icon for a schedule view mode; modes other than the four handled give an
        /// empty icon.
        /// </summary>
        private string GetScheduleViewIcon(Syncfusion.SfSchedule.XForms.ScheduleView mode)
        {
            switch (mode) {
                case ScheduleView.DayView:
                    return Graphics.Controls.ScheduleDay;
                case ScheduleView.WeekView:
                    return Graphics.Controls.ScheduleWeek;
                case ScheduleView.MonthView:
                    return Graphics.Controls.ScheduleMonth;
                case ScheduleView.TimelineView:
                    return Graphics.Controls.ScheduleTimeline;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Requires MyTaskTabs to be built, because First throws when no schedule tab exists.
        /// </summary>
        private void UpdateScheduleTabIcon() {
            var scheduleTab = MyTaskTabs.First(x => (MyTaskTabsEnum) x.Tag == MyTaskTabsEnum.Schedule);
            scheduleTab.Icon = GetScheduleViewIcon(ScheduleViewMode);
        }
        
        /// <summary>
        /// When the map returns a tapped pin, opens the order menu for that pin's order id; a
        /// closed map or no selection does nothing.
        /// </summary>
        public async Task ReactivateAsync(BaseMapViewModel.ScreenResult result)
        {
            if (result != null) {
                if (result.SelectedModelId.HasValue) {
                    await Navigation.NavigateToAsync<OrderMenuViewModel, OrderMenuViewModel.OrderMenuParams>(new OrderMenuViewModel.OrderMenuParams(result.SelectedModelId.Value));
                }
            }
        }

        /// <summary>
        /// Identifies the list screen by order id for navigation.
        /// </summary>
        public class NavigationData : IComparableContext
        {
            public int OrderId { get; set; }

            /// <summary>
            /// Two contexts are interchangeable when both are without an order or both have one,
            /// whatever the order ids are; for example, order 5 and order 9 match, order 5 and 0 do
            /// not.
            /// </summary>
            public bool IsInterchangeableWith(object otherContext)
            {
                return otherContext is NavigationData otherNavData &&
                       ((otherNavData.OrderId == 0 && this.OrderId == 0) ||
                        (otherNavData.OrderId != 0 && this.OrderId != 0));
            }

            public bool IsOrderMode = true;
        }
    }
}
