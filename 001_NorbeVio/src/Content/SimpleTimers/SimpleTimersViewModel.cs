/*
 * Drives a timers menu with travel, work and break buttons plus an odometer button. Each button
 * shows a start, stop or warning look, based on which timer is running and whether the screen was
 * opened for an order other than the active timer's. Pressing a timer button opens the start
 * screen, or opens the stop screen for the active timer when the overlap rules forbid running
 * both. In that case the pressed timer can be queued to start once the stop screen returns.
 * Results from the start/stop and odometer screens arrive through the ReactivateAsync overloads,
 * which rebuild the button models from TimersSummaryInfo, Context and the running flags.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.Shared;
using NorbeVio.Content.SimpleTimers.Model;
using NorbeVio.Content.Timer.Base;
using NorbeVio.Core;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource;
using NorbeVio.Resource.LocalizedStrings;
using Graphics = NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.SimpleTimers
{
    /// <summary>
    /// IsMaster returns true only when the navigation context carries order id 0, so the master
    /// role depends on how the screen was opened.
    /// </summary>
    [MasterViewModel]
    public class SimpleTimersViewModel : AbstractTimersViewModel<SimpleTimersViewModel.NavigationData>, IAcceptsResult<
        StopOdometerViewModel.ScreenResult>, IAcceptsResult<StartOdometerViewModel.ScreenResult>,
        IAcceptsResult<SimpleTimersStartStopViewModel.ScreenResult>, IDynamicMasterViewModel
    {
        #region Members

        /// <summary>
        /// Read on each timer press to get the StoppeklokkePauseOverlap setting, which decides
        /// which timers may run together.
        /// </summary>
        private readonly ISettingsManager _settingsManager;
        /// <summary>
        /// Running flags are written only by InitTimers and feed GetTimerModel; they are not
        /// updated as time passes.
        /// </summary>
        private bool _travelTimerIsRunning;
        private bool _workTimerIsRunning;
        private bool _breakTimerIsRunning;
        private bool _mileageTimerIsRunning;
        /// <summary>
        /// Order id 0 counts as "no order" in IsOrderVisible, ExecuteStartStopTimer, GetTimerModel
        /// and IsMaster.
        /// </summary>
        private const int DefaultCallerOrderId = 0;

        /// <summary>
        /// Warning models share the start label but use a warning graphic. GetTimerModel picks one
        /// when the timer runs under a different order than the caller's.
        /// </summary>
        private readonly TimerButtonModel _travelWarningModel =
            new TimerButtonModel(SharedStrings.STS135_IDS_MENU_HOURS_TIMSTART,
                Graphics.Menu.TravelTimerStartWarning);

        private readonly TimerButtonModel _travelStartModel =
            new TimerButtonModel(SharedStrings.STS135_IDS_MENU_HOURS_TIMSTART,
                Graphics.Menu.TravelTimerStart);

        private readonly TimerButtonModel _travelStopModel = new TimerButtonModel(SharedStrings.STS162_IDS_MENU_HOURS_TIMSTOP,
                Graphics.Menu.TravelTimerStop);

        private readonly TimerButtonModel _workWarningModel =
            new TimerButtonModel(SharedStrings.STS136_IDS_MENU_HOURS_WORKSTART,
                Graphics.Menu.WorkTimerStartWarning);

        private readonly TimerButtonModel _workStartModel =
            new TimerButtonModel(SharedStrings.STS136_IDS_MENU_HOURS_WORKSTART,
                Graphics.Menu.WorkTimerStart);

        private readonly TimerButtonModel _workStopModel = new TimerButtonModel(SharedStrings.CCS204_IDS_MENU_HOURS_WORKSTOP,
                Graphics.Menu.WorkTimerStop);

        private readonly TimerButtonModel _breakWarningModel =
            new TimerButtonModel(SharedStrings.CCS321_IDS_MENU_HOURS_BREAKSTART,
                Graphics.Menu.BreakTimerStartWarning);

        private readonly TimerButtonModel _breakStartModel =
            new TimerButtonModel(SharedStrings.CCS321_IDS_MENU_HOURS_BREAKSTART,
                Graphics.Menu.BreakTimerStart);

        private readonly TimerButtonModel _breakStopModel =
            new TimerButtonModel(SharedStrings.CCS322_IDS_MENU_HOURS_BREAKSTOP,
                Graphics.Menu.BreakTimerStop);

        /// <summary>
        /// Assigned in InitTimers through GetTimerModel; UpdateTimers raises change notifications
        /// so bindings pick up new values.
        /// </summary>
        public override TimerButtonModel TravelModel { get; set; }

        public override TimerButtonModel WorkModel { get; set; }

        public override TimerButtonModel BreakModel { get; set; }

        /// <summary>
        /// Rebuilt as a new instance on every InitTimers call; the label is the same in both states
        /// and only the graphic changes.
        /// </summary>
        public TimerButtonModel OdometerModel
        {
            get; set;
        }

        /// <summary>
        /// Despite its name, this field backs OdometerCommand; the command is created on first
        /// access and reused afterwards.
        /// </summary>
        private ICommand _travelTimeCommand;

        public ICommand OdometerCommand =>
            _travelTimeCommand ?? (_travelTimeCommand = new CustomCommand(OdometerTimeExecute));

        public bool IsOdometerVisible => SalaryCodeManager.SalaryCodeExistsWithOdometerAllowed();

        /// <summary>
        /// True only when timers are available, an active timer exists and that timer belongs to a
        /// real order (id not 0).
        /// </summary>
        public bool IsOrderVisible => TimerManager.IsTimersAvailable() &&
                                      TimersSummaryInfo?.ActiveTimerInfo != null &&
                                      TimersSummaryInfo.ActiveTimerInfo.OrderId != DefaultCallerOrderId;

        public bool IsReportVisible => SalaryCodeManager.AllSalaryCodesHaveOnlyOneTimerAllowed();

        private ICommand _viewTimeReportCommand;

        public ICommand ViewTimeReportCommand =>
            _viewTimeReportCommand ?? (_viewTimeReportCommand = new CustomCommand(ViewTimeReportExecute));

        private string _runningOdometerTime;
        public string RunningOdometerTime
        {
            get => _runningOdometerTime;
            set => SetField(ref _runningOdometerTime, value);
        }

        /// <summary>
        /// Timer type to start automatically after the stop screen returns; set in
        /// ExecuteStartStopTimer and consumed and cleared in the start/stop ReactivateAsync.
        /// </summary>
        private TimerType? _startNewTimerAfterReactivation;

        /// <summary>
        /// Null when Context is null or was built with NavigationData.WithoutOrder; several checks
        /// treat null and 0 differently.
        /// </summary>
        public int? CallerOrderId => Context?.OrderId;
        #endregion

        #region Constructor

        public SimpleTimersViewModel(MenuController menuController, ITimerManager timerManager, ISalaryCodeManager salaryCodeManager, IOrderManager orderManager, ISettingsManager settingsManager) : base(
            menuController, timerManager, salaryCodeManager, orderManager)
        {
            NavigationBarVM.Title = SharedStrings.TimersTitle;
            _settingsManager = settingsManager;
        }

        #endregion

        #region Navigation data

        /// <summary>
        /// Parameters necessary to navigate to this ViewModel.
        /// </summary>
        public class NavigationData
        {
            /// <summary>
            /// Left null by the parameterless constructor, so a null OrderId marks navigation
            /// without an order.
            /// </summary>
            public int? OrderId { get; }

            public int? TaskId { get; }

            public bool CanGoBack { get; }

            private NavigationData(bool canGoBack, int orderId, int taskId)
            {
                CanGoBack = canGoBack;
                OrderId = orderId;
                TaskId = taskId;
            }

            /// <summary>
            /// Used by WithoutOrder; CanGoBack stays false and both ids stay null.
            /// </summary>
            private NavigationData()
            {
            }

            public static NavigationData WithOrder(bool canGoBack, int orderId, int taskId) =>
                new NavigationData(canGoBack, orderId, taskId);

            public static NavigationData WithoutOrder() => new NavigationData();
        }

        #endregion

        #region Command Executes

        protected override async Task TravelTimeExecute()
        {
            await ExecuteStartStopTimer(TimerType.Travel);
        }

        protected override async Task WorkTimeExecute()
        {
            await ExecuteStartStopTimer(TimerType.Work);
        }

        protected override async Task BreakTimeExecute()
        {
            await ExecuteStartStopTimer(TimerType.Break);
        }

        /// <summary>
        /// An existing odometer timer sends the user to the stop screen. Otherwise the start screen
        /// gets the caller's order, or 0 when there is none.
        /// </summary>
        private async Task OdometerTimeExecute()
        {
            if (TimersSummaryInfo.OdometerTimerInfo != null)
            {
                await Navigation.NavigateToAsync<StopOdometerViewModel, NullContext>(NullContext.Value);
            }
            else
            {
                await Navigation.NavigateToAsync<StartOdometerViewModel, StartOdometerViewModel.NavigationData>(
                    new StartOdometerViewModel.NavigationData(CallerOrderId ?? 0));
            }
        }

        /// <summary>
        /// Decides whether the pressed timer can start at once or the running one must be stopped
        /// first. For example, with the overlap setting on and Work active, pressing Break (no
        /// simultaneous break) leaves the flag false, so Break starts alongside Work. Pressing
        /// Travel instead sets the flag, so the stop screen opens for Work.
        /// </summary>
        private async Task ExecuteStartStopTimer(TimerType timerType)
        {
            var savingTimeOverlap = false;
            var activeTimer = TimersSummaryInfo.ActiveTimerInfo;
            if (TimersSummaryInfo.ActiveTimerInfo != null)
            {
                // With the setting off, any active timer forces a stop before another timer can
                // start.
                if (!_settingsManager.GetSettings().StoppeklokkePauseOverlap)
                {
                    savingTimeOverlap = true;
                }
                else
                {
                    // Travel and work are treated as one group: pressing either while either runs
                    // means the running one must be stopped.
                    if (timerType.Equals(TimerType.Travel) || timerType.Equals(TimerType.Work))
                    {
                        if (TimersSummaryInfo.ActiveTimerInfo.Timer.Equals(TimerType.Travel) ||
                            TimersSummaryInfo.ActiveTimerInfo.Timer.Equals(TimerType.Work))
                        {
                            savingTimeOverlap = true;
                        }
                    }

                    if (timerType.Equals(TimerType.Break))
                    {
                        if (TimersSummaryInfo.ActiveTimerInfo.Timer.Equals(TimerType.Break))
                        {
                            savingTimeOverlap = true;
                        }

                        // A running simultaneous break becomes the timer handed to the stop
                        // screen, instead of the active timer.
                        if (TimersSummaryInfo.SimultaneousBreakTimerInfo != null)
                        {
                            savingTimeOverlap = true;
                            activeTimer = TimersSummaryInfo.SimultaneousBreakTimerInfo;
                        }
                    }
                }
            }

            if (savingTimeOverlap)
            {
                // && binds tighter than ||, so the pressed type is queued when it differs from the
                // running timer(s), or when the caller has a real order that differs from the
                // active timer's. Example: Work runs on order 5. Pressing Work from order 7 gives
                // 7≠0 and 5≠7, so Work is queued and restarts for order 7 after the stop. Pressing
                // it from order 5 queues nothing.
                if (TimersSummaryInfo.ActiveTimerInfo.Timer != timerType &&
                    (TimersSummaryInfo.SimultaneousBreakTimerInfo == null ||
                     TimersSummaryInfo.SimultaneousBreakTimerInfo.Timer != timerType)
                    || CallerOrderId.GetValueOrDefault() != DefaultCallerOrderId
                    && TimersSummaryInfo.ActiveTimerInfo.OrderId != CallerOrderId.GetValueOrDefault())
                {
                    _startNewTimerAfterReactivation = timerType;
                }

                // The stop screen receives the type and info of activeTimer, which may be the
                // simultaneous break.
                await Navigation.NavigateToAsync<SimpleTimersStartStopViewModel, SimpleTimersStartStopViewModel.NavigationData>(
                    SimpleTimersStartStopViewModel.NavigationData.Stop(
                        activeTimer.Timer, activeTimer));
            }
            else
            {
                // The start screen inherits the caller's order and task ids, which stay null when
                // the screen was opened without an order.
                var navigationData = SimpleTimersStartStopViewModel.NavigationData.Start(timerType);
                navigationData.OrderId = CallerOrderId;
                navigationData.TaskId = Context?.TaskId;
                await Navigation.NavigateToAsync<SimpleTimersStartStopViewModel,
                    SimpleTimersStartStopViewModel.NavigationData>(navigationData);
            }
        }

        private async Task ViewTimeReportExecute()
        {
            // Opens the report screen with a null context.
            await Navigation.NavigateToAsync<TimersReport.TimersReportViewModel, NullContext>(null);
        }

        #endregion

        #region Life cycle management

        /// <summary>
        /// Dereferences Context directly, so navigation data must have been supplied before
        /// initialization.
        /// </summary>
        protected override Task OnInitializeAsync()
        {
            base.OnInitializeAsync();
            NavigationBarVM.CanGoBack = Context.CanGoBack;
            InitTimers();
            return Task.FromResult(false);
        }

        /// <summary>
        /// Clears all elapsed-time strings, then fills only the one matching the active timer. A
        /// simultaneous break fills RunningBreakTime as well, so Work and Break can both show
        /// times.
        /// </summary>
        protected override void UpdateTimers()
        {
            RunningTravelTime = "";
            RunningWorkTime = "";
            RunningBreakTime = "";
            RunningOdometerTime = "";

            if (TimersSummaryInfo?.ActiveTimerInfo != null)
            {
                var startTime = TimersSummaryInfo.ActiveTimerInfo.StartDateTime;
                var now = DateTime.Now;
                var diff = now - startTime;
                var displayString = FormatElapsedTime(diff, now);

                switch (TimersSummaryInfo.ActiveTimerInfo.Timer)
                {
                    case TimerType.Travel:
                        RunningTravelTime = displayString;
                        break;
                    case TimerType.Work:
                        RunningWorkTime = displayString;
                        break;
                    case TimerType.Break:
                        RunningBreakTime = displayString;
                        break;
                    case TimerType.Odometer:
                        RunningOdometerTime = displayString;
                        break;
                }
            }

            // Runs after the switch, so a simultaneous break's time overrides any break time set
            // there.
            if (TimersSummaryInfo?.SimultaneousBreakTimerInfo != null)
            {
                var startTime = TimersSummaryInfo.SimultaneousBreakTimerInfo.StartDateTime;
                var now = DateTime.Now;
                var diff = now - startTime;
                var displayString = FormatElapsedTime(diff, now);
                RunningBreakTime = displayString;
            }

            OnPropertyChanged(nameof(TravelModel));
            OnPropertyChanged(nameof(BreakModel));
            OnPropertyChanged(nameof(WorkModel));
            OnPropertyChanged(nameof(OdometerModel));
            OnPropertyChanged(nameof(IsOrderVisible));
        }

        /// <summary>
        /// Derives the running flags from the cached summary and picks each button's model. Break
        /// counts as running when it is the active timer or a simultaneous break exists. It raises
        /// notifications because the models are replaced rather than mutated.
        /// </summary>
        private void InitTimers()
        {
            if (TimersSummaryInfo?.ActiveTimerInfo != null)
            {
                var currentTimer = TimersSummaryInfo.ActiveTimerInfo.Timer;

                _travelTimerIsRunning = currentTimer == TimerType.Travel;
                _workTimerIsRunning = currentTimer == TimerType.Work;
                _breakTimerIsRunning = currentTimer == TimerType.Break || TimersSummaryInfo.SimultaneousBreakTimerInfo != null;
            }
            else
            {
                // In case of performing work (no timer running) the buttons are stop buttons. We don't want that!
                _travelTimerIsRunning = false;
                _workTimerIsRunning = false;
                _breakTimerIsRunning = false;
            }

            // The odometer flag is independent of the active timer, so it is also set when no
            // timer is active.
            _mileageTimerIsRunning = TimersSummaryInfo?.OdometerTimerInfo != null;

            // Init time buttons
            TravelModel = GetTimerModel(_travelTimerIsRunning, _travelWarningModel, _travelStartModel,
                _travelStopModel);

            WorkModel = GetTimerModel(_workTimerIsRunning, _workWarningModel, _workStartModel, _workStopModel);

            BreakModel = GetTimerModel(_breakTimerIsRunning, _breakWarningModel, _breakStartModel,
                _breakStopModel);

            OdometerModel = _mileageTimerIsRunning
                ? new TimerButtonModel(SharedStrings.Timers_EnterOdometerReading,
                    Graphics.Menu.TravelTimerStop)
                : new TimerButtonModel(SharedStrings.Timers_EnterOdometerReading,
                    Graphics.Menu.TravelTimerStart);

            OnPropertyChanged(nameof(TravelModel));
            OnPropertyChanged(nameof(BreakModel));
            OnPropertyChanged(nameof(WorkModel));
            OnPropertyChanged(nameof(OdometerModel));
            OnPropertyChanged(nameof(IsOrderVisible));
        }

        /// <summary>
        /// Example: running with caller 7 and active order 5 gives the warning model. A null caller
        /// or caller 5 gives the stop model. A timer that is not running always gives the start
        /// model.
        /// </summary>
        private TimerButtonModel GetTimerModel(bool isTimerRunning, TimerButtonModel warningModel,
            TimerButtonModel startModel, TimerButtonModel stopModel)
        {
            // Reads the order id from a fresh TimerManager summary, not the cached one; the cached
            // summary only guards against null. With no active timer, the id falls back to 0.
            var activeOrderId = TimersSummaryInfo?.ActiveTimerInfo != null
                ? TimerManager.GetTimersSummary().ActiveTimerInfo.OrderId
                : DefaultCallerOrderId;

            if (isTimerRunning && CallerOrderId != null && CallerOrderId != activeOrderId)
            {
                return warningModel;
            }
            else if (isTimerRunning && (CallerOrderId == null || CallerOrderId == activeOrderId))
            {
                return stopModel;
            }

            return startModel;
        }

        #endregion
        
        /// <summary>
        /// Rebuilds the buttons only when the odometer screen reports a change.
        /// </summary>
        public async Task ReactivateAsync(StopOdometerViewModel.ScreenResult result)
        {
            await base.OnReactivateAsync();
            if (result.RequestsUpdate)
            {
                InitTimers();
            }
        }

        public async Task ReactivateAsync(StartOdometerViewModel.ScreenResult result)
        {
            await base.OnReactivateAsync();
            if (result.RequestsUpdate)
            {
                InitTimers();
            }
        }

        /// <summary>
        /// Always reloads the summary and rebuilds the buttons first, so the follow-up logic sees
        /// the state after the stop or start. At most one follow-up branch runs.
        /// </summary>
        public async Task ReactivateAsync(SimpleTimersStartStopViewModel.ScreenResult result)
        {
            ReloadTimersInfo();
            InitTimers();
            if (result.Mode == SimpleTimersStartStopViewModel.ViewMode.Stop &&
                _startNewTimerAfterReactivation.HasValue)
            {
                // Starts the queued timer through the normal press logic, which may open the start
                // screen or another stop screen, then clears the queue.
                await ExecuteStartStopTimer(_startNewTimerAfterReactivation.Value);
                _startNewTimerAfterReactivation = null;
            }
            else if (result.Mode == SimpleTimersStartStopViewModel.ViewMode.Stop && !result.DiscardTimer &&
                     result.TimerType == TimerType.Travel && IsWorkTimerVisible)
            {
                // Offered only after a kept (not discarded) travel timer was stopped and the work
                // button is visible; "Yes" behaves like pressing Work.
                if (await Dialog.ShowMessage(SharedStrings.Timers_StopTravelStartWorkQuestion,
                    string.Empty, SharedStrings.Yes, SharedStrings.No))
                {
                    await WorkTimeExecute();
                }
            }
            else if (result.Mode == SimpleTimersStartStopViewModel.ViewMode.Start &&
                     result.TimerType == TimerType.Work)
            {
                // After starting work for a real order, this screen navigates back before opening
                // the order menu. Without an order, the order menu opens directly.
                if (Context.OrderId != null && Context.OrderId != DefaultCallerOrderId)
                {
                    await Navigation.NavigateBackAsync();
                }

                await OpenOrderMenu();
            }
        }

        public bool IsMaster(ContentViewModel navigationTargetViewModel)
        {
            // The argument is ignored; only the context order id decides the result.
            return Context.OrderId == DefaultCallerOrderId;
        }
    }
}
