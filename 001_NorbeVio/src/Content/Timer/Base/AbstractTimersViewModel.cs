/*
 * Base view model for a screen that shows travel, work and break timers. On initialization it
 * loads a timers summary from the timer manager and looks up the active timer's order name through
 * the order manager. It then calls the subclass's UpdateTimers once, and again on each tick of a
 * Timer created with a one-second interval; that Timer is disposed with the view model.
 * Reactivation reloads the summary but leaves the running Timer as it is. Subclasses supply the
 * three button models, the per-tick refresh and the three timer actions. The base wires the
 * commands, the salary-code visibility flags and navigation to the active order's menu.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.OrderMenu;
using NorbeVio.Content.Shared;
using NorbeVio.Content.SimpleTimers.Model;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.Timer.Base
{
    public abstract class AbstractTimersViewModel<TContext> : NavigationContentViewModel<TContext> where TContext : class
    {
        /// <summary>
        /// Custom TimeSpan formats in which the backslash makes the colon or space print literally.
        /// hh is the hours component (0-23), so a span of 26h05m shows as 02:05.
        /// </summary>
        protected static readonly string TimeFormatWithColon = @"hh\:mm";
        protected static readonly string TimeFormatWithoutColon = @"hh\ mm";

        /// <summary>
        /// Excluded from Json.NET serialization so that only screen state, not services, is
        /// written.
        /// </summary>
        [JsonIgnore]
        protected readonly ITimerManager TimerManager;
        [JsonIgnore]
        protected readonly ISalaryCodeManager SalaryCodeManager;
        [JsonIgnore]
        private readonly IOrderManager _orderManager;
        public abstract TimerButtonModel TravelModel { get; set; }
        public abstract TimerButtonModel WorkModel { get; set; }
        public abstract TimerButtonModel BreakModel { get; set; }
        /// <summary>
        /// Called once during initialization and then on every Timer tick, so it must cope with a
        /// summary that has no active timer.
        /// </summary>
        protected abstract void UpdateTimers();
        #region Commands...

        private ICommand _travelTimeCommand;
        public ICommand TravelTimeCommand
        {
            get
            {
                // Created on first read and cached, so every binding gets the same command
                // instance.
                return _travelTimeCommand ?? (_travelTimeCommand =
                    new CustomCommand(async () => await TravelTimeExecute()));
            }
        }

        private ICommand _workTimeCommand;
        public ICommand WorkTimeCommand
        {
            get
            {
                return _workTimeCommand ?? (_workTimeCommand =
                    new CustomCommand(async () => await WorkTimeExecute()));
            }
        }

        private ICommand _breakTimeCommand;
        public ICommand BreakTimeCommand
        {
            get
            {
                return _breakTimeCommand ?? (_breakTimeCommand =
                    new CustomCommand(async () => await BreakTimeExecute()));
            }
        }

        private ICommand _viewCurrentOrderCommand;
        public ICommand ViewCurrentOrderCommand
        {
            get { return _viewCurrentOrderCommand ?? (_viewCurrentOrderCommand = new CustomCommand(ViewCurrentOrderExecute)); }
        }

        #endregion

        #region Properties...
        protected abstract Task TravelTimeExecute();
        protected abstract Task WorkTimeExecute();
        protected abstract Task BreakTimeExecute();

        private string _runningTravelTime;
        public string RunningTravelTime
        {
            get { return _runningTravelTime; }
            set { SetField(ref this._runningTravelTime, value, "RunningTravelTime"); }
        }

        private string _runningWorkTime;
        public string RunningWorkTime
        {
            get { return _runningWorkTime; }
            set { SetField(ref this._runningWorkTime, value, "RunningWorkTime"); }
        }

        private string _runningBreakTime;
        public string RunningBreakTime
        {
            get { return _runningBreakTime; }
            set { SetField(ref this._runningBreakTime, value, "RunningBreakTime"); }
        }

        private string _orderName;
        public string OrderName
        {
            get { return _orderName; }
            set { SetField(ref this._orderName, value, "OrderName"); }
        }

        protected NorbeVio.Core.Helpers.Timer Timer { get; set; }
        protected TimersSummaryInfo TimersSummaryInfo { get; set; }

        /// <summary>
        /// Recomputed from the salary code manager on each read; no change notification is raised
        /// for these flags.
        /// </summary>
        public bool IsTravelTimerVisible => SalaryCodeManager.SalaryCodeExistsWithTravelTimerAllowed();
        public bool IsWorkTimerVisible => SalaryCodeManager.SalaryCodeExistsWithWorkTimerAllowed();
        public bool IsBreakTimerVisible => SalaryCodeManager.SalaryCodeExistsWithBreakTimerAllowed();

        #endregion

        protected AbstractTimersViewModel(
            MenuController menuController,
            ITimerManager timerManager,
            ISalaryCodeManager salaryCodeManager,
            IOrderManager orderManager)
            : base(menuController)
        {
            this._orderManager = orderManager;
            this.TimerManager = timerManager;
            this.SalaryCodeManager = salaryCodeManager;
        }

        /// <summary>
        /// ReloadTimersInfo must run before UpdateTimers so the first refresh sees the loaded
        /// summary. The direct call fills the texts before the first tick arrives.
        /// </summary>
        protected override Task OnInitializeAsync()
        {
            base.OnInitializeAsync();

            ReloadTimersInfo();
            UpdateTimers();
            Timer = new NorbeVio.Core.Helpers.Timer(TimeSpan.FromSeconds(1), UpdateTimers, true);
            Timer.Start();

            return Task.CompletedTask;
        }

        protected void ReloadTimersInfo()
        {
            // The summary is replaced on every call. OrderName is set only when there is an active
            // timer and its order is found, so otherwise it keeps its previous value.
            TimersSummaryInfo = this.TimerManager.GetTimersSummary();
            if (TimersSummaryInfo?.ActiveTimerInfo != null)
            {
                OrderModel order = _orderManager.GetOrderModel(TimersSummaryInfo.ActiveTimerInfo.OrderId);

                if (order != null)
                {
                    OrderName = TextFormatters.OrderCustomerFormatting(order.OrderNumber, order.Id, order.CustomerName);
                }
            }
        }

        /// <summary>
        /// Produces a blinking separator by switching format on each second. For an elapsed time of
        /// 1h05m, second 10 gives "01:05" and second 11 gives "01 05".
        /// </summary>
        protected string FormatElapsedTime(TimeSpan elapsed, DateTime now)
        {
            string resultFormat = null;

            if (now.Second % 2 == 0)
            {
                resultFormat = TimeFormatWithColon;
            }
            else
            {
                resultFormat = TimeFormatWithoutColon;
            }

            return elapsed.ToString(resultFormat);
        }

        /// <summary>
        /// Reloads the summary so timers changed on other screens are shown. The one-second Timer
        /// from initialization keeps running and picks up the new summary.
        /// </summary>
        protected override async Task OnReactivateAsync()
        {
            await base.OnReactivateAsync();

            ReloadTimersInfo();
        }

        private async Task ViewCurrentOrderExecute()
        {
            await OpenOrderMenu();
        }

        protected async Task OpenOrderMenu()
        {
            // Uses the order id of the active timer from the most recently loaded summary.
            var navigationData = new OrderMenuViewModel.OrderMenuParams(TimersSummaryInfo.ActiveTimerInfo.OrderId);
            await Navigation.NavigateToAsync<OrderMenuViewModel, OrderMenuViewModel.OrderMenuParams>(navigationData);
        }

        /// <summary>
        /// Disposing the Timer stops further UpdateTimers calls once the view model is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Timer?.Dispose();
            base.Dispose(disposing);
        }
    }
}
