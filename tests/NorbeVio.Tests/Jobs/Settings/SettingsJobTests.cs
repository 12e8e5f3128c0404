/*
 * Opens the settings screens' view models and checks that what is set on them lands in settings,
 * local settings, shared preferences or the database. Besides JobScreen, the constructor installs
 * PopupDialogs so that a screen's popups can be reached. It also seeds salary code 1 and customer
 * 1001, and puts employee id 101 in settings. Several screens store a value as soon as a property
 * is set, so those tests set properties and then reopen the screen or read the stored value.
 * Confirmations are answered by queueing yes before the command runs.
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
using NorbeVio.Content.QuickList;
using NorbeVio.Content.SettingsBasicData;
using NorbeVio.Content.SettingsConnections;
using NorbeVio.Content.SettingsEmail;
using NorbeVio.Content.SettingsOrder;
using NorbeVio.Content.SettingsPicture;
using NorbeVio.Content.SettingsStoreAndOrdering;
using NorbeVio.Content.SettingsSystemTools;
using NorbeVio.Content.Sync;
using NorbeVio.Core.Composition;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Sync.Enums;
using NorbeVio.Tests.Schema;
using NorbeVio.Tests.Support;
using Unity;
using Xunit;

namespace NorbeVio.Tests.Jobs.SettingsJobs
{
    /// <summary>
    /// Jobs 64 to 71: the settings screens of the main menu.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class SettingsJobTests : IDisposable
    {
        private readonly AppFixture _app = new AppFixture();
        private readonly JobScreen _screen;
        /// <summary>
        /// Replaces the JobScreen dialog service so that popup contexts can be read. Answers are
        /// queued on it.
        /// </summary>
        private readonly PopupDialogs _dialog;

        public SettingsJobTests()
        {
            _screen = JobScreen.Install(_app);
            // Must follow JobScreen.Install, because it registers itself as the dialog service and
            // hands the screen's navigation to the view models.
            _dialog = PopupDialogs.Install(_app, _screen);
            using (var controller = new Controller())
            {
                controller.Context.Insert(new LonnsArt { IdLonn = 1, Beskrivelse = "Arbeid", Innstillinger = SalaryCodeOptions.Maskineier });
                controller.Context.Insert(new Kunde { KundeNummer = 1001, KundeNavn = "Hansen Bygg AS" });
            }
            UpdateSettings(s => s.IdAns = 101);
        }

        public void Dispose() => _app.Dispose();

        /// <summary>
        /// A tap runs on the main thread, whose context brings awaits back to it (the Dal's lock
        /// belongs to the thread that took it).
        /// </summary>
        private static Task Tap(System.Windows.Input.ICommand command) =>
            Xamarin.Forms.Device.InvokeOnMainThreadAsync(() => ((CustomCommand)command).ExecuteAwaitable(null));

        /// <summary>
        /// Reads the whole settings object, applies the change and writes the object back, so
        /// fields the change does not touch keep their values.
        /// </summary>
        private void UpdateSettings(Action<NorbeVio.Dal.Models.Settings> change)
        {
            var manager = _app.Resolve<ISettingsManager>();
            var settings = manager.GetSettings();
            change(settings);
            manager.UpdateSettings(settings);
        }

        /// <summary>
        /// The dialogs of JobScreen, also keeping the context each popup was opened with.
        /// </summary>
        public class PopupDialogs : JobScreen.Dialogs
        {
            public List<object> Popups { get; } = new List<object>();

            public static PopupDialogs Install(AppFixture app, JobScreen screen)
            {
                // Create returns the object typed as IDialogService. The cast through object
                // reaches the PopupDialogs instance and its Popups list.
                var dialog = (PopupDialogs)(object)Create<IDialogService, PopupDialogs>();
                // Unity's container is a private field of the wrapper, and the instance registered
                // on it is what later resolves of IDialogService receive.
                var unity = (UnityContainer)typeof(UnityContainerWrapper).GetField("_container", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(app.Container);
                unity.RegisterInstance<IDialogService>((IDialogService)(object)dialog);
                // The private static initializer gives ContentViewModel this navigation, this
                // dialog service and the messenger, so screens opened afterwards use them.
                typeof(ContentViewModel).GetMethod("StaticInitialize", BindingFlags.NonPublic | BindingFlags.Static)
                    .Invoke(null, new object[] { screen.Navigation, dialog, app.Resolve<IMessenger>() });
                return dialog;
            }

            protected override object Invoke(MethodInfo method, object[] args)
            {
                // The first argument of ShowPopupAsync is the popup's context, which is kept in
                // call order. The call is then passed to the base unchanged.
                if (method.Name == nameof(IDialogService.ShowPopupAsync))
                    Popups.Add(args[0]);
                return base.Invoke(method, args);
            }
        }

        [Fact]
        public async Task Job64_ConnectionsUnlockWithTheSyncPasswordAndStoreTheServer()
        {
            UpdateSettings(s => s.SyncPassword = "abc");
            var screen = await _app.InitializeAsync<SettingsConnectionsViewModel, NullContext>();
            Assert.False(screen.IsUnlocked);

            // The only custom navigation bar button opens the password popup, whose parameters
            // hold the callback for the entered password.
            await ((CustomCommand)screen.NavigationBarVM.CustomButtons.Single().Command).ExecuteAwaitable(null);
            var password = (PasswordParameters)_dialog.Popups.Last();
            // A wrong password leaves the screen locked, and only the stored SyncPassword unlocks
            // it.
            await password.PasswordEntered("wrong");
            Assert.False(screen.IsUnlocked);
            await password.PasswordEntered("abc");
            Assert.True(screen.IsUnlocked);

            // There is no save command: setting the address and port writes them straight into the
            // shared preferences as the first sync server.
            screen.MainServerAddress = "127.0.0.1";
            screen.MainServerPort = 1301;
            var preferences = _app.Resolve<ISharedPreferences>();
            Assert.Equal(("127.0.0.1", 1301), (preferences.SyncIpAddress1, preferences.SyncPort1));
        }

        [Fact]
        public async Task Job65_EmailUsesTheSmtpServerEnteredOnTheScreen()
        {
            var screen = await _app.InitializeAsync<SettingsEmailViewModel, NullContext>();
            // Choosing SMTP takes two steps: checking its radio button and selecting it as the
            // type.
            screen.SmtpRadioButtonModel.Checked = true;
            screen.SelectedPurchaseOrderType = screen.SmtpRadioButtonModel;
            screen.IsDefaultCredential = false;
            screen.SmtpAddress = "localhost";
            screen.SmtpPort = 2525;
            screen.UserId = "ola";

            // Reopening the screen reads the values back, which shows they were stored and not
            // only held by the first instance.
            var reopened = await _app.InitializeAsync<SettingsEmailViewModel, NullContext>();
            Assert.True(_app.Resolve<ISharedPreferences>().IsSmtpActive);
            Assert.False(reopened.EmailClientRadioButtonModel.Checked);
            Assert.Equal(("localhost", 2525, "ola"), (reopened.SmtpAddress, reopened.SmtpPort, reopened.UserId));
        }

        [Fact]
        public async Task Job66_OrderDefaultsStoreTheCostElementAndTimeInterval()
        {
            var screen = await _app.InitializeAsync<SettingsOrderViewModel, NullContext>();
            Assert.Contains(screen.SalaryCodes, s => s.Id == 1);

            // Salary code 1 is offered because the constructor inserted it. Choosing it and the 15
            // interval stores both in local settings at once.
            screen.DefaultCostElement = screen.SalaryCodes.First(s => s.Id == 1);
            screen.SelectedTimeInterval = screen.TimeIntervals.First(t => t.Id == 15);

            var local = _app.Resolve<ISettingsManager>().GetSettingsLocal();
            Assert.Equal((1, 15), (local.StandardLonnsart, local.TidIntervall));
        }

        [Fact]
        public async Task Job67_NewQuicklistIsCreatedAndACopyTakesItsItems()
        {
            var add = await _app.InitializeAsync<QuickListEditViewModel, QuickListEditViewModel.NavigationData>(
                new QuickListEditViewModel.NavigationData(QuickListEditViewModel.NavigationData.ViewMode.Add, 0));
            add.QuickListName = "Lampe";
            await ((CustomCommand)add.SubmitCommand).ExecuteAwaitable(null);
            var manager = _app.Resolve<IQuicklistManager>();
            var created = Assert.Single(manager.GetAllQuicklists());
            Assert.Equal("Lampe", created.Name);
            using (var controller = new Controller())
            {
                // One item is put on the new list directly so that the copy has something to take.
                controller.Context.Insert(new QuickListItem { FR_QuickList = created.IdQuickList, Quantity = 2 });
            }

            // Copy mode takes the source list's id, and submit must be allowed without the name
            // being changed.
            var copy = await _app.InitializeAsync<QuickListEditViewModel, QuickListEditViewModel.NavigationData>(
                new QuickListEditViewModel.NavigationData(QuickListEditViewModel.NavigationData.ViewMode.Copy, created.IdQuickList));
            Assert.True(copy.SubmitCommand.CanExecute(null));
            await ((CustomCommand)copy.SubmitCommand).ExecuteAwaitable(null);

            var copied = Assert.Single(manager.GetAllQuicklists(), q => q.IdQuickList != created.IdQuickList);
            using (var controller = new Controller())
            {
                // Each list must end with exactly one item: the copy has its own, and the original
                // keeps its one.
                Assert.Single(controller.Context.Table<QuickListItem>().ToList(), i => i.FR_QuickList == copied.IdQuickList);
                Assert.Single(controller.Context.Table<QuickListItem>().ToList(), i => i.FR_QuickList == created.IdQuickList);
            }
        }

        [Fact]
        public async Task QuicklistNameTakenByAnotherListIsRefused()
        {
            // A list with this name already exists, so typing the same name must disable submit.
            _app.Resolve<IQuicklistManager>().CreateQuicklist(new QuicklistModel { Name = "Lampe" }, 0);
            var add = await _app.InitializeAsync<QuickListEditViewModel, QuickListEditViewModel.NavigationData>(
                new QuickListEditViewModel.NavigationData(QuickListEditViewModel.NavigationData.ViewMode.Add, 0));

            add.QuickListName = "Lampe";

            Assert.False(add.SubmitCommand.CanExecute(null));
        }

        [Fact]
        public async Task Job68_ReplacingAllStoreContentFlagsTheStoreAndSyncsTheWorkConfiguration()
        {
            var screen = await _app.InitializeAsync<SettingsStoreAndOrderingViewModel, NullContext>();
            // The yes is queued before the command because the command asks for confirmation while
            // it runs.
            _dialog.Answers.Enqueue(true);

            await ((CustomCommand)screen.ReplaceAllStoreContentCommand).ExecuteAwaitable(null);

            Assert.True(_app.Resolve<ISettingsManager>().GetSettings().OppdatEgetLager);
            // Once the flag is set, the app returns to the root as the sync screen, which asks for
            // the work configuration.
            Assert.Equal(("NavigateToRootAsync", typeof(SyncViewModel)), (_screen.Navigation.Last.Method, _screen.Navigation.Last.ViewModel));
            Assert.Equal(SyncType.GetWorkConfiguration, ((SyncViewModel.SyncParameters)_screen.Navigation.Last.Context).SyncType);
        }

        [Fact]
        public async Task Job69_DeletingCustomersAndCataloguesAsksForBothOnTheNextSync()
        {
            var screen = await _app.InitializeAsync<SettingsBasicDataViewModel, NullContext>();
            // A count of 1 is customer 1001 from the constructor.
            Assert.Equal(1, screen.CustomerCount);
            // Each delete asks once, so one yes is queued before each tap.
            _dialog.Answers.Enqueue(true);
            await Tap(screen.DeleteCustomerListCommand);
            _dialog.Answers.Enqueue(true);
            await Tap(screen.DeleteSuppliersCatalogueCommand);

            Assert.Equal(0, screen.CustomerCount);
            using (var controller = new Controller())
            {
                Assert.Empty(controller.Context.Table<Kunde>().ToList());
            }
            // Each of the two deletes adds its own flag to ErstattPris, asking the next sync to
            // replace customers and prices.
            Assert.Equal(ReplacePricesOrCustomersFlag.ReplaceCustomers | ReplacePricesOrCustomersFlag.ReplacePrices,
                _app.Resolve<ISettingsManager>().GetSettings().ErstattPris);
        }

        [Fact]
        public async Task DeclinedDeleteKeepsTheCustomers()
        {
            var screen = await _app.InitializeAsync<SettingsBasicDataViewModel, NullContext>();

            // Nothing is queued, and the test expects the deletion not to happen: the count stays
            // 1 and no replace flag is set.
            await Tap(screen.DeleteCustomerListCommand);

            Assert.Equal(1, screen.CustomerCount);
            Assert.Equal((ReplacePricesOrCustomersFlag)0, _app.Resolve<ISettingsManager>().GetSettings().ErstattPris);
        }

        [Fact]
        public async Task Job70_ChosenPictureSizeIsKeptForTheNextVisit()
        {
            var screen = await _app.InitializeAsync<SettingsPictureViewModel, NullContext>();
            var chosen = screen.PictureSizes.Last();

            // Setting the selected size stores its key in the shared preferences, where the
            // reopened screen finds it.
            screen.SelectedPictureSize = chosen;

            var reopened = await _app.InitializeAsync<SettingsPictureViewModel, NullContext>();
            Assert.Equal(chosen.Key, _app.Resolve<ISharedPreferences>().PictureSize);
            Assert.Equal(chosen.Key, reopened.SelectedPictureSize.Key);
        }

        [Fact]
        public async Task UnlimitedNotificationPauseIsKeptUntilDeleted()
        {
            var screen = await _app.InitializeAsync<NorbeVio.Content.SettingsNotification.SettingsNotificationViewModel, NullContext>();
            try
            {
                // The last period in the list is the unlimited one, and its end is stored as the
                // largest date at 08:00.
                screen.SelectedDisabledPeriod = screen.DisabledPeriodList.Last();

                var reopened = await _app.InitializeAsync<NorbeVio.Content.SettingsNotification.SettingsNotificationViewModel, NullContext>();
                Assert.True(reopened.IsDisabledNotificationSet);
                Assert.Equal((DateTime.Today, DateTime.MaxValue.Date.AddHours(8)), (reopened.DisabledStartDate, reopened.DisabledEndDate));
            }
            finally
            {
                // Deleting in finally clears the pause even when an assertion fails. Afterwards
                // the end date must be back to MinValue.
                await ((CustomCommand)screen.DeleteDisabledNotificationCommand).ExecuteAwaitable(null);
            }
            Assert.Equal(DateTime.MinValue, _app.Resolve<ISharedPreferences>().NotificationDisabledEndDate);
        }

        [Fact]
        public async Task Job71_DeletingCustomTemplatesKeepsOtherFiles()
        {
            using (var controller = new Controller())
            {
                // A file under the Templates folder counts as a custom report. The file beside it
                // is not a template and must survive the delete.
                controller.Context.Insert(new NorbeVio.Dal.Models.File { FilePath = @"\Program Files\velreTia\Handyman\Documents\Templates\order.xslt" });
                controller.Context.Insert(new NorbeVio.Dal.Models.File { FilePath = @"\Program Files\velreTia\Handyman\Documents\tegning.pdf" });
            }
            var screen = await _app.InitializeAsync<SettingsSystemToolsViewModel, NullContext>();
            Assert.True(screen.CustomReportsAvailable);
            _dialog.Answers.Enqueue(true);

            await Tap(screen.DeleteCustomReportsCommand);

            Assert.False(screen.CustomReportsAvailable);
            using (var controller = new Controller())
            {
                Assert.EndsWith("tegning.pdf", Assert.Single(controller.Context.Table<NorbeVio.Dal.Models.File>().ToList()).FilePath);
            }
        }

        [Fact]
        public async Task SupportUploadIsNamedAfterCompanyEmployeeAndDevice()
        {
            UpdateSettings(s => s.FirmaNavn = "Norbe Elektro AS");
            using (var controller = new Controller())
            {
                // Employee 101 is the one the constructor put in settings, so the file name uses
                // this employee's name.
                controller.Context.Insert(new Ansatte { IdAns = 101, Navn = "Ola Nordmann" });
            }
            var preferences = _app.Resolve<ISharedPreferences>();

            var name = SettingsSystemToolsViewModel.GetFileNameForFtp(_app.Resolve<ISettingsManager>(), _app.Resolve<IEmployeeManager>(), preferences, true);

            // The name must end in -company-employee-device GUID.zip, and its start is not
            // checked.
            Assert.EndsWith("-Norbe Elektro AS-Ola Nordmann-" + preferences.UniqueApplicationGUID + ".zip", name);
        }
    }
}
