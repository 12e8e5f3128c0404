/*
 * Checks rules on stored values by calling the managers and the menu controller directly, with no
 * screen in between. The constructor installs the fake screen and sets the current employee to
 * 101. The Sql and Insert helpers each open their own Controller, and Menu builds a menu and
 * returns its item ids. The tests cover finishing and unfinishing, deleting orders by where they
 * came from, rejected orders after the server has received them, checklist completion, and which
 * entries the order, article and event menus offer.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Content.CommonItemContent.StateBehaviors;
using NorbeVio.Content.Shared;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Tests.Schema;
using NorbeVio.Tests.Support;
using Xunit;

namespace NorbeVio.Tests.Jobs.Orders
{
    /// <summary>
    /// The rules on the values the app and the server store: an order's finished states (job 11), a checklist's
    /// point types (job 32), the order, article and event menus (jobs 37, 29, 77).
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class StoredValueRuleTests : IDisposable
    {
        private readonly AppFixture _app = new AppFixture();

        public StoredValueRuleTests()
        {
            // Only the side effect matters here: the fakes replace the app's services; the
            // returned screen is not needed.
            JobScreen.Install(_app);
            Sql("UPDATE Settings SET IdAns = 101");
        }

        public void Dispose() => _app.Dispose();

        private static void Sql(string sql, params object[] args)
        {
            using (var controller = new Controller())
            {
                controller.Context.Execute(sql, args);
            }
        }

        /// <summary>
        /// Inserts all the rows in argument order through one Controller.
        /// </summary>
        private static void Insert(params object[] rows)
        {
            using (var controller = new Controller())
            {
                foreach (var row in rows)
                    controller.Context.Insert(row);
            }
        }

        /// <summary>
        /// Builds the menu through the fixture's OnMainThread and returns just the item ids, in
        /// menu order.
        /// </summary>
        private MenuItemModelId[] Menu(MenuParameters parameters) =>
            _app.OnMainThread(() => new MenuController(_app.Container).GetMenuItems(parameters).Select(i => i.MenuId).ToArray());

        [Theory]
        [InlineData(OrderStatus.OrderStatusNewNoNumber)]
        [InlineData(OrderStatus.OrderStatusNewNumber)]
        [InlineData(OrderStatus.OrderStatusChangedTA)]
        [InlineData(OrderStatus.OrderStatusUnchangedEM)]
        public void AFinishedOrderOffersUnfinishAndUnfinishReopensIt(OrderStatus open)
        {
            // Seeded in each open state given by the InlineData.
            Insert(new Ordre { IdOrdre = 5001, Ordrenummer = "5001", Tilstand = open, Hovedeier = true, IdAns = 101 });
            var orders = _app.Resolve<IOrderManager>();
            var menu = new OrderMenuParameters(MenuId.OrderMenuScreenMenu, 5001, true);

            // After finishing, the menu offers Unfinish but not Finish.
            orders.MarkOrderAsFinished(5001);

            Assert.True(orders.GetOrderModel(5001).IsFinished);
            Assert.True(orders.IsOrderFinished(5001));
            Assert.Contains(MenuItemModelId.OrderContextUnfinish, Menu(menu));
            Assert.DoesNotContain(MenuItemModelId.OrderContextFinish, Menu(menu));

            // Unfinishing clears the finished state, and the menu offers Finish again.
            _app.Resolve<IFinishOrderManager>().UnfinishOrder(5001);

            Assert.False(orders.GetOrderModel(5001).IsFinished);
            Assert.Contains(MenuItemModelId.OrderContextFinish, Menu(menu));
        }

        [Theory]
        [InlineData(OrderStatus.OrderStatusNewNoNumber, false)]
        [InlineData(OrderStatus.OrderStatusNewNumberFinished, false)]
        [InlineData(OrderStatus.OrderStatusUnchangedTA, true)]
        [InlineData(OrderStatus.OrderStatusChangedEM, true)]
        public async Task DeleteRemovesAnOrderMadeOnTheDeviceAndMarksOneFromTheOfficeDeletedAndFinished(OrderStatus state, bool fromTheOffice)
        {
            // NewNoNumber and NewNumberFinished orders are made on the device, so deleting removes
            // the row; UnchangedTA and ChangedEM orders come from the office and are kept.
            Insert(new Ordre { IdOrdre = 5001, Ordrenummer = "5001", Tilstand = state, Hovedeier = true, IdAns = 101 });
            var orders = _app.Resolve<IOrderManager>();

            // Deleting reports success in all four cases.
            Assert.True(await orders.DeleteOrderAsync(5001, null, false, false));

            using (var controller = new Controller())
            {
                var order = controller.Context.Find<Ordre>(5001);
                Assert.Equal(fromTheOffice, order != null);
                // When the row is kept, it must have Lest set to Deleted and count as finished;
                // when it is gone, the || short-circuits.
                Assert.True(order == null || (order.Lest == (int)OrderLest.Deleted && orders.IsOrderFinished(5001)));
            }
        }

        [Fact]
        public void ARejectedOrderCountsAsFinishedAndLeavesTheDeviceOnceTheOfficeHasIt()
        {
            // A rejected order next to a changed one, to show how each is handled.
            Insert(new Ordre { IdOrdre = 5001, Ordrenummer = "5001", Tilstand = OrderStatus.Rejected, Lest = (int)OrderLest.Rejected, Hovedeier = true, IdAns = 101 },
                new Ordre { IdOrdre = 5002, Ordrenummer = "5002", Tilstand = OrderStatus.OrderStatusChangedTA, Hovedeier = true, IdAns = 101 });
            Assert.True(_app.Resolve<IOrderManager>().IsOrderFinished(5001));

            // Once the server has received the order tables, the rejected order is removed and the
            // changed one returns to UnchangedTA.
            NorbeVio.Sync.SyncDatabase.OrderTablesReceivedOnServer();

            using (var controller = new Controller())
            {
                Assert.Null(controller.Context.Find<Ordre>(5001));
                Assert.Equal(OrderStatus.OrderStatusUnchangedTA, controller.Context.Find<Ordre>(5002).Tilstand);
            }
        }

        [Fact]
        public async Task AChecklistIsDoneWhenItsYesNoAndRequiredNumericAndListPointsAreAnswered()
        {
            // Checklist type 301 has three points: a yes/no point, a mandatory numeric point and a
            // mandatory list point whose values are stored as Latin-1 bytes.
            Insert(new Ordre { IdOrdre = 5001, Ordrenummer = "5001", Tilstand = OrderStatus.OrderStatusUnchangedTA, Hovedeier = true, IdAns = 101 },
                new SluttkontrollType { ID_SluttkontrollType = 301, Navn = "Sluttkontroll" },
                new Sluttkontroll { id = 1, Pos = 1, Tekst = "Jording", FR_SluttkontrollType = 301, Datatype = ChecklistItemType.YesNoNotrelevant },
                new Sluttkontroll { id = 2, Pos = 2, Tekst = "Isolasjon", FR_SluttkontrollType = 301, Datatype = ChecklistItemType.Numeric, Regler = ReglerFlags.ValueIsMandatory },
                new Sluttkontroll { id = 3, Pos = 3, Tekst = "Kabel", FR_SluttkontrollType = 301, Datatype = ChecklistItemType.List, Regler = ReglerFlags.ValueIsMandatory, Liste = Encoding.Latin1.GetBytes("2\rPFSP\rPN") },
                new SluttReg { ID_Sluttkontrollreg = 1, Ordrenummer = 5001, FR_SluttkontrollType = 301, Navn = "Sluttkontroll" });
            // Id 1 is the SluttReg row that links the checklist to order 5001.
            var items = _app.Resolve<IChecklistItemManager>().GetChecklistById(1, _app.Resolve<IChecklistRepository>()).Items;
            // No point is done before any answer is given.
            Assert.DoesNotContain(items, i => i.IsDone);

            var yesNo = items.Single(i => i.Id == 1);
            // The callback answers true, and changing the state of the yes/no point stores "1".
            await new CheckboxStateBehaviorResolver().GetStateBehavior(yesNo, (response, item) => Task.FromResult(true)).ChangeState();
            Assert.Equal("1", yesNo.State);
            items.Single(i => i.Id == 2).State = "230";
            // Answers the list point with its first picker value.
            items.Single(i => i.Id == 3).State = items.Single(i => i.Id == 3).PickerValues[0].Value;

            Assert.All(items, i => Assert.True(i.IsDone));
        }

        [Theory]
        [InlineData(OrderType.WorkOrder, true)]
        [InlineData(OrderType.InstallationOrder, false)]
        [InlineData(OrderType.RepairOrder, false)]
        [InlineData(OrderType.ServiceOrder, false)]
        public void TheOrderMenuOffersEquipmentOnOrdersWithEquipment(OrderType type, bool hidden)
        {
            // An in-memory model with no database row behind it.
            var order = new OrderModel { Id = 5001, Type = type };

            // Of the four types, only WorkOrder hides the equipment entry.
            Assert.Equal(hidden, _app.Resolve<IOrderMenuItemVisibilityProvider>().IsMenuItemHidden(MenuItemModelId.OrderMenuEquipment, order));
        }

        [Theory]
        [InlineData(true, MenuItemModelId.MaterialSearchListRemoveFromFavorites)]
        [InlineData(false, MenuItemModelId.MaterialSearchListAddToFavorites)]
        public void AnArticleMenuOffersOneFavouriteEntry(bool favourite, MenuItemModelId offered)
        {
            // The first flag is whether the article is a favourite; the other flags stay fixed in
            // both cases.
            var menu = Menu(new MaterialSearchListItemMenuParameters(MenuId.MaterialSearchListItemContextMenu, favourite, false, false, true, false, false));

            Assert.Contains(offered, menu);
            // Exactly one of the add and remove entries is offered.
            Assert.Single(menu, id => id == MenuItemModelId.MaterialSearchListAddToFavorites || id == MenuItemModelId.MaterialSearchListRemoveFromFavorites);
        }

        [Fact]
        public void APastEventIsOverdueAndOffersDoneDismissAndNewDate()
        {
            // An event at a fixed past time that the main participant may finish and move to a new
            // date.
            Insert(new Ordre { IdOrdre = 5001, Ordrenummer = "5001", Tilstand = OrderStatus.OrderStatusUnchangedTA, Hovedeier = true, IdAns = 101 },
                new OrderEvent { ID_OrderEvent = 1, FR_Order = 5001, Status = 0, EventType = EventType.SpecificDatetime, SpecificEventTime = "2024-05-01 10:00:00",
                    EventName = "Kontroll", EventMayFinishByMainParticipant = 1, DatesMayBeChangedByMainParticipant = 1 });
            var events = _app.Resolve<IEventManager>();

            var past = events.GetAllEvents().Single();
            // The calculated time is the stored time string parsed as a DateTime.
            Assert.Equal(new DateTime(2024, 5, 1, 10, 0, 0), past.CalculatedEventTime);
            // A time in the past puts the event in the Overdue count.
            Assert.Equal(1, events.CountEventsByDateStatus()[EventDateStatus.Overdue]);
            var menu = Menu(new EventListItemMenuParameters(past, false));
            Assert.Contains(MenuItemModelId.EventItemDone, menu);
            Assert.Contains(MenuItemModelId.EventItemDismiss, menu);
            Assert.Contains(MenuItemModelId.EventItemEditDate, menu);
        }
    }
}
