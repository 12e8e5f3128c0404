/*
 * Master timers screen that shows the active timer's running time with a blinking separator, a sum
 * for each category and an end-of-day total. The base class's one-second Timer drives the refresh.
 * The navigation context sets back-button state and supplies an optional order and task, which are
 * passed on when a timer is started. The travel, work and break commands each open the start-timer
 * screen with the matching NextAction. Other commands open the end-of-day and time report screens.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.Shared;
using NorbeVio.Content.SimpleTimers.Model;
using NorbeVio.Content.Timer.Base;
using NorbeVio.Content.TimersReport;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource;
using NorbeVio.Resource.LocalizedStrings;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Graphics = NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.Timer
{
    [MasterViewModel]
    public class TimersViewModel : AbstractTimersViewModel<TimersViewModel.NavigationData>
    {
        /// <summary>
        /// Immutable context. With the defaults the screen has no back navigation and no
        /// preselected order or task.
        /// </summary>
        public class NavigationData
        {
            public bool CanGoBack { get; }
            public int? OrderId { get; }
            public int? TaskId { get; }

            public NavigationData(bool canGoBack = false, int? orderId = null, int? taskId = null)
            {
                CanGoBack = canGoBack;
                OrderId = orderId;
                TaskId = taskId;
            }
        }

        public TimersViewModel(MenuController menuController,
                               ITimerManager timerManager,
                               IOrderManager orderManager,
                               ISalaryCodeManager salaryCodeManager) : base(menuController, timerManager, salaryCodeManager, orderManager)
        {
            NavigationBarVM.Title = SharedStrings.TimersTitle;
        }

        /// <summary>
        /// Uses total hours rather than the hours component, so spans of a day or more don't wrap:
        /// 26h05m gives "26:05" here but "02:05" with the base class's hh format. d2 pads to at
        /// least two digits, and larger hour counts print in full.
        /// </summary>
        private string ToTimeFormatWithColon(TimeSpan time)
        {
            return string.Format("{0:d2}:{1:d2}", (int)time.TotalHours, time.Minutes);
        }

        private string ToTimeFormatWithoutColon(TimeSpan time)
        {
            return string.Format("{0:d2} {1:d2}", (int)time.TotalHours, time.Minutes);
        }

        /// <summary>
        /// Overload with the same blink rule as the base method, but it reads DateTime.Now itself
        /// and formats with total hours. At 1h05m an odd second gives "01 05" and an even second
        /// gives "01:05".
        /// </summary>
        private string FormatElapsedTime(TimeSpan elapsed)
        {
            if (DateTime.Now.Second % 2 != 0)
            {
                return ToTimeFormatWithoutColon(elapsed);
            }
            return ToTimeFormatWithColon(elapsed);
        }

        #region Commands...

        private ICommand _endDayCommand;
        public ICommand EndDayCommand
        {
            get
            {
                return _endDayCommand ?? (_endDayCommand = new CustomCommand(EndDayExecute));
            }
        }

        private ICommand _viewTimeReportCommand;
        public ICommand ViewTimeReportCommand
        {
            get
            {
                return _viewTimeReportCommand ?? (_viewTimeReportCommand =
                    new CustomCommand(ViewTimeReportExecute));
            }
        }
        #endregion

        #region Properties...

        private string _sumTravelTime;
        public string SumTravelTime
        {
            get { return _sumTravelTime; }
            set { SetField(ref this._sumTravelTime, value, "SumTravelTime"); }
        }

        private string _sumWorkTime;
        public string SumWorkTime
        {
            get { return _sumWorkTime; }
            set { SetField(ref this._sumWorkTime, value, "SumWorkTime"); }
        }

        private string _sumBreakTime;
        public string SumBreakTime
        {
            get { return _sumBreakTime; }
            set { SetField(ref this._sumBreakTime, value, "SumBreakTime"); }
        }

        private string _runningEndDayTime;
        public string RunningEndDayTime
        {
            get { return _runningEndDayTime; }
            set { SetField(ref this._runningEndDayTime, value, "RunningEndDayTime"); }
        }

        private string _sumEndDayTime;
        public string SumEndDayTime
        {
            get { return _sumEndDayTime; }
            set { SetField(ref this._sumEndDayTime, value, "SumEndDayTime"); }
        }

        #endregion

        #region Timer Model methods...

        /// <summary>
        /// Assigned in OnInitializeAsync after the base has started the Timer; UpdateTimers never
        /// reads them.
        /// </summary>
        public override TimerButtonModel TravelModel { get; set; }
        public override TimerButtonModel WorkModel { get; set; }
        public override TimerButtonModel BreakModel { get; set; }

        #endregion

        /// <summary>
        /// Base initialization runs first: it loads the summary, does the first refresh and starts
        /// the Timer. PropertyChanged is then raised by hand because these auto-properties don't
        /// notify.
        /// </summary>
        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            // The back button's state comes from the navigation context.
            NavigationBarVM.CanGoBack = Context.CanGoBack;
            TravelModel = new TimerButtonModel(SharedStrings.Timers_TravelTime, Graphics.Forms.CarSedan);
            WorkModel = new TimerButtonModel(SharedStrings.Timers_WorkTime, Graphics.Forms.Stopwatch);
            BreakModel = new TimerButtonModel(SharedStrings.Timers_BreakTime, Graphics.Forms.Cup);
            OnPropertyChanged(nameof(TravelModel));
            OnPropertyChanged(nameof(WorkModel));
            OnPropertyChanged(nameof(BreakModel));
        }

        protected override void UpdateTimers()
        {
            // With no active timer nothing is updated, so every text keeps its previous or initial
            // value.
            if (TimersSummaryInfo?.ActiveTimerInfo == null)
            {
                return;
            }

            var startTime = TimersSummaryInfo.ActiveTimerInfo.StartDateTime;
            // Only the active category's sum gets this running span added; the other two show
            // their stored totals. With TravelTotal 1:30 and a travel timer running for 0:20,
            // SumTravelTime becomes "01:50".
            var runningTime = DateTime.Now - startTime;
            // The day total is SumTotal plus the running span: 7:40 + 0:35 gives "08:15".
            TimeSpan runningEndDay = TimersSummaryInfo.SumTotal.Add(runningTime);

            // A value matching none of the cases leaves the category texts unchanged, but
            // SumEndDayTime is still updated below.
            switch (TimersSummaryInfo.ActiveTimerInfo.Timer)
            {
                case TimerType.Travel:
                    // The other running texts are cleared so only the active category shows a
                    // blinking time.
                    RunningTravelTime = FormatElapsedTime(runningTime);
                    RunningWorkTime = "";
                    RunningBreakTime = "";
                    SumTravelTime = ToTimeFormatWithColon(TimersSummaryInfo.TravelTotal + runningTime);
                    SumWorkTime = ToTimeFormatWithColon(TimersSummaryInfo.WorkTotal);
                    SumBreakTime = ToTimeFormatWithColon(TimersSummaryInfo.BreakTotal);
                    break;
                case TimerType.Work:
                    RunningTravelTime = "";
                    RunningWorkTime = FormatElapsedTime(runningTime);
                    RunningBreakTime = "";
                    SumWorkTime = ToTimeFormatWithColon(TimersSummaryInfo.WorkTotal + runningTime);
                    SumTravelTime = ToTimeFormatWithColon(TimersSummaryInfo.TravelTotal);
                    SumBreakTime = ToTimeFormatWithColon(TimersSummaryInfo.BreakTotal);
                    break;

                case TimerType.Break:
                    RunningTravelTime = "";
                    RunningWorkTime = "";
                    RunningBreakTime = FormatElapsedTime(runningTime);
                    SumBreakTime = ToTimeFormatWithColon(TimersSummaryInfo.BreakTotal + runningTime);
                    SumTravelTime = ToTimeFormatWithColon(TimersSummaryInfo.TravelTotal);
                    SumWorkTime = ToTimeFormatWithColon(TimersSummaryInfo.WorkTotal);
                    break;
            }
            SumEndDayTime = ToTimeFormatWithColon(runningEndDay);
        }

        protected override async Task TravelTimeExecute()
        {
            // Forwards the context's optional order and task so the start screen can use them.
            StartTimerViewModel.NavigationData data = StartTimerViewModel.NavigationData.CreateForOrderList(Context.OrderId, Context.TaskId, NextAction.Travel);
            await Navigation.NavigateToAsync<StartTimerViewModel, StartTimerViewModel.NavigationData>(data);
        }

        protected override async Task WorkTimeExecute()
        {
            StartTimerViewModel.NavigationData data = StartTimerViewModel.NavigationData.CreateForOrderList(Context.OrderId, Context.TaskId, NextAction.Work);
            await Navigation.NavigateToAsync<StartTimerViewModel, StartTimerViewModel.NavigationData>(data);
        }

        protected override async Task BreakTimeExecute()
        {
            StartTimerViewModel.NavigationData data = StartTimerViewModel.NavigationData.CreateForOrderList(Context.OrderId, Context.TaskId, NextAction.Break);
            await Navigation.NavigateToAsync<StartTimerViewModel, StartTimerViewModel.NavigationData>(data);
        }

        /// <summary>
        /// Opens the end-of-day screen; this screen's Timer keeps running until disposal.
        /// </summary>
        private async Task EndDayExecute()
        {
            StartEndDayViewModel.NavigationData data = StartEndDayViewModel.NavigationData.EndDay(false, true);
            await Navigation.NavigateToAsync<StartEndDayViewModel, StartEndDayViewModel.NavigationData>(data);
        }

        private async Task ViewTimeReportExecute()
        {
            // The report screen takes no navigation data, so NullContext is used.
            await Navigation.NavigateToAsync<TimersReportViewModel, NullContext>();
        }
    }
}
