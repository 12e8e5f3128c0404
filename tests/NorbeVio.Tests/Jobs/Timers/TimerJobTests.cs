/*
 * Covers the TMS continuous timers of the work day: locking the day, starting it, starting work on
 * an order and ending the day into hours. The constructor seeds order 5001, salary code 1 and
 * employee 101 with TMS on and code 1 as the default work code. It also clears the sync password
 * and the timer unlock flag. Screens named only by their type name are reached through
 * InitializeInternalAsync and Command, which build the generic AppFixture.InitializeAsync call and
 * read properties by reflection. StartRunningDay inserts the StartDay and Work timer pair that the
 * end-day tests then close.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Timer;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Tests.Schema;
using NorbeVio.Tests.Support;
using Xunit;
using Timer = NorbeVio.Dal.Models.Timer;
using TimerType = NorbeVio.Dal.Models.TimerType;

namespace NorbeVio.Tests.Jobs.Timers
{
    /// <summary>
    /// Jobs 60 and 61: the continuous timers (TMS) of the work day.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class TimerJobTests : IDisposable
    {
        private readonly AppFixture _app = new AppFixture();
        private readonly JobScreen _screen;

        public TimerJobTests()
        {
            _screen = JobScreen.Install(_app);
            using (var controller = new Controller())
            {
                controller.Context.Insert(new Ordre { IdOrdre = 5001, Ordrenummer = "5001", Tilstand = OrderStatus.OrderStatusUnchangedTA, IdAns = 101, KundeNavn = "Hansen Bygg AS", StartDate = DateTime.Today });
                controller.Context.Insert(new LonnsArt { IdLonn = 1, Beskrivelse = "Arbeid", Innstillinger = SalaryCodeOptions.WorkTimerAllowed | SalaryCodeOptions.Maskineier });
            }
            UpdateSettings(s =>
            {
                s.IdAns = 101;
                s.TMSSettings = (int)TmsSettings.On;
                s.TMSDefaultSalCodeWork = 1;
            });
            var preferences = _app.Resolve<ISharedPreferences>();
            // An empty password and a false unlock flag start each test unlocked; only the lock
            // test sets a password.
            preferences.SyncPassword = "";
            preferences.IsUnlockedByTimer = false;
        }

        public void Dispose() => _app.Dispose();

        private void UpdateSettings(Action<NorbeVio.Dal.Models.Settings> change)
        {
            var manager = _app.Resolve<ISettingsManager>();
            var settings = manager.GetSettings();
            change(settings);
            manager.UpdateSettings(settings);
        }

        /// <summary>
        /// Finds the view model type by full name in the assembly of TimersViewModel and closes
        /// InitializeAsync over it and over the context's type, or over NullContext when context is
        /// null. The Task is awaited as a plain Task, and its Result is read by reflection and cast
        /// to ContentViewModel.
        /// </summary>
        private async Task<ContentViewModel> InitializeInternalAsync(string typeName, object context)
        {
            var type = typeof(TimersViewModel).Assembly.GetType(typeName);
            var method = typeof(AppFixture).GetMethod(nameof(AppFixture.InitializeAsync)).MakeGenericMethod(type, context?.GetType() ?? typeof(NullContext));
            var task = (Task)method.Invoke(_app, new[] { context });
            await task;
            return (ContentViewModel)task.GetType().GetProperty("Result").GetValue(task);
        }

        /// <summary>
        /// Reads a command property by name; a name the view model lacks ends in a
        /// NullReferenceException.
        /// </summary>
        private static ICommand Command(object viewModel, string name) => (ICommand)viewModel.GetType().GetProperty(name).GetValue(viewModel);

        /// <summary>
        /// Both rows get the same start, and RealStartDateTime matches it, so the day and its work
        /// timer begin together.
        /// </summary>
        private void StartRunningDay(DateTime workStarted)
        {
            using (var controller = new Controller())
            {
                controller.Context.Insert(new Timer { Type = TimerType.StartDay, StartDateTime = workStarted, FR_Employee = 101 });
                controller.Context.Insert(new Timer { Type = TimerType.Work, StartDateTime = workStarted, RealStartDateTime = workStarted, FR_Order = 5001, FR_SalaryCode = 1, FR_Employee = 101 });
            }
        }

        [Fact]
        public async Task Job60_LockedDayIsUnlockedOnlyByTheSyncPassword()
        {
            // The access restriction and the sync password are both in place before the screen is
            // created; unlocking then depends on matching that password.
            UpdateSettings(s => s.TMSRestrictAccessType = 2);
            var preferences = _app.Resolve<ISharedPreferences>();
            preferences.SyncPassword = "hemmelig";

            var screen = await InitializeInternalAsync("NorbeVio.Content.Timer.DayNotStartedViewModel", null);
            var unlock = Command(screen, "UnlockCommand");
            // A wrong password leaves UnlockCommand unable to execute; the exact sync password
            // enables it.
            screen.GetType().GetProperty("Password").SetValue(screen, "feil");
            Assert.False(unlock.CanExecute(null));
            screen.GetType().GetProperty("Password").SetValue(screen, "hemmelig");
            await ((CustomCommand)unlock).ExecuteAwaitable(null);

            Assert.False((bool)screen.GetType().GetProperty("IsLocked").GetValue(screen));
            // Unlocking is recorded in preferences as well as on the screen, and ITimerManager
            // then reports the day as not locked.
            Assert.True(preferences.IsUnlockedByTimer);
            Assert.False(_app.Resolve<ITimerManager>().IsLocked());
        }

        [Fact]
        public async Task Job60_StartDayStartsTheChosenTimerThenMarksTheDay()
        {
            // Gives the start-timer step order 5001 to work on; the active timer is later asserted
            // to be on that order.
            _app.Resolve<ISharedPreferences>().OrderListLastUsedOrderId = 5001;
            var day = await _app.InitializeAsync<StartEndDayViewModel, StartEndDayViewModel.NavigationData>(StartEndDayViewModel.NavigationData.StartDay());
            // No next action is chosen yet, so the command stays disabled until SelectedNextAction
            // is set.
            Assert.False(day.DoActionCommand.CanExecute(null));
            day.SelectedNextAction = day.NextActionsList.Single(a => a.Tag == NextAction.Work);
            await ((CustomCommand)day.DoActionCommand).ExecuteAwaitable(null);

            // The day screen navigates to StartTimerViewModel, whose recorded context is used to
            // initialize it. The timer is started there, and ReactivateAsync hands the result back
            // to the day screen. The day screen then marks the day started and makes
            // TimersViewModel the root.
            var start = await _app.InitializeAsync<StartTimerViewModel, StartTimerViewModel.NavigationData>((StartTimerViewModel.NavigationData)_screen.Navigation.Last.Context);
            await ((CustomCommand)start.StartTimerCommand).ExecuteAwaitable(null);
            await day.ReactivateAsync(new StartTimerViewModel.ScreenResult());

            var timers = _app.Resolve<ITimerManager>();
            Assert.True(timers.IsDayStarted());
            Assert.Equal((NorbeVio.Bll.Interfaces.TimerType.Work, 5001), (timers.GetActiveTimerInfo().Timer, timers.GetActiveTimerInfo().OrderId));
            using (var controller = new Controller())
            {
                Assert.Contains(controller.Context.Table<TimerEvent>().ToList(), e => e.TimerEventType == TimerEventType.StartDay);
            }
            Assert.Equal(("NavigateToRootAsync", typeof(TimersViewModel)), (_screen.Navigation.Last.Method, _screen.Navigation.Last.ViewModel));
        }

        [Fact]
        public async Task Job60_EndDayClosesTheRunningTimerIntoHoursAndRemovesTheDay()
        {
            // Two hours before now, so the closed timer should yield 2.0 hours.
            var started = DateTime.Now.AddHours(-2);
            StartRunningDay(started);

            var screen = await _app.InitializeAsync<StartEndDayViewModel, StartEndDayViewModel.NavigationData>(
                StartEndDayViewModel.NavigationData.EndDay(logOut: false, fullSyncAfterEndDay: false));
            Assert.True(screen.DoActionCommand.CanExecute(null));
            await ((CustomCommand)screen.DoActionCommand).ExecuteAwaitable(null);

            using (var controller = new Controller())
            {
                Assert.Empty(controller.Context.Table<Timer>().ToList());
                var hours = Assert.Single(controller.Context.Table<TidAnnet>().ToList());
                Assert.Equal((5001, 1, 101), (hours.Ordrenummer, hours.IdLonn, hours.IdAns));
                // Compared to one decimal place, so the seconds between inserting the rows and
                // ending the day do not matter.
                Assert.Equal(2.0, hours.Antall, 1);
                Assert.Contains(controller.Context.Table<TimerEvent>().ToList(), e => e.TimerEventType == TimerEventType.EndDay);
            }
            Assert.Equal("NavigateBackAsync", _screen.Navigation.Last.Method);
            Assert.True(((StartEndDayViewModel.ScreenResult)_screen.Navigation.Last.Context).DayEnded);
        }

        [Fact]
        public async Task Job61_StartingWorkTimerOnAnOrderRecordsTheTimerAndItsEvent()
        {
            var screen = await _app.InitializeAsync<StartTimerViewModel, StartTimerViewModel.NavigationData>(
                StartTimerViewModel.NavigationData.CreateForOrderList(5001, null, NextAction.Work));
            // Salary code 1 is preselected from TMSDefaultSalCodeWork.
            Assert.Equal(1, screen.SelectedSalaryCode?.Id);
            await ((CustomCommand)screen.StartTimerCommand).ExecuteAwaitable(null);

            using (var controller = new Controller())
            {
                var timer = Assert.Single(controller.Context.Table<Timer>().ToList());
                // The timer row copies the customer name from order 5001.
                Assert.Equal((TimerType.Work, 5001, 1, "Hansen Bygg AS"), (timer.Type, timer.FR_Order, timer.FR_SalaryCode, timer.KundeNavn));
                Assert.Contains(controller.Context.Table<TimerEvent>().ToList(), e => e.FR_Order == 5001 && e.TimerEventType == TimerEventType.StartWork);
            }
            // Starting the timer also records 5001 as the last used order.
            Assert.Equal(5001, _app.Resolve<ISharedPreferences>().OrderListLastUsedOrderId);
            Assert.Equal("NavigateBackAsync", _screen.Navigation.Last.Method);
        }

        [Fact]
        public async Task EndingTheDayInTheMinuteTheTimerStartedMovesTheEndOneMinuteLater()
        {
            // Now truncated to the whole minute; for example, 10:15:37 becomes 10:15:00.
            var started = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, 0);
            StartRunningDay(started);

            // Ending 10 seconds later, at 10:15:10 in that example, falls in the same minute as
            // the start; the EndDay event is expected at 10:16:00, one minute after the start.
            _app.Resolve<ITimerManager>().EndDay(new StartEndDayInfo(started.AddSeconds(10), 0, null, null));

            using (var controller = new Controller())
            {
                var end = Assert.Single(controller.Context.Table<TimerEvent>().ToList(), e => e.TimerEventType == TimerEventType.EndDay);
                Assert.Equal(started.AddMinutes(1), end.DateDateTime);
            }
        }
    }
}
