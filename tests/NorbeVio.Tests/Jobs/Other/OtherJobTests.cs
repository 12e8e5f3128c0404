/*
 * Drives the my-task form, the event reminder popup, files shared into the app and the migration
 * from an old client. Each test runs against a fresh fixture whose navigation and dialogs are
 * recorded. The constructor seeds order 5001 for employee 101 and makes 101 the current user, and
 * the task test relies on this. LayoutNavigator swaps the registered navigation service for a
 * proxy that also supplies a dummy layout model. It puts that proxy straight into the Unity
 * container and reruns ContentViewModel's static setup, so the content view models use it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Events.EventNotification;
using NorbeVio.Content.MigrateFromOldClient;
using NorbeVio.Content.MyTasks;
using NorbeVio.Core.Composition;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.ExternalFileReceiver;
using NorbeVio.Tests.Schema;
using NorbeVio.Tests.Support;
using Unity;
using Xunit;
using File = System.IO.File;

namespace NorbeVio.Tests.Jobs.Other
{
    /// <summary>
    /// Jobs 76, 77, 79 and 80: my tasks, event reminders, files shared from other apps and the
    /// migration from the old client.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class OtherJobTests : IDisposable
    {
        private readonly AppFixture _app = new AppFixture();
        /// <summary>
        /// Records the navigation calls and dialog texts that the tests assert on.
        /// </summary>
        private readonly JobScreen _screen;

        public OtherJobTests()
        {
            _screen = JobScreen.Install(_app);
            using (var controller = new Controller())
            {
                // Order 5001 belongs to employee 101 and starts today.
                controller.Context.Insert(new Ordre { IdOrdre = 5001, Ordrenummer = "5001", Tilstand = OrderStatus.OrderStatusUnchangedTA, IdAns = 101, KundeNavn = "Hansen Bygg AS", RealStartDate = DateTime.Today });
                controller.Context.Insert(new Ansatte { IdAns = 101, Navn = "Ola Nordmann" });
            }
            var manager = _app.Resolve<ISettingsManager>();
            var settings = manager.GetSettings();
            // Making 101 the current employee is why a saved task is expected to carry EmployeeId
            // 101.
            settings.IdAns = 101;
            manager.UpdateSettings(settings);
        }

        public void Dispose() => _app.Dispose();

        /// <summary>
        /// JobScreen's navigation with a layout behind it, for services that hide the main menu.
        /// </summary>
        public class LayoutNavigator : JobScreen.Navigator
        {
            /// <summary>
            /// A proxy that stands in for the layout view model, returned whenever the navigator's
            /// Model getter is called.
            /// </summary>
            private readonly ILayoutViewModel _layout = Create<ILayoutViewModel, Layout>();

            public static LayoutNavigator Install(AppFixture app, JobScreen screen)
            {
                // Create returns a proxy type that implements INavigationService and routes every
                // call to Invoke. The cast goes through object to reach the proxy class.
                var navigation = (LayoutNavigator)(object)Create<INavigationService, LayoutNavigator>();
                // Takes the Unity container out of the wrapper's private field and registers the
                // instance directly, so later Resolve calls return this navigator.
                var unity = (UnityContainer)typeof(UnityContainerWrapper).GetField("_container", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(app.Container);
                unity.RegisterInstance<INavigationService>((INavigationService)(object)navigation);
                // Reruns ContentViewModel's private static setup with this navigator, the recorded
                // dialog service and the messenger, so its static references point at the new
                // navigator.
                typeof(ContentViewModel).GetMethod("StaticInitialize", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { navigation, screen.Dialog, app.Resolve<IMessenger>() });
                return navigation;
            }

            /// <summary>
            /// "get_Model" is the compiled getter of the Model property. Every other call falls
            /// through to the recording base.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args) =>
                method.Name == "get_Model" ? _layout : base.Invoke(method, args);

            public class Layout : DispatchProxy
            {
                /// <summary>
                /// Value-type members get a default instance, for example false for bool or 0 for
                /// int, and all other members get null. Void is excluded because it counts as a
                /// value type but Activator.CreateInstance cannot create it.
                /// </summary>
                protected override object Invoke(MethodInfo method, object[] args) =>
                    method.ReturnType.IsValueType && method.ReturnType != typeof(void) ? Activator.CreateInstance(method.ReturnType) : null;
            }
        }

        [Fact]
        public async Task Job76_NewTaskOnAnOrderIsSavedForTheMachineOwner()
        {
            // The task runs tomorrow from 08:00 to 10:00 and is linked to order 5001.
            var start = DateTime.Today.AddDays(1).AddHours(8);
            var form = await _app.InitializeAsync<MyTaskFormViewModel, MyTaskFormViewModel.NavigationData>(
                new MyTaskFormViewModel.NavigationData(null, 5001, MyTaskFormViewModel.NavigationData.ViewMode.Add, true, start, start.AddHours(2)));
            form.Subject = "Montere lamper";

            // OkCommand is cast to CustomCommand so the test can await the whole save.
            await ((CustomCommand)form.OkCommand).ExecuteAwaitable(null);

            var task = Assert.Single(_app.Resolve<IAppointmentManager>().GetAll());
            Assert.Equal((5001, "Montere lamper", start, start.AddHours(2), 101), (task.OrderId, task.Subject, task.StartDate, task.FinishDate, task.EmployeeId));
            // New tasks are stored with the New change flag.
            Assert.Equal(AppointmentChangeFlag.New, task.ChangeFlag);
            // After saving, the form leaves through NavigateBackAsync.
            Assert.Equal("NavigateBackAsync", _screen.Navigation.Last.Method);
        }

        [Fact]
        public async Task TaskThatEndsWhenItStartsCannotBeSaved()
        {
            var start = DateTime.Today.AddDays(1).AddHours(8);
            // Only the start is passed here, and the test expects the OK command to stay disabled,
            // as the test name describes for a task that ends when it starts.
            var form = await _app.InitializeAsync<MyTaskFormViewModel, MyTaskFormViewModel.NavigationData>(
                new MyTaskFormViewModel.NavigationData(null, 5001, MyTaskFormViewModel.NavigationData.ViewMode.Add, true, start));

            Assert.False(form.OkCommand.CanExecute(null));
        }

        [Fact]
        public async Task Job77_PostponedReminderComesBackAfterTheChosenTime()
        {
            using (var controller = new Controller())
            {
                controller.Context.Insert(new OrderEvent { ID_OrderEvent = 1, FR_Order = 5001, EventName = "Service" });
                // The reminder was due 20 minutes ago and is currently being displayed.
                controller.Context.Insert(new LocalNotification { Id = 1, EventId = 1, NotificationDateTime = DateTime.Now.AddMinutes(-20), State = NotificationState.Displaying });
            }
            var popup = await _app.InitializeAsync<EventNotificationViewModel, EventNotificationViewModel.NavigationData>(
                new EventNotificationViewModel.NavigationData(_app.Resolve<ILocalNotificationManager>().GetById(1)));
            Assert.Equal("Service", popup.EventName);
            // Picks the second entry of the postpone choices offered by the popup.
            popup.SelectedPostponeTime = popup.PostponeTimes[1];

            await ((CustomCommand)popup.PostponeCommand).ExecuteAwaitable(null);

            var notification = _app.Resolve<ILocalNotificationManager>().GetById(1);
            Assert.Equal(NotificationState.Postponed, notification.State);
            // The range spans one minute to allow for time passing while the test runs.
            Assert.InRange(notification.NotificationDateTime + notification.PostponedTime, DateTime.Now.AddMinutes(14), DateTime.Now.AddMinutes(15));
            // The chosen postpone option is remembered for next time under id 1.
            Assert.Equal(1, _app.Resolve<ISharedPreferences>().LastUsedEventPostponeId);
            // StartsWith is used because the recorded dialog text contains more than the call
            // name.
            Assert.Contains(_screen.Dialog.Shown, s => s.StartsWith("ClosePopupAsync"));
        }

        [Fact]
        public async Task Job79_SharedFileWithoutAFileTypeIsRefused()
        {
            // Sharing files needs a navigator that can hand out a layout model.
            LayoutNavigator.Install(_app, _screen);
            var manager = _app.Resolve<ISettingsManager>();
            var settings = manager.GetSettings();
            // Setting IdKl is what gets past the licence refusal that the unlicensed test below
            // hits.
            settings.IdKl = 7;
            manager.UpdateSettings(settings);

            // The path has no extension, so no file type can be found and the file is refused.
            await _app.App.ProcessExternalFiles(new[] { new ExternalFile { Path = "/sdcard/Download/notat" } });

            // Exactly one dialog is expected, and it must be the unsupported-file message.
            Assert.Equal(new[] { "ShowMessage: " + SharedStrings.Share_UnsupportedFile }, _screen.Dialog.Shown);
        }

        [Fact]
        public async Task SharedFilesAreRefusedOnAnUnlicensedDevice()
        {
            // Without IdKl the licence check refuses the file before its type is considered.
            await _app.App.ProcessExternalFiles(new[] { new ExternalFile { Path = "/sdcard/Download/tegning.pdf" } });

            Assert.Equal(new[] { "ShowMessage: " + SharedStrings.Share_MustHaveLicense }, _screen.Dialog.Shown);
        }

        [Fact]
        public async Task Job80_FailedMigrationKeepsTheDataAndRemovesTheOldFiles()
        {
            // A unique temporary folder keeps runs from sharing old files.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "NorbeVio.Tests", "Migrate-" + Guid.NewGuid().ToString("N"))).FullName;
            var oldDatabase = Path.Combine(folder, "old.sqlite");
            var oldSettings = Path.Combine(folder, "settings.xml");
            using (var old = new SQLite.SQLiteConnection(oldDatabase))
            {
                // The old database holds only a one-column Kunde table, which the expected result
                // says the migration cannot use.
                old.Execute("CREATE TABLE Kunde (KundeNummer integer)");
            }
            File.WriteAllText(oldSettings, "<map />");
            using (var controller = new Controller())
            {
                // A customer already in the current database, which must survive the failed
                // migration.
                controller.Context.Insert(new Kunde { KundeNummer = 1001, KundeNavn = "Hansen Bygg AS" });
            }

            var screen = await _app.InitializeAsync<MigrateFromOldClientViewModel, MigrateFromOldClientViewModel.NavigationData>(
                new MigrateFromOldClientViewModel.NavigationData(oldDatabase, oldSettings));
            // The migration finishes on its own, so the test polls every 100 ms for at most 300
            // rounds, about 30 seconds.
            for (var waited = 0; !screen.Finished && waited < 300; waited++)
            {
                await Task.Delay(100);
            }

            Assert.True(screen.FinishedWithNoSuccess);
            Assert.StartsWith(SharedStrings.MigrationFailed, screen.ResultText);
            // Both old files are expected to be deleted even though the migration failed.
            Assert.False(File.Exists(oldDatabase) || File.Exists(oldSettings));
            using (var controller = new Controller())
            {
                // The single existing customer is still there, so nothing was wiped or duplicated.
                Assert.Single(controller.Context.Table<Kunde>().ToList());
            }
        }
    }
}
