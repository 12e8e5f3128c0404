/*
 * Drives the sync screen, the main-menu log-out, the sync postpone screen and the forced-log-out
 * screen through AppFixture. Each test then checks where JobScreen recorded the navigation going
 * and what ISharedPreferences holds afterwards. Every test gets a fresh AppFixture; the
 * constructor installs JobScreen and clears the confirmation and forced-log-out flags before any
 * screen runs. Tests that need data write Settings through UpdateSettings or insert rows through a
 * Controller first. The last test starts the SyncServer.dll stub as a child process on a free
 * loopback port and polls until the sync either navigates or shows its result.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.MainMenu;
using NorbeVio.Content.OrderList;
using NorbeVio.Content.SettingsConnections;
using NorbeVio.Content.Sync;
using NorbeVio.Content.SyncPostpone;
using NorbeVio.Content.Timer;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Sync.Enums;
using NorbeVio.Tests.Schema;
using NorbeVio.Tests.Support;
using Xunit;
using File = System.IO.File;
using Timer = NorbeVio.Dal.Models.Timer;

namespace NorbeVio.Tests.Jobs.SyncJobs
{
    /// <summary>
    /// Jobs 72 to 75 beyond the end-to-end sync: what the sync screen, the log-out and the
    /// recovery screens decide. A sync that reaches a server talks to stubs/SyncServer on this
    /// machine.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class SyncJobTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own fixture, and
        /// Dispose releases it.
        /// </summary>
        private readonly AppFixture _app = new AppFixture();
        /// <summary>
        /// Records navigation calls and dialogs; tests read Navigation.Last, Navigation.Calls and
        /// Dialog.Shown to see what a command did.
        /// </summary>
        private readonly JobScreen _screen;
        private readonly ISharedPreferences _preferences;

        public SyncJobTests()
        {
            // Installed first, before preferences are resolved or any screen is initialized.
            _screen = JobScreen.Install(_app);
            _preferences = _app.Resolve<ISharedPreferences>();
            // Set explicitly on every run, because SyncAfterAForcedLogOutLogsTheDeviceInAgain sets
            // IsForcefullyLoggedOut to true, and these flags can change which screen a sync or
            // log-out picks.
            _preferences.SyncConfirmationNeeded = false;
            _preferences.IsForcefullyLoggedOut = false;
            _preferences.IsForcefullyLoggedOutWarningDisplayed = false;
        }

        public void Dispose() => _app.Dispose();

        /// <summary>
        /// Read-modify-write of the settings record: fetch the current Settings, let the caller
        /// change fields, then write the whole object back, so fields the lambda leaves alone keep
        /// their stored values.
        /// </summary>
        private void UpdateSettings(Action<NorbeVio.Dal.Models.Settings> change)
        {
            var manager = _app.Resolve<ISettingsManager>();
            var settings = manager.GetSettings();
            change(settings);
            manager.UpdateSettings(settings);
        }

        [Fact]
        public async Task Job72_WithoutAServerAddressTheSyncScreenShowsTheFailureAndOpensConnections()
        {
            // With both addresses empty the sync has no server to try; the test asserts the
            // failure right after InitializeAsync, with no StartSync call.
            _preferences.SyncIpAddress1 = "";
            _preferences.SyncIpAddress2 = "";

            var screen = await _app.InitializeAsync<SyncViewModel, SyncViewModel.SyncParameters>(new SyncViewModel.SyncParameters(SyncType.TwoWay));

            Assert.True(screen.IsResultPanelVisible);
            Assert.Equal(SharedStrings.Sync_ConnectionFailed, screen.ResultMessage);
            Assert.Equal(typeof(SettingsConnectionsViewModel), _screen.Navigation.Last.ViewModel);
        }

        [Fact]
        public async Task Job73_AnUnlicensedDeviceStartsOnTheSyncScreen()
        {
            // NavigateToFirstPage is found by reflection on the App instance as a non-public
            // instance method and invoked with the flags true and false; the returned Task is
            // awaited before the recorded calls are read.
            await (Task)typeof(App).GetMethod("NavigateToFirstPage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_app.App, new object[] { true, false });

            // The last recorded call is the navigation the first-page logic made; its method name
            // and view model type are compared together as one tuple.
            var first = _screen.Navigation.Calls.Last();
            Assert.Equal(("InitializeAsync", typeof(SyncViewModel)), (first.Method, first.ViewModel));
            Assert.Equal(SyncType.TwoWay, ((SyncViewModel.SyncParameters)first.Context).SyncType);
        }

        [Fact]
        public async Task Job74_LogOutWithAStartedDayEndsTheDayThenSyncsTheLogOut()
        {
            // TMS on and an employee id that matches the inserted timers make the log-out see a
            // started day with a running work timer.
            UpdateSettings(s => { s.IdAns = 101; s.TMSSettings = (int)TmsSettings.On; });
            using (var controller = new Controller())
            {
                controller.Context.Insert(new Ordre { IdOrdre = 5001, Ordrenummer = "5001", Tilstand = OrderStatus.OrderStatusUnchangedTA, IdAns = 101 });
                // A StartDay timer marks the day as started, and the Work timer on order 5001 is
                // the one the end-day step has to close.
                controller.Context.Insert(new Timer { Type = NorbeVio.Dal.Models.TimerType.StartDay, StartDateTime = DateTime.Now.AddHours(-3), FR_Employee = 101 });
                controller.Context.Insert(new Timer { Type = NorbeVio.Dal.Models.TimerType.Work, StartDateTime = DateTime.Now.AddHours(-3), FR_Order = 5001, FR_Employee = 101 });
            }

            // With a started day, log-out first navigates to StartEndDayViewModel; its recorded
            // NavigationData is fed back into InitializeAsync so the end-day action runs as the
            // user would run it.
            await ((CustomCommand)_app.Resolve<MainMenuViewModel>().LocalLogOutCommand).ExecuteAwaitable(null);
            Assert.Equal(typeof(StartEndDayViewModel), _screen.Navigation.Last.ViewModel);
            var endDay = await _app.InitializeAsync<StartEndDayViewModel, StartEndDayViewModel.NavigationData>((StartEndDayViewModel.NavigationData)_screen.Navigation.Last.Context);
            await ((CustomCommand)endDay.DoActionCommand).ExecuteAwaitable(null);

            Assert.False(_app.Resolve<ITimerManager>().IsDayStarted());
            // Once the day has ended, the log-out sync replaces the navigation stack through
            // NavigateToRootAsync and carries SjekkVarenummer set to LogOut.
            Assert.Equal(("NavigateToRootAsync", typeof(SyncViewModel)), (_screen.Navigation.Last.Method, _screen.Navigation.Last.ViewModel));
            Assert.Equal("LogOut", ((SyncViewModel.SyncParameters)_screen.Navigation.Last.Context).SjekkVarenummer);
        }

        [Fact]
        public async Task LogOutWithoutTimersGoesStraightToAFullLogOutSync()
        {
            // No timers are inserted, so the log-out skips the end-day screen and opens a Full
            // sync rather than a TwoWay one.
            await ((CustomCommand)_app.Resolve<MainMenuViewModel>().LocalLogOutCommand).ExecuteAwaitable(null);

            var sync = (SyncViewModel.SyncParameters)_screen.Navigation.Last.Context;
            Assert.Equal((SyncType.Full, "LogOut"), (sync.SyncType, sync.SjekkVarenummer));
        }

        [Fact]
        public async Task Job75_PostponeKeepsTheChosenWaitAndRetrySyncsEverything()
        {
            var screen = await _app.InitializeAsync<SyncPostponeViewModel, NullContext>();
            // Index 2 is the third offered wait; the assertion below shows it maps to 60 minutes.
            screen.SelectedPostponeTime = screen.PostponeTimes[2];

            await ((CustomCommand)screen.PostponeCommand).ExecuteAwaitable(null);
            Assert.Equal(60, _preferences.SyncRetryPostponeMinutes);
            // The failed-sync notification start is stamped with the current time; the one-minute
            // window allows for the time the command took.
            Assert.InRange(_preferences.SyncFailedNotificationTimeStart, DateTime.Now.AddMinutes(-1), DateTime.Now);
            // Dialog.Shown records popup calls as strings, so closing is checked by prefix.
            Assert.Contains(_screen.Dialog.Shown, s => s.StartsWith("ClosePopupAsync"));

            // Retry from the same screen opens a sync of type DataAndImages.
            await ((CustomCommand)screen.RetryCommand).ExecuteAwaitable(null);
            Assert.Equal(SyncType.DataAndImages, ((SyncViewModel.SyncParameters)_screen.Navigation.Last.Context).SyncType);
        }

        [Fact]
        public async Task Job75_ForcedLogOutWarningIsMarkedShown()
        {
            // The view model is looked up by its full type name, and InitializeAsync is closed
            // over it at run time; the awaited Task's Result property then yields the screen
            // instance.
            var type = typeof(SyncViewModel).Assembly.GetType("NorbeVio.Content.MultipleDevicesLoggedOut.MultipleDevicesLoggedOutViewModel");
            var initialize = (Task)typeof(AppFixture).GetMethod(nameof(AppFixture.InitializeAsync)).MakeGenericMethod(type, typeof(NullContext)).Invoke(_app, new object[] { null });
            await initialize;
            var screen = initialize.GetType().GetProperty("Result").GetValue(initialize);

            await ((CustomCommand)type.GetProperty("OKCommand").GetValue(screen)).ExecuteAwaitable(null);

            Assert.True(_preferences.IsForcefullyLoggedOutWarningDisplayed);
        }

        [Fact]
        public async Task SyncAfterAForcedLogOutLogsTheDeviceInAgain()
        {
            // A new GUID folder for each run keeps the stub's data file apart from other runs.
            var folder = Path.Combine(Path.GetTempPath(), "NorbeVio.Tests", "SyncJobs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var data = Path.Combine(folder, "server.json");
            // Stub data: one company with employee 101, whose password and guid match the
            // preferences and settings set below, and order 5001 assigned to that employee.
            File.WriteAllText(data, @"{ ""companies"": [ { ""id"": 1, ""name"": ""Norbe Elektro AS"", ""settings"": {},
  ""employees"": [ { ""id"": 101, ""name"": ""Ola Nordmann"", ""password"": ""ola123"", ""guid"": ""G-101"" } ],
  ""tables"": { ""Ordre"": [ { ""IdOrdre"": 5001, ""IdAns"": 101, ""Tilstand"": 5, ""Ordrenummer"": ""5001"" } ] } } ] }");
            // Binding to port 0 lets the OS pick a free port; the listener is stopped right away
            // so the stub can bind that same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // Runs the stub through dotnet from the test output folder, with stdout redirected so
            // the test can wait for its ready line.
            using (var server = Process.Start(new ProcessStartInfo("dotnet")
            {
                ArgumentList = { Path.Combine(AppContext.BaseDirectory, "SyncServer.dll"), "--port", port.ToString(), "--data", data },
                RedirectStandardOutput = true,
                UseShellExecute = false
            }))
            {
                try
                {
                    // The stub's first output line must start with "listening on" before any sync
                    // is attempted.
                    Assert.StartsWith("listening on", server.StandardOutput.ReadLine());
                    // The rest of the output is drained in the background so a full stdout pipe
                    // cannot stall the stub.
                    _ = server.StandardOutput.ReadToEndAsync();
                    _preferences.SyncIpAddress1 = "127.0.0.1";
                    _preferences.SyncPort1 = port;
                    _preferences.SyncIpAddress2 = "";
                    _preferences.SyncPassword = "ola123";
                    // The forced-log-out flag is the state this test expects the sync to clear;
                    // the employee id and guid set just below match the stub's employee.
                    _preferences.IsForcefullyLoggedOut = true;
                    UpdateSettings(s => { s.IdAns = 101; s.AnsattGUID = "G-101"; });

                    var screen = await _app.InitializeAsync<SyncViewModel, SyncViewModel.SyncParameters>(new SyncViewModel.SyncParameters(SyncType.TwoWay));
                    // The outcome is detected by polling after StartSync: every 100 ms the loop
                    // checks for a root navigation or a visible result panel, and it gives up
                    // after 60 seconds.
                    await screen.StartSync();
                    var waited = Stopwatch.StartNew();
                    while (_screen.Navigation.Last.Method != "NavigateToRootAsync" && !screen.IsResultPanelVisible && waited.Elapsed < TimeSpan.FromSeconds(60))
                    {
                        await Task.Delay(100);
                    }

                    // ResultMessage is passed as the failure text, so a failed sync reports why it
                    // failed.
                    Assert.False(screen.IsResultPanelVisible, screen.ResultMessage);
                    Assert.Equal(typeof(OrderListViewModel), _screen.Navigation.Last.ViewModel);
                    Assert.False(_preferences.IsForcefullyLoggedOut);
                }
                finally
                {
                    // Kills the stub even when an assertion fails, so the server process does not
                    // outlive the test.
                    server.Kill();
                }
            }
        }
    }
}
