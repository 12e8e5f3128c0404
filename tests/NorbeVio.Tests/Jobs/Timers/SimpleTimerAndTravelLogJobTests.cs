/*
 * Exercises the simple start/stop timer screens and the travel-log entry point against the shared
 * test database. The constructor inserts order 5001 and salary code 1, which allows work timers.
 * It then makes employee 101, with default work code 1, the current user in Settings. Most tests
 * drive a screen's command and then either read the Timer and TidAnnet tables through a fresh
 * Controller or check the next navigation that JobScreen recorded. The last test only checks the
 * URI that GuardUriBuilder builds for a login, with no network call.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.MainMenu;
using NorbeVio.Content.Shared;
using NorbeVio.Content.SimpleTimers;
using NorbeVio.Content.TravelLog;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Service;
using NorbeVio.Tests.Schema;
using NorbeVio.Tests.Support;
using Xunit;
using Timer = NorbeVio.Dal.Models.Timer;
using TimerType = NorbeVio.Bll.Interfaces.TimerType;

namespace NorbeVio.Tests.Jobs.Timers
{
    /// <summary>
    /// Job 62 (simple start/stop timers outside TMS mode) and job 63 (travel log). The Guard
    /// travel-log API itself is an outside host and is not called.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class SimpleTimerAndTravelLogJobTests : IDisposable
    {
        private readonly AppFixture _app = new AppFixture();
        private readonly JobScreen _screen;

        public SimpleTimerAndTravelLogJobTests()
        {
            _screen = JobScreen.Install(_app);
            using (var controller = new Controller())
            {
                controller.Context.Insert(new Ordre { IdOrdre = 5001, Ordrenummer = "5001", Tilstand = OrderStatus.OrderStatusUnchangedTA, IdAns = 101, KundeNavn = "Hansen Bygg AS", StartDate = DateTime.Today });
                controller.Context.Insert(new LonnsArt { IdLonn = 1, Beskrivelse = "Arbeid", Innstillinger = SalaryCodeOptions.WorkTimerAllowed | SalaryCodeOptions.Maskineier });
            }
            var manager = _app.Resolve<ISettingsManager>();
            var settings = manager.GetSettings();
            settings.IdAns = 101;
            // Default work salary code 1 is the value a newly started work timer is expected to
            // carry as FR_SalaryCode.
            settings.TMSDefaultSalCodeWork = 1;
            manager.UpdateSettings(settings);
        }

        public void Dispose() => _app.Dispose();

        [Fact]
        public async Task Job62_StartingWorkOnAnOrderRecordsARunningTimer()
        {
            // Start-mode data for a work timer; OrderId ties it to order 5001 from the
            // constructor.
            var navigation = SimpleTimersStartStopViewModel.NavigationData.Start(TimerType.Work);
            navigation.OrderId = 5001;
            var screen = await _app.InitializeAsync<SimpleTimersStartStopViewModel, SimpleTimersStartStopViewModel.NavigationData>(navigation);
            Assert.True(screen.DoActionCommand.CanExecute(null));
            await ((CustomCommand)screen.DoActionCommand).ExecuteAwaitable(null);

            using (var controller = new Controller())
            {
                // Exactly one timer row exists, and it is still running because StopDateTime is
                // null.
                var timer = Assert.Single(controller.Context.Table<Timer>().ToList());
                Assert.Equal((NorbeVio.Dal.Models.TimerType.Work, 5001, 1, 101), (timer.Type, timer.FR_Order, timer.FR_SalaryCode, timer.FR_Employee));
                Assert.Null(timer.StopDateTime);
            }
            // The screen navigates away with a ScreenResult in its context that reports the mode
            // and timer type it handled.
            var result = (SimpleTimersStartStopViewModel.ScreenResult)_screen.Navigation.Last.Context;
            Assert.Equal((SimpleTimersStartStopViewModel.ViewMode.Start, TimerType.Work), (result.Mode, result.TimerType));
        }

        [Fact]
        public async Task StoppingTheWorkTimerWritesItsHoursOnTheOrder()
        {
            using (var controller = new Controller())
            {
                // A work timer that began 90 minutes ago, so stopping it should yield 1.5 hours.
                controller.Context.Insert(new Timer { Type = NorbeVio.Dal.Models.TimerType.Work, StartDateTime = DateTime.Now.AddMinutes(-90), RealStartDateTime = DateTime.Now.AddMinutes(-90), FR_Order = 5001, FR_SalaryCode = 1, FR_Employee = 101 });
            }
            // The stop screen takes the active timer info, so it is read from ITimerManager only
            // after the row has been inserted.
            var running = _app.Resolve<ITimerManager>().GetActiveTimerInfo();
            var screen = await _app.InitializeAsync<SimpleTimersStartStopViewModel, SimpleTimersStartStopViewModel.NavigationData>(
                SimpleTimersStartStopViewModel.NavigationData.Stop(TimerType.Work, running));
            // Binds the screen to its resolved view on the main thread before the stop command
            // runs.
            _app.OnMainThread(() => _app.Container.ResolveViewFor(typeof(SimpleTimersStartStopViewModel)).BindingContext = screen);
            Assert.True(screen.DoActionCommand.CanExecute(null));
            await ((CustomCommand)screen.DoActionCommand).ExecuteAwaitable(null);

            using (var controller = new Controller())
            {
                Assert.Empty(controller.Context.Table<Timer>().ToList());
                var hours = Assert.Single(controller.Context.Table<TidAnnet>().ToList());
                Assert.Equal((5001, 1, 101), (hours.Ordrenummer, hours.IdLonn, hours.IdAns));
                // Compared to one decimal place: 90 minutes gives 1.5, so the few seconds the test
                // itself takes do not change the result.
                Assert.Equal(1.5, hours.Antall, 1);
            }
        }

        [Fact]
        public async Task WithoutOverlapARunningWorkTimerMustBeStoppedBeforeTravelStarts()
        {
            using (var controller = new Controller())
            {
                // A work timer already running on order 5001 before the timers screen opens.
                controller.Context.Insert(new Timer { Type = NorbeVio.Dal.Models.TimerType.Work, StartDateTime = DateTime.Now.AddHours(-1), FR_Order = 5001, FR_SalaryCode = 1, FR_Employee = 101 });
            }
            var screen = await _app.InitializeAsync<SimpleTimersViewModel, SimpleTimersViewModel.NavigationData>(SimpleTimersViewModel.NavigationData.WithOrder(true, 5001, 0));

            // Instead of starting travel, the command is expected to open the start/stop screen in
            // Stop mode for the running Work timer.
            await ((CustomCommand)screen.TravelTimeCommand).ExecuteAwaitable(null);

            Assert.Equal(typeof(SimpleTimersStartStopViewModel), _screen.Navigation.Last.ViewModel);
            var stop = (SimpleTimersStartStopViewModel.NavigationData)_screen.Navigation.Last.Context;
            Assert.Equal((SimpleTimersStartStopViewModel.ViewMode.Stop, TimerType.Work), (stop.Mode, stop.StoppingTimerType.Timer));
        }

        [Fact]
        public async Task Job63_TravelLogOpensWithTheCredentialsTheOfficeSynced()
        {
            var preferences = _app.Resolve<ISharedPreferences>();
            // Local travel-log credentials are emptied so any values found afterwards can only
            // have come from Settings.
            preferences.TravelLogUser = "";
            preferences.TravelLogPassword = "";
            var manager = _app.Resolve<ISettingsManager>();
            var settings = manager.GetSettings();
            settings.ABAXUserID = "ola";
            settings.ABAXPassword = "abax-pw";
            manager.UpdateSettings(settings);

            // Tapping the travel-log menu item copies the Settings credentials into preferences
            // and makes the travel-log screen the new root.
            await _app.Resolve<MainMenuViewModel>().MenuItemTappedCommand.ExecuteAwaitable(new MenuItemViewModel(MenuItemModelId.TravelLog));

            Assert.Equal(("NavigateToRootAsync", typeof(TravelLogMainViewModel)), (_screen.Navigation.Last.Method, _screen.Navigation.Last.ViewModel));
            Assert.Equal(("ola", "abax-pw"), (preferences.TravelLogUser, preferences.TravelLogPassword));
        }

        [Fact]
        public void TravelLogLoginEscapesTheCredentialsUnderTheVersionedBase()
        {
            // Worked example: "&" becomes %26, "@" becomes %40 and the space becomes %20, so these
            // characters cannot split the query string; 42 is passed as the customer parameter.
            var uri = GuardUriBuilder.Login("ola&co", "p@ss word", 42);

            Assert.Equal("https://api.guardsystems.com/v1.9/login?username=ola%26co&password=p%40ss%20word&customer=42", uri.AbsoluteUri);
        }
    }
}
