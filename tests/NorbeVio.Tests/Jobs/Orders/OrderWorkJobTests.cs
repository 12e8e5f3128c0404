/*
 * Exercises the screens reached from an order's menu or list item, one view model per test, each
 * initialized through the fixture with its navigation data. The constructor sets the current
 * employee to 101 and the description length to 250, adds two employees, and inserts order 5001
 * owned by 101 with a message from the office. Tests run a command and then assert on rows read
 * back through a fresh Controller or on the navigation the fake recorded. The finishing tests
 * first seed time and checklist rows that make the order valid or invalid to finish.
 */
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.DescriptionDetails;
using NorbeVio.Content.FinishOrder;
using NorbeVio.Content.KnownOrderNumberResult;
using NorbeVio.Content.OrderDetails;
using NorbeVio.Content.OrderList;
using NorbeVio.Content.OrderMenu;
using NorbeVio.Content.OrderMessage;
using NorbeVio.Content.Participants;
using NorbeVio.Content.RejectOrder;
using NorbeVio.Content.Shared;
using NorbeVio.Content.Signature;
using NorbeVio.Content.SignLaterItems;
using NorbeVio.Core.Navigation;
using NorbeVio.Content.Sync;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Sync.Enums;
using NorbeVio.Tests.Schema;
using NorbeVio.Tests.Support;
using NorbeVio.Wizards.OrderWizard;
using Xunit;

namespace NorbeVio.Tests.Jobs.Orders
{
    /// <summary>
    /// Jobs 3-8 and 10-12: the screens reached from an order's menu or list item.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class OrderWorkJobTests : System.IDisposable
    {
        private readonly AppFixture _app = new AppFixture();
        private readonly JobScreen _screen;

        public OrderWorkJobTests()
        {
            _screen = JobScreen.Install(_app);
            _app.Resolve<ISharedPreferences>().OrderListLastUsedOrderId = 0;
            using (var controller = new Controller())
            {
                // Updates the existing settings row in place rather than inserting a new one.
                controller.Context.Execute("UPDATE Settings SET IdAns = 101, BeskrivelseLengde = 250");
                // Both employees get the same settings flags, so the second one can be chosen as a
                // co-worker in Job08.
                controller.Context.Insert(new Ansatte { IdAns = 101, Navn = "Ola Nordmann", Innstillinger = 64 | 32 });
                controller.Context.Insert(new Ansatte { IdAns = 102, Navn = "Kari Hansen", Innstillinger = 64 | 32 });
                // Melding is the office message Job07 expects to see.
                controller.Context.Insert(new Ordre { IdOrdre = 5001, Ordrenummer = "P-5001", Tilstand = OrderStatus.OrderStatusUnchangedTA, KundeNavn = "Hansen Bygg AS", Hovedeier = true, IdAns = 101, Melding = "Ring first" });
            }
        }

        public void Dispose() => _app.Dispose();

        private static Ordre Order(int id)
        {
            using (var controller = new Controller())
            {
                return controller.Context.Find<Ordre>(id);
            }
        }

        [Fact]
        public async Task Job03_CopyAnOrderThroughTheWizard()
        {
            var list = await _app.InitializeAsync<OrderListViewModel, OrderListViewModel.NavigationData>(null);

            // Copy navigates with an OrderWizardController as its context, and saving that wizard
            // writes the copy.
            await list.ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.OrderListItemContextCopy), list.Items.Single());
            var wizard = Assert.IsType<OrderWizardController>(_screen.Navigation.Last.Context);
            await wizard.Save();

            using (var controller = new Controller())
            {
                // The copy is the only row other than the seeded order.
                var copy = controller.Context.Table<Ordre>().ToList().Single(o => o.IdOrdre != 5001);
                // The copy gets a negative id, which marks an order made on the device.
                Assert.True(copy.IdOrdre < 0);
                Assert.Equal("Hansen Bygg AS", copy.KundeNavn);
            }
        }

        [Fact]
        public async Task Job04_UseAnOrderTheServerFound()
        {
            // A verification result for order 5009 that has not been invoiced, so the order can be
            // used.
            var verification = new VerificationXmlModel { Result = VerificationResult.Success, OrderId = 5009, CustomerName = "Per Olsen", InvoiceStatus = InvoiceStatus.NotInvoiced };
            var result = await _app.InitializeAsync<KnownOrderNumberResultViewModel, KnownOrderNumberResultViewModel.NavigationData>(
                new KnownOrderNumberResultViewModel.NavigationData(verification, "P-5009"));

            // The title joins the number and the customer name with " - ".
            Assert.Equal("P-5009 - Per Olsen", result.OrderTitle);
            await ((CustomCommand)result.ActionButtonCommand).ExecuteAwaitable(null);

            var sync = Assert.IsType<SyncViewModel.SyncParameters>(_screen.Navigation.Last.Context);
            // Using the order starts a sync of type UpdateAndOpenOrder and also stores 5009 as the
            // last used order.
            Assert.Equal((SyncType.UpdateAndOpenOrder, 5009), (sync.SyncType, sync.AktiverOrdre));
            Assert.Equal(5009, _app.Resolve<ISharedPreferences>().OrderListLastUsedOrderId);
        }

        [Fact]
        public async Task Job04_AFullyInvoicedOrderCannotBeUsed()
        {
            // A fully invoiced order hides the action button and shows an error instead.
            var verification = new VerificationXmlModel { Result = VerificationResult.Success, OrderId = 5009, InvoiceStatus = InvoiceStatus.FullyInvoiced };
            var result = await _app.InitializeAsync<KnownOrderNumberResultViewModel, KnownOrderNumberResultViewModel.NavigationData>(
                new KnownOrderNumberResultViewModel.NavigationData(verification, "P-5009"));

            Assert.False(result.IsActionButtonVisible);
            Assert.NotNull(result.ErrorText);
        }

        [Fact]
        public async Task Job05_OrderMenuShowsTheOrderAndOpensFinish()
        {
            var menu = await _app.InitializeAsync<OrderMenuViewModel, OrderMenuViewModel.OrderMenuParams>(new OrderMenuViewModel.OrderMenuParams(5001));

            // The bar title is the order's Ordrenummer.
            Assert.Equal("P-5001", menu.NavigationBarVM.Title);
            Assert.Contains(menu.Items, i => i.MenuId == MenuItemModelId.OrderMenuDescriptions);
            await ((CustomCommand)menu.FinishOrderCommand).ExecuteAwaitable(null);

            Assert.Equal(typeof(FinishOrderViewModel), _screen.Navigation.Last.ViewModel);
        }

        [Fact]
        public async Task Job06_WriteADescription()
        {
            var details = await _app.InitializeAsync<DescriptionDetailsViewModel, DescriptionDetailsParams>(DescriptionDetailsParams.CreateByOrder(5001));

            details.Text.Value = "Replaced the fuse box";
            // Submitting stores a single description row tied to order 5001.
            await ((CustomCommand)details.SubmitCommand).ExecuteAwaitable(null);

            using (var controller = new Controller())
            {
                var description = controller.Context.Table<Beskrivelse>().ToList().Single();
                Assert.Equal((5001, "Replaced the fuse box"), (description.OrdreNummer, description.Tekst));
            }
        }

        [Fact]
        public async Task Job07_WriteAMessageToTheOffice()
        {
            var message = await _app.InitializeAsync<OrderMessageViewModel, OrderMessageViewModel.NavigationData>(new OrderMessageViewModel.NavigationData(5001));

            Assert.Equal("Ring first", message.MessageFromOffice);
            // The text is entered with a "\n" line break.
            message.MessageToOffice = "Customer not home\nCome back Monday";
            await ((CustomCommand)message.OkCommand).ExecuteAwaitable(null);

            var order = Order(5001);
            // The stored message has "\r" where "\n" was typed, and writing it moves the order
            // from Unchanged to Changed.
            Assert.Equal("Customer not home\rCome back Monday", order.DeltMelding);
            Assert.Equal(OrderStatus.OrderStatusChangedTA, order.Tilstand);
        }

        [Fact]
        public async Task Job08_AddACoWorker()
        {
            var participants = await _app.InitializeAsync<ParticipantsOrderMenuViewModel, ParticipantsOrderMenuViewModel.NavigationData>(new ParticipantsOrderMenuViewModel.NavigationData(5001));

            // Selects employee 102 from the available list; employee 101 is the current user.
            participants.CommonViewModel.SelectedParticipant = participants.CommonViewModel.AvailableParticipants.Single(p => p.Id == 102);
            await participants.SubmitCommand.ExecuteAwaitable(null);

            Assert.Contains(Order(5001).NewParticipants, p => p.Id == 102);
        }

        [Fact]
        public async Task Job10_RejectAnOrder()
        {
            // Opened in order mode for order 5001.
            var reject = await _app.InitializeAsync<RejectOrderViewModel, RejectOrderViewModel.NavigationData>(new RejectOrderViewModel.NavigationData(5001, GeneralModeType.OrderMode));

            await ((CustomCommand)reject.RejectCommand).ExecuteAwaitable(null);

            var order = Order(5001);
            Assert.Equal(OrderStatus.Rejected, order.Tilstand);
            // Rejecting sets the order to Rejected and then navigates to the sync screen with
            // AfterOrderReject.
            Assert.Equal(SyncType.AfterOrderReject, ((SyncViewModel.SyncParameters)_screen.Navigation.Last.Context).SyncType);
        }

        [Fact]
        public async Task Job11_FinishAndReopenAnOrder()
        {
            using (var controller = new Controller())
            {
                // Two hours of time and a finished checklist, so no validation rule blocks
                // finishing.
                controller.Context.Insert(new TidAnnet { IdTid = 1, Ordrenummer = 5001, Antall = 2 });
                controller.Context.Insert(new SluttReg { ID_Sluttkontrollreg = 1, Ordrenummer = 5001, Navn = "Check", Ferdig = true });
            }
            var finish = await _app.InitializeAsync<FinishOrderViewModel, FinishOrderViewModel.FinishOrderParams>(new FinishOrderViewModel.FinishOrderParams(5001));

            // On failure, the message lists the type names of the rules that are still active.
            Assert.True(finish.IsValid, string.Join(", ", finish.ActiveValidationRules.Select(r => r.GetType().Name)));
            await ((CustomCommand)finish.OkCommand).ExecuteAwaitable(null);
            Assert.Equal(OrderStatus.OrderStatusFinishedTA, Order(5001).Tilstand);

            var list = await _app.InitializeAsync<OrderListViewModel, OrderListViewModel.NavigationData>(null);
            // Queues a Yes for the reopen confirmation; the order then returns to Changed, not
            // Unchanged.
            _screen.Dialog.Answers.Enqueue(true);
            await list.ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.OrderListItemContextUnfinish), list.Items.Single());
            Assert.Equal(OrderStatus.OrderStatusChangedTA, Order(5001).Tilstand);
        }

        [Fact]
        public async Task Job11_ZeroHoursBlockFinishing()
        {
            using (var controller = new Controller())
            {
                // A time row with Antall 0 is enough to trigger the zero-amount hours rule.
                controller.Context.Insert(new TidAnnet { IdTid = 1, Ordrenummer = 5001, Antall = 0 });
                controller.Context.Insert(new SluttReg { ID_Sluttkontrollreg = 1, Ordrenummer = 5001, Navn = "Check", Ferdig = true });
            }
            var finish = await _app.InitializeAsync<FinishOrderViewModel, FinishOrderViewModel.FinishOrderParams>(new FinishOrderViewModel.FinishOrderParams(5001));

            Assert.False(finish.IsValid);
            Assert.Contains(finish.ActiveValidationRules, r => r is Content.FinishOrder.ValidationRules.HoursCostsWithZeroAmountRuleViewModel);
        }

        [Fact]
        public async Task Job11_AnUnfinishedChecklistBlocksFinishing()
        {
            using (var controller = new Controller())
            {
                controller.Context.Insert(new TidAnnet { IdTid = 1, Ordrenummer = 5001, Antall = 2 });
                // Ferdig = false leaves the checklist unfinished.
                controller.Context.Insert(new SluttReg { ID_Sluttkontrollreg = 1, Ordrenummer = 5001, Navn = "Check", Ferdig = false });
            }
            var finish = await _app.InitializeAsync<FinishOrderViewModel, FinishOrderViewModel.FinishOrderParams>(new FinishOrderViewModel.FinishOrderParams(5001));

            Assert.False(finish.IsValid);
            // Pressing OK while the screen is invalid leaves the order's state unchanged.
            await ((CustomCommand)finish.OkCommand).ExecuteAwaitable(null);
            Assert.Equal(OrderStatus.OrderStatusUnchangedTA, Order(5001).Tilstand);
        }

        [Fact]
        public async Task Job12_CustomerSignsTheOrder()
        {
            var signature = await _app.InitializeAsync<SignatureViewModel, SignatureParametersBase>(new SingleSignatureParameters(SignatureType.Order_Customer, 5001, 5001));

            signature.EnteredCustomerName = "Per Hansen";
            // Runs the stroke-completed command before saving, as drawing a signature would.
            await ((CustomCommand)signature.StrokeCompletedCommand).ExecuteAwaitable(null);
            await ((CustomCommand)signature.SaveSignatureCommand).ExecuteAwaitable(null);

            var order = Order(5001);
            Assert.Equal("Per Hansen", order.SignaturNavnKunde);
            Assert.NotNull(order.SignatureDateCustomer);
            // The screen's result travels as the context of the last recorded navigation.
            Assert.True(((SignatureViewModel.ScreenResult)_screen.Navigation.Last.Context).IsSigned);
        }

        [Fact]
        public async Task Job12_AnOrderFinishedToSignLaterIsSignedInTheBatch()
        {
            using (var controller = new Controller())
            {
                // Setting KundeSignaturNoneReason before finishing makes the finish mark the order
                // FinishedNotSigned.
                controller.Context.Execute("UPDATE Ordre SET KundeSignaturNoneReason = 1 WHERE IdOrdre = 5001");
                controller.Context.Insert(new TidAnnet { IdTid = 1, Ordrenummer = 5001, Antall = 2 });
                controller.Context.Insert(new SluttReg { ID_Sluttkontrollreg = 1, Ordrenummer = 5001, Navn = "Check", Ferdig = true });
            }
            var finish = await _app.InitializeAsync<FinishOrderViewModel, FinishOrderViewModel.FinishOrderParams>(new FinishOrderViewModel.FinishOrderParams(5001));
            await ((CustomCommand)finish.OkCommand).ExecuteAwaitable(null);
            Assert.True(Order(5001).FinishedNotSigned);

            var unsigned = await _app.InitializeAsync<SignLaterListViewModel, NullContext>(null);
            var item = Assert.Single(unsigned.Items);
            // Ticking the item and running the sign command navigates with signature parameters.
            item.IsCheckedToSign = true;
            await ((CustomCommand)unsigned.SignItemsCommand).ExecuteAwaitable(null);
            // The fake navigation creates no screen, so the recorded parameters are fed into a new
            // SignatureViewModel by hand.
            var signature = await _app.InitializeAsync<SignatureViewModel, SignatureParametersBase>((SignatureParametersBase)_screen.Navigation.Last.Context);
            signature.EnteredCustomerName = "Per Hansen";
            await ((CustomCommand)signature.StrokeCompletedCommand).ExecuteAwaitable(null);
            await ((CustomCommand)signature.SaveSignatureCommand).ExecuteAwaitable(null);

            var order = Order(5001);
            // Signing clears the flag while the order stays finished.
            Assert.False(order.FinishedNotSigned);
            Assert.Equal(OrderStatus.OrderStatusFinishedTA, order.Tilstand);
        }
    }
}
