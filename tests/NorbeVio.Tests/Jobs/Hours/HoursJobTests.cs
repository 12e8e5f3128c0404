/*
 * Exercises the hours, absence and missing-hours reminder screens end to end against the shared
 * test database. Each test seeds rows through a Controller, opens a view model with the fixture's
 * InitializeAsync, then sets its properties and runs its commands as a user would. It then reads
 * the TidAnnet table back to check what was stored. The constructor runs before every test: it
 * installs a JobScreen that records navigation and dialogs, and seeds employee 101 as the current
 * user, a second employee, two orders and salary code 11. List screens fill in asynchronously, so
 * tests poll with WaitFor before touching their items.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.AbsenceDetails;
using NorbeVio.Content.HoursAndCostsDetails;
using NorbeVio.Content.HoursAndCostsList;
using NorbeVio.Content.OrderList;
using NorbeVio.Content.QuickList.AddToOrder;
using NorbeVio.Content.Shared;
using NorbeVio.Content.TimeInputNotification.Base;
using NorbeVio.Content.TimeInputNotification.Daily;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Tests.Schema;
using NorbeVio.Tests.Support;
using Xunit;

namespace NorbeVio.Tests.Jobs.Hours
{
    /// <summary>
    /// Jobs 22-27: hours and costs on an order, absence and the missing-hours reminders.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class HoursJobTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own fixture and its own seed
        /// rows, released again in Dispose.
        /// </summary>
        private readonly AppFixture _app = new AppFixture();
        private readonly JobScreen _screen;

        public HoursJobTests()
        {
            // Installed before any screen is opened, so every later navigation and dialog call is
            // recorded on _screen for the tests to inspect.
            _screen = JobScreen.Install(_app);
            using (var controller = new Controller())
            {
                // Makes employee 101 the current user and sets the rights from
                // SettingsRights.Hours; the ? placeholder is bound to the enum's int value.
                controller.Context.Execute("UPDATE Settings SET IdAns = 101, Rettigheter = ?", (int)SettingsRights.Hours);
                controller.Context.Insert(new Ansatte { IdAns = 101, Navn = "Ola Nordmann", Innstillinger = 64 | 2 });
                controller.Context.Insert(new Ansatte { IdAns = 102, Navn = "Kari Hansen", Innstillinger = 64 | 2 });
                // Links salary code 11 to employee 102, the second employee that Job22 registers
                // hours for with that code.
                controller.Context.Insert(new EmployeeSalaryCode { FR_Ansatt = 102, SalaryCodes = "11" });
                controller.Context.Insert(new Ordre { IdOrdre = 5001, Ordrenummer = "P-5001", Tilstand = OrderStatus.OrderStatusUnchangedTA, KundeNavn = "Hansen Bygg AS", Hovedeier = true, IdAns = 101 });
                controller.Context.Insert(new Ordre { IdOrdre = 5002, Ordrenummer = "P-5002", Tilstand = OrderStatus.OrderStatusUnchangedTA, KundeNavn = "Berg AS", Hovedeier = true, IdAns = 101 });
                controller.Context.Insert(new LonnsArt { IdLonn = 11, Beskrivelse = "Normal hours", IdBaksystem = "100", Enhet = 0, Innstillinger = SalaryCodeOptions.Maskineier | SalaryCodeOptions.AnnenBrukerLisens });
            }
        }

        public void Dispose() => _app.Dispose();

        /// <summary>
        /// Opens its own Controller on every call, so assertions see what the screens committed to
        /// the database rather than any view model state.
        /// </summary>
        private static TidAnnet[] Hours()
        {
            using (var controller = new Controller())
            {
                return controller.Context.Table<TidAnnet>().ToArray();
            }
        }

        /// <summary>
        /// Stores a line for employee 101, code 11, dated today directly through the manager,
        /// bypassing the screens. SaveHour and SaveHourTimelist run on the same model in that
        /// order, and the returned Id is whatever those saves left on it.
        /// </summary>
        private int SaveHour(int orderId, double amount)
        {
            var hours = new HoursAndCost { OrderId = orderId, EmployeeId = 101, SalaryCodeId = 11, Amount = amount, Date = DateTime.Today };
            _app.Resolve<IHoursAndCostsManager>().SaveHour(hours);
            _app.Resolve<IHoursAndCostsManager>().SaveHourTimelist(hours);
            return hours.Id;
        }

        /// <summary>
        /// Binds the resolved view before returning, so each test acts on a view model that has a
        /// view attached as it would in the app.
        /// </summary>
        private async Task<HoursAndCostDetailsViewModel> OpenDetails(HoursAndCostDetailsParams context)
        {
            var details = await _app.InitializeAsync<HoursAndCostDetailsViewModel, HoursAndCostDetailsParams>(context);
            Show(details);
            return details;
        }

        [Fact]
        public async Task Job22_RegisterHoursForSeveralEmployees()
        {
            var details = await OpenDetails(new HoursAndCostDetailsParams(ViewMode.AddWithMultipleEmployee, 5001));

            details.SelectedEmployees.AddRange(details.Employees.Where(e => e.Id == 101 || e.Id == 102));
            details.SelectedSalaryCode = details.SalaryCodes.Single(c => c.Id == 11);
            details.Amount = 2.5;
            // Awaited through ExecuteAwaitable so the save has finished before the table is read.
            await ((CustomCommand)details.SubmitCommand).ExecuteAwaitable(null);

            // One row per selected employee: with 101 and 102 selected, two rows. The ids are
            // sorted because the order of insertion is not what is checked.
            Assert.Equal(new[] { 101, 102 }, Hours().Select(h => h.IdAns).OrderBy(id => id));
            // Ordrenummer holds the order id 5001, not the order number text "P-5001".
            Assert.All(Hours(), h => Assert.Equal((5001, 11, 2.5), (h.Ordrenummer, h.IdLonn, h.Antall)));
        }

        [Fact]
        public async Task Job23_RegisterDrivingWithADriversLog()
        {
            using (var controller = new Controller())
            {
                // Code 12 has Kjorebok set, which the test expects to show the driver log button.
                // Until that log is filled in, the form stays invalid even with an amount of 42.
                controller.Context.Insert(new LonnsArt { IdLonn = 12, Beskrivelse = "Driving", IdBaksystem = "200", Enhet = 3, Kjorebok = 1, Innstillinger = SalaryCodeOptions.Maskineier });
            }
            var details = await OpenDetails(new HoursAndCostDetailsParams(ViewMode.Add, 5001));
            details.SelectedSalaryCode = details.SalaryCodes.Single(c => c.Id == 12);
            details.Amount = 42;
            Assert.True(details.IsDriverLogButtonVisible);
            Assert.False(details.IsValid);

            await ((CustomCommand)details.OpenDriverLogSublayout).ExecuteAwaitable(null);
            // The driver log's params are taken from the last navigation JobScreen recorded, and
            // the test opens that view model itself with them.
            var driverLog = await _app.InitializeAsync<DriverLogMainViewModel, DriverLogMainParams>((DriverLogMainParams)_screen.Navigation.Last.Context);
            driverLog.DriversLogPurpose = "Customer visit";
            driverLog.DriversLogFromAddress = "Storgata 1";
            driverLog.DriversLogToAddress = "Fjordveien 9";
            // Applying the log carries purpose and addresses back to the details screen, and they
            // end up on the saved row.
            await ((CustomCommand)driverLog.ApplyDriversLogCommand).ExecuteAwaitable(null);
            await ((CustomCommand)details.SubmitCommand).ExecuteAwaitable(null);

            var trip = Assert.Single(Hours());
            Assert.Equal((12, 42.0, "Customer visit", "Storgata 1", "Fjordveien 9"), (trip.IdLonn, trip.Antall, trip.Formal, trip.AdresseFra, trip.AdresseTil));
        }

        [Fact]
        public async Task Job24_AddHoursFromAQuicklist()
        {
            using (var controller = new Controller())
            {
                controller.Context.Insert(new QuickList { ID_QuickList = 1, Name = "Standard day" });
                // One item for employee 101, code 11, quantity 7.5 in quick list 1.
                controller.Context.Insert(new QuickListItem { ID_QuickListItem = 1, FR_QuickList = 1, FR_Ansatt = 101, FR_Lonnsart = 11, Quantity = 7.5 });
            }
            var quickList = await _app.InitializeAsync<QuickListAddToOrderViewModel, QuickListAddToOrderViewModel.NavigationData>(
                new QuickListAddToOrderViewModel.NavigationData(5001, 1));

            Assert.True(quickList.Items.Single().IsChecked);
            // Validity is reached asynchronously after loading, so it is polled instead of
            // asserted at once.
            await WaitFor(() => quickList.IsValid);
            // Save is expected to be the navigation bar's only custom button; Single fails if
            // there are more.
            await ((CustomCommand)quickList.NavigationBarVM.CustomButtons.Single().Command).ExecuteAwaitable(null);

            var hours = Assert.Single(Hours());
            Assert.Equal((5001, 101, 11, 7.5), (hours.Ordrenummer, hours.IdAns, hours.IdLonn, hours.Antall));
        }

        [Fact]
        public async Task Job25_DeleteALineFromTheHoursList()
        {
            SaveHour(5001, 1);
            var second = SaveHour(5001, 2);
            // Queues a yes for the confirmation the delete asks for, before the list is opened.
            _screen.Dialog.Answers.Enqueue(true);
            var list = await _app.InitializeAsync<HoursAndCostsListViewModel, HoursAndCostsListViewModel.NavigationData>(
                new HoursAndCostsListViewModel.NavigationData(5001));
            // Items can still be null while loading; the ?. keeps the condition false until two
            // lines are present.
            await WaitFor(() => list.Items?.Count == 2);

            await list.ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.HoursAndCostListItemContextDelete), list.Items.Single(i => i.Id == second));

            // Deleting the 2-hour line leaves only the 1-hour row in the table and one item in the
            // list.
            Assert.Equal(new[] { 1.0 }, Hours().Select(h => h.Antall));
            Assert.Single(list.Items);
        }

        [Fact]
        public async Task Job25_MoveALineToAnotherOrder()
        {
            SaveHour(5001, 3);
            // Dialogs are recorded so the order picker's arguments can be read back after the move
            // is chosen.
            var dialogs = JobHelpers.RecordDialogs(_app);
            var list = await _app.InitializeAsync<HoursAndCostsListViewModel, HoursAndCostsListViewModel.NavigationData>(
                new HoursAndCostsListViewModel.NavigationData(5001));
            await WaitFor(() => list.Items?.Count == 1);

            await list.ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.HoursAndCostListItemContextMoveToAnotherOrder), list.Items.Single());
            // The picker is shown as an OrderListViewModel dialog. Its first argument carries the
            // callback, which the test invokes with 5002 as if that order had been picked.
            var picker = (OrderListViewModel.NavigationData)dialogs.Shown.Single(d => d.ViewModel == typeof(OrderListViewModel)).Args[0];
            await picker.PickedOrderIdCallback(5002);

            Assert.Equal(5002, Assert.Single(Hours()).Ordrenummer);
        }

        private async Task<AbsenceDetailViewModel> OpenAbsence()
        {
            using (var controller = new Controller())
            {
                // Sick-leave code 13 is the code the helper selects in the absence salary code
                // picker; Single fails if it is not listed.
                controller.Context.Insert(new LonnsArt { IdLonn = 13, Beskrivelse = "Sick leave", IdBaksystem = "300", Enhet = 0, HoursType = (int)LonnsArtHoursType.HoursSickAbsent, Innstillinger = SalaryCodeOptions.Maskineier });
            }
            // The absence screen gets no order in its navigation data, yet the rows are expected
            // on order 5001, so this preference is set before opening.
            _app.Resolve<ISharedPreferences>().LastUsedAbsenceOrderId = 5001;
            var absence = await _app.InitializeAsync<AbsenceDetailViewModel, AbsenceDetailViewModel.NavigationData>(new AbsenceDetailViewModel.NavigationData());
            Show(absence);
            absence.SalaryCodePickerViewModel.SelectedSalaryCode.Value = absence.SalaryCodePickerViewModel.SalaryCodes.Single(c => c.Id == 13);
            return absence;
        }

        /// <summary>
        /// DayOfWeek counts Sunday as 0, so (day + 6) % 7 is the number of days since Monday, and 7
        /// more steps back a week. On a Wednesday (3): (3 + 6) % 7 = 2, giving -9 days. On a Sunday
        /// (0): 6, giving -13 days.
        /// </summary>
        private static DateTime LastWeeksMonday => DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7) - 7);

        [Fact]
        public async Task Job26_RegisterAbsence()
        {
            var absence = await OpenAbsence();
            absence.FromDate = LastWeeksMonday;
            // Monday to Tuesday of last week: two weekdays, so two rows of 8.0 each.
            absence.ToDate = LastWeeksMonday.AddDays(1);
            await ((CustomCommand)absence.SubmitCommand).ExecuteAwaitable(null);

            var days = Hours().OrderBy(h => h.DatoDate).ToArray();
            Assert.Equal(new[] { LastWeeksMonday, LastWeeksMonday.AddDays(1) }, days.Select(h => h.DatoDate.Date));
            Assert.All(days, h => Assert.Equal((5001, 101, 13, 8.0), (h.Ordrenummer, h.IdAns, h.IdLonn, h.Antall)));
        }

        [Fact]
        public async Task Job26_AbsenceLeavesOutWeekendsAndHolidays()
        {
            // The Friday before last week's Monday. Friday plus 4 days spans Saturday, Sunday,
            // Monday and Tuesday.
            var friday = LastWeeksMonday.AddDays(-3);
            using (var controller = new Controller())
            {
                // The holiday falls on friday + 4, the Tuesday at the end of the range.
                controller.Context.Insert(new Holiday { ID_Holiday = 1, DateValue = friday.AddDays(4), Description = "Public holiday" });
            }
            var absence = await OpenAbsence();
            absence.FromDate = friday;
            absence.ToDate = friday.AddDays(4);
            // The test relies on weekends being excluded by default. Of the five days only Friday
            // and Monday should remain once the weekend and the Tuesday holiday are left out.
            Assert.Equal(WeekendOptions.No, absence.SelectedWeekendOption.Value);
            await ((CustomCommand)absence.SubmitCommand).ExecuteAwaitable(null);

            Assert.Equal(new[] { friday, LastWeeksMonday }, Hours().Select(h => h.DatoDate.Date).OrderBy(d => d));
        }

        [Fact]
        public async Task Job27_AnswerTheDailyMissingHoursReminder()
        {
            using (var controller = new Controller())
            {
                // The reminder text template; the test expects @ to be replaced by the hours
                // passed in the navigation data.
                controller.Context.Execute("UPDATE Settings SET TimeReminderDayMessage = ?", "Only @ registered today");
            }
            var reminder = await _app.InitializeAsync<DailyTimeInputNotificationViewModel, TimeInputNotificationViewModel.NavigationData>(
                new TimeInputNotificationViewModel.NavigationData(1, 3.5, null));
            Assert.StartsWith("Only 3", reminder.Message);

            await ((CustomCommand)reminder.OkCommand).ExecuteAwaitable(null);

            // Pressing OK stores the time the daily reminder was shown; it must lie within the
            // last minute.
            Assert.True(_app.Resolve<ISharedPreferences>().TimeInputRemindersDayReminderDisplayed > DateTime.Now.AddMinutes(-1));
        }

        [Fact]
        public async Task Job22_ADailyLimitOnTheSalaryCodeRefusesTheEntry()
        {
            using (var controller = new Controller())
            {
                // Caps code 11 at 8 per day. The 6 hours saved today plus 2.5 would make 8.5, so
                // the new entry is refused and only the 6.0 row stays.
                controller.Context.Execute("UPDATE LonnsArt SET MaxQuantityPerDay = 8 WHERE IdLonn = 11");
            }
            SaveHour(5001, 6);
            var details = await OpenDetails(new HoursAndCostDetailsParams(ViewMode.Add, 5001));
            details.SelectedSalaryCode = details.SalaryCodes.Single(c => c.Id == 11);
            details.Amount = 2.5;
            await ((CustomCommand)details.SubmitCommand).ExecuteAwaitable(null);

            Assert.Equal(new[] { 6.0 }, Hours().Select(h => h.Antall));
            // The refusal is reported through a ShowMessage dialog call recorded on the screen.
            Assert.Contains(_screen.Dialog.Shown, d => d.StartsWith("ShowMessage"));
        }

        [Fact]
        public async Task Job25_MovingALineToItsOwnOrderIsRefused()
        {
            SaveHour(5001, 3);
            var dialogs = JobHelpers.RecordDialogs(_app);
            var list = await _app.InitializeAsync<HoursAndCostsListViewModel, HoursAndCostsListViewModel.NavigationData>(
                new HoursAndCostsListViewModel.NavigationData(5001));
            await WaitFor(() => list.Items?.Count == 1);

            await list.ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.HoursAndCostListItemContextMoveToAnotherOrder), list.Items.Single());
            var picker = (OrderListViewModel.NavigationData)dialogs.Shown.Single(d => d.ViewModel == typeof(OrderListViewModel)).Args[0];
            // Picks 5001, the order the line is already on; the line stays there and a message is
            // shown instead.
            await picker.PickedOrderIdCallback(5001);

            Assert.Equal(5001, Assert.Single(Hours()).Ordrenummer);
            Assert.Contains(dialogs.Shown, d => d.Method == "ShowMessage");
        }

        [Fact]
        public async Task Job32_AnUnfinishedMandatoryChecklistPointBlocksAddingHours()
        {
            using (var controller = new Controller())
            {
                controller.Context.Insert(new SluttkontrollType { ID_SluttkontrollType = 1, Navn = "Start-up check" });
                // One multi-selection point with the FyllesUtForst rule. While it is unanswered,
                // the test expects the add button on the hours list to be hidden.
                controller.Context.Insert(new Sluttkontroll { id = 1, FR_SluttkontrollType = 1, Pos = 1, Datatype = ChecklistItemType.MultiSelection3, Tekst = "Risk assessed", Regler = ReglerFlags.FyllesUtForst });
            }
            // Creates a checklist of type 1 on order 5001; the returned id is used to answer its
            // point directly in SluttReg.
            var checklistId = _app.Resolve<IChecklistManager>().CreateNewChecklist(5001, 1, string.Empty, null, null, null, null);

            var blocked = await _app.InitializeAsync<HoursAndCostsListViewModel, HoursAndCostsListViewModel.NavigationData>(
                new HoursAndCostsListViewModel.NavigationData(5001));
            Assert.False(blocked.IsAddButtonVisible);

            using (var controller = new Controller())
            {
                // Answering Spm1 is done in the database, so a freshly opened list is needed to
                // see the add button return.
                controller.Context.Execute("UPDATE SluttReg SET Spm1 = '2' WHERE ID_Sluttkontrollreg = ?", checklistId);
            }
            var open = await _app.InitializeAsync<HoursAndCostsListViewModel, HoursAndCostsListViewModel.NavigationData>(
                new HoursAndCostsListViewModel.NavigationData(5001));
            Assert.True(open.IsAddButtonVisible);
        }

        /// <summary>The view the navigation service puts on screen for the view model, bound to it.</summary>
        private void Show(ContentViewModel viewModel) =>
            _app.OnMainThread(() => _app.Container.ResolveViewFor(viewModel.GetType()).BindingContext = viewModel);

        /// <summary>
        /// Polls up to 100 times at 50 ms, about five seconds. It then checks the condition once
        /// more, so a timeout fails the test instead of letting it carry on.
        /// </summary>
        private static async Task WaitFor(Func<bool> condition)
        {
            for (var i = 0; i < 100 && !condition(); i++)
            {
                await Task.Delay(50);
            }
            Assert.True(condition());
        }
    }
}
