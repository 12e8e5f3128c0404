/*
 * Exercises the quote features end to end on the test database: the quote list and its item menu,
 * the order wizard in quote mode, the quote hours editor, and copying quoted hours to an order.
 * The constructor sets the price limit to 10000 and seeds quote 7001 with one hours line of
 * quantity 10 at price 800 and cost 500, which gives a running price of 8000. Most accept tests
 * change one of those numbers with an SQL update before opening the list. They then check where
 * navigation ended or which dialog text was shown. Quote and SetQuoteHours each read or write
 * through their own short-lived Controller.
 */
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Content.HoursAndCostsDetails;
using NorbeVio.Content.QuoteHoursEdit;
using NorbeVio.Content.QuoteList;
using NorbeVio.Content.QuoteMenu;
using NorbeVio.Content.QuoteSummaryReport;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Tests.Schema;
using NorbeVio.Tests.Support;
using NorbeVio.Wizards.OrderWizard;
using Xunit;

namespace NorbeVio.Tests.Jobs.Quotes
{
    /// <summary>
    /// Jobs 15-21: the quote list (main menu "Quotes"), the new-quote wizard, quote hours, and the
    /// list item menu's accept and delete, and the copy of quoted hours into the order.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class QuoteJobTests : System.IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, and the Collection attribute keeps these
        /// tests from running in parallel with others in the same collection.
        /// </summary>
        private readonly AppFixture _app = new AppFixture();
        private readonly JobScreen _screen;

        public QuoteJobTests()
        {
            _screen = JobScreen.Install(_app);
            using (var controller = new Controller())
            {
                // QuoteCreateAllowed lets the list offer its add button. The 10000 limit is what
                // the Job 19 tests measure the quote's price against.
                controller.Context.Execute("UPDATE Settings SET IdAns = 101, QuotePriceLimit = 10000, QuoteCreateAllowed = 1, Quote_AllowOnWorkOrders = 1");
                controller.Context.Insert(new Ansatte { IdAns = 101, Navn = "Ola Nordmann", Innstillinger = 64 | 32 });
                controller.Context.Insert(new Kunde { KundeNummer = 1001, KundeNavn = "Hansen Bygg AS" });
                controller.Context.Insert(new QuoteOrder { ID_QuoteOrder = 7001, Name = "New kitchen", CustomerName = "Hansen Bygg AS", FR_Kunde = 1001, Status = (int)QuoteOrderStatus.New, PricingType = (int)QuoteOrderPricingType.RunningCosts });
                // One line with price 800 against cost 500 per unit: 10 x 800 gives a running
                // price of 8000. PricesSynced true lets the quote be accepted.
                controller.Context.Insert(new QuoteOrderHoursAndCosts { ID_QuoteOrderHoursAndCosts = 1, FR_QuoteOrder = 7001, Quantity = 10, Price = 800, Cost = 500, PricesSynced = true });
            }
        }

        public void Dispose() => _app.Dispose();

        /// <summary>
        /// Reads the quote afresh in its own controller and returns null once the quote is gone,
        /// which Job 20 asserts.
        /// </summary>
        private static QuoteOrder Quote(int id)
        {
            using (var controller = new Controller())
            {
                return controller.Context.Find<QuoteOrder>(id);
            }
        }

        private static void SetQuoteHours(double quantity)
        {
            using (var controller = new Controller())
            {
                // Changes Quantity on every line of quote 7001, which scales the price: 20 gives
                // 16000 and 12.5 gives exactly 10000.
                controller.Context.Execute("UPDATE QuoteOrderHoursAndCosts SET Quantity = ? WHERE FR_QuoteOrder = 7001", quantity);
            }
        }

        private Task<QuoteListViewModel> OpenListAsync() => _app.InitializeAsync<QuoteListViewModel, QuoteListViewModel.NavigationData>(new QuoteListViewModel.NavigationData());

        [Fact]
        public async Task Job15_ListShowsQuotesAndTapOpensTheQuoteMenu()
        {
            var list = await OpenListAsync();

            var quote = Assert.Single(list.Items);
            Assert.True(list.IsAddButtonVisible);
            await list.ItemTappedCommand.ExecuteAwaitable(quote);

            Assert.Equal(typeof(QuoteMenuViewModel), _screen.Navigation.Last.ViewModel);
        }

        [Fact]
        public async Task Job16_CreateAQuoteThroughTheWizard()
        {
            var list = await OpenListAsync();

            // The add command opens the order wizard, and the wizard's controller is the context
            // of the last navigation.
            await ((CustomCommand)list.AddNewCommand).ExecuteAwaitable(null);
            var wizard = Assert.IsType<OrderWizardController>(_screen.Navigation.Last.Context);
            wizard.WizardContext.Customer = new Customer { Id = 1001 };
            wizard.WizardContext.Order.Type = OrderType.Order;
            wizard.WizardContext.Order.OrderName = "Bathroom";
            await wizard.Save();

            using (var controller = new Controller())
            {
                var created = controller.Context.Table<QuoteOrder>().ToList().Single(q => q.ID_QuoteOrder != 7001);
                Assert.Equal(("Bathroom", 1001, (int)QuoteOrderStatus.New), (created.Name, created.FR_Kunde, created.Status));
                // After saving, the list is navigated to again with the new quote's id as the one
                // to open.
                Assert.Equal(created.ID_QuoteOrder, ((QuoteListViewModel.NavigationData)_screen.Navigation.Last.Context).QuoteOrderToOpenId);
            }
        }

        [Fact]
        public async Task Job17_AddHoursToTheQuote()
        {
            using (var controller = new Controller())
            {
                // Salary code 1 must exist for the picker to offer it. Its option value is used as
                // given.
                controller.Context.Insert(new LonnsArt { IdLonn = 1, Beskrivelse = "Normal hours", Innstillinger = (SalaryCodeOptions)4 });
            }
            var hours = await _app.InitializeAsync<QuoteHoursEditViewModel, QuoteHoursEditViewModel.NavigationData>(QuoteHoursEditViewModel.NavigationData.Add(7001));

            hours.SalaryCodePickerViewModel.SelectedSalaryCode.Value = hours.SalaryCodePickerViewModel.SalaryCodes.Single(s => s.Id == 1);
            hours.Amount = 4;
            await ((CustomCommand)hours.SaveCommand).ExecuteAwaitable(null);

            using (var controller = new Controller())
            {
                // The new line must belong to quote 7001 with quantity 4 and salary code 1, and
                // saving must mark the quote as changed.
                var line = controller.Context.Table<QuoteOrderHoursAndCosts>().ToList().Single(l => l.ID_QuoteOrderHoursAndCosts != 1);
                Assert.Equal((7001, 4.0, 1), (line.FR_QuoteOrder, line.Quantity, line.FR_Lonnsart));
            }
            Assert.Equal(1, Quote(7001).Changed);
        }

        [Fact]
        public async Task Job18_AcceptAQuoteUnderThePriceLimit()
        {
            var list = await OpenListAsync();

            // At 8000 the quote is under the limit and its prices are synced, so accept opens the
            // summary report in accept mode for quote 7001.
            await list.ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.QuoteList_Accept), list.Items.Single());

            Assert.Equal(typeof(QuoteSummaryReportViewModel), _screen.Navigation.Last.ViewModel);
            var report = (QuoteSummaryReportViewModel.NavigationData)_screen.Navigation.Last.Context;
            Assert.Equal((7001, true), (report.QuoteId, report.AcceptMode));
        }

        [Fact]
        public async Task Job18_QuoteWithUnsyncedPricesIsNotAccepted()
        {
            using (var controller = new Controller())
            {
                // With a line unsynced, accept must stop before the report is opened.
                controller.Context.Execute("UPDATE QuoteOrderHoursAndCosts SET PricesSynced = 0");
            }
            var list = await OpenListAsync();

            await list.ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.QuoteList_Accept), list.Items.Single());

            Assert.DoesNotContain(_screen.Navigation.Calls, c => c.ViewModel == typeof(QuoteSummaryReportViewModel));
        }

        [Fact]
        public async Task Job18_AZeroFixedPriceCanTakeTheRunningCosts()
        {
            using (var controller = new Controller())
            {
                // With fixed pricing at 0, accepting asks whether to use the running costs; a yes
                // makes the fixed price 10 x 800 = 8000.
                controller.Context.Execute("UPDATE QuoteOrder SET PricingType = ?, FixedPrice = 0", (int)QuoteOrderPricingType.FixedPrice);
            }
            var list = await OpenListAsync();

            // The answer is queued before the menu call because the question is asked during that
            // call.
            _screen.Dialog.Answers.Enqueue(true);
            await list.ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.QuoteList_Accept), list.Items.Single());

            Assert.Equal(8000, Quote(7001).FixedPrice);
            Assert.Equal(typeof(QuoteSummaryReportViewModel), _screen.Navigation.Last.ViewModel);
        }

        [Fact]
        public async Task Job18_ALossMakingQuoteIsNotAcceptedWhenTheUserDeclines()
        {
            using (var controller = new Controller())
            {
                // Cost 900 against price 800 makes the contribution margin negative. No answer is
                // queued, and the test expects accept to stop after the message.
                controller.Context.Execute("UPDATE QuoteOrderHoursAndCosts SET Cost = 900");
            }
            var list = await OpenListAsync();

            await list.ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.QuoteList_Accept), list.Items.Single());

            Assert.Contains("ShowMessage: " + SharedStrings.QuoteNegativeCM, _screen.Dialog.Shown);
            Assert.DoesNotContain(_screen.Navigation.Calls, c => c.ViewModel == typeof(QuoteSummaryReportViewModel));
        }

        [Fact]
        public async Task Job19_AQuoteOverThePriceLimitAsksForApproval()
        {
            // 20 x 800 = 16000 is over the 10000 limit, so accept asks for approval instead of
            // opening the report, and AmountLimitExceededStatus stays 0.
            SetQuoteHours(20);
            var list = await OpenListAsync();

            await list.ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.QuoteList_Accept), list.Items.Single());

            Assert.Contains("ShowMessage: " + SharedStrings.QuoteList_OverMaximumQuestion, _screen.Dialog.Shown);
            Assert.DoesNotContain(_screen.Navigation.Calls, c => c.ViewModel == typeof(QuoteSummaryReportViewModel));
            Assert.Equal(0, Quote(7001).AmountLimitExceededStatus);
        }

        [Fact]
        public async Task Job19_AnApprovedQuoteOverTheLimitCanBeAccepted()
        {
            SetQuoteHours(20);
            using (var controller = new Controller())
            {
                // Marking the limit excess as already accepted lets the same 16000 quote through.
                controller.Context.Execute("UPDATE QuoteOrder SET AmountLimitExceededStatus = ?", (int)QuoteOrderAmountLimitExceededStatus.Accepted);
            }
            var list = await OpenListAsync();

            await list.ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.QuoteList_Accept), list.Items.Single());

            Assert.Equal(typeof(QuoteSummaryReportViewModel), _screen.Navigation.Last.ViewModel);
        }

        [Fact]
        public async Task Job19_APriceAtTheLimitNeedsNoApproval()
        {
            // 12.5 x 800 = 10000 equals the limit, and no approval is asked. A price exactly at
            // the limit therefore does not count as exceeding it.
            SetQuoteHours(12.5);
            var list = await OpenListAsync();

            await list.ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.QuoteList_Accept), list.Items.Single());

            Assert.Equal(typeof(QuoteSummaryReportViewModel), _screen.Navigation.Last.ViewModel);
            Assert.Equal(0, Quote(7001).AmountLimitExceededStatus);
        }

        [Fact]
        public async Task Job20_DeleteAQuoteWithItsLines()
        {
            var list = await OpenListAsync();

            _screen.Dialog.Answers.Enqueue(true);
            // The delete confirmation is answered yes, after which the quote and all of its hours
            // lines must be gone.
            await list.ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.QuoteList_Delete), list.Items.Single());

            Assert.Null(Quote(7001));
            using (var controller = new Controller())
            {
                Assert.Empty(controller.Context.Table<QuoteOrderHoursAndCosts>().ToList());
            }
        }
    
        [Fact]
        public async Task Job21_CopyQuotedHoursIntoTheOrder()
        {
            using (var controller = new Controller())
            {
                controller.Context.Insert(new LonnsArt { IdLonn = 1, Beskrivelse = "Normal hours", Innstillinger = (SalaryCodeOptions)4 });
                controller.Context.Execute("UPDATE QuoteOrderHoursAndCosts SET FR_Lonnsart = 1");
                controller.Context.Insert(new Ordre { IdOrdre = 5001, Ordrenummer = "5001", Tilstand = OrderStatus.OrderStatusUnchangedTA, KundeNavn = "Hansen Bygg AS", Hovedeier = true, IdAns = 101, FR_QuoteOrder = 7001 });
            }
            var details = await _app.InitializeAsync<HoursAndCostDetailsViewModel, HoursAndCostDetailsParams>(new HoursAndCostDetailsParams(Content.HoursAndCostsDetails.ViewMode.CopyFromQuote, 5001, id: 1));

            details.IsGroupingValid = true;
            await ((CustomCommand)details.SubmitCommand).ExecuteAwaitable(null);

            using (var controller = new Controller())
            {
                var hours = controller.Context.Table<TidAnnet>().ToList().Single();
                // The order must get one hours row on order 5001 with the quoted quantity 10, and
                // the quote line must be marked AddedToOrder.
                Assert.Equal((5001, 10.0), (hours.Ordrenummer, hours.Antall));
                Assert.True(controller.Context.Find<QuoteOrderHoursAndCosts>(1).AddedToOrder);
            }
        }
    }
}
