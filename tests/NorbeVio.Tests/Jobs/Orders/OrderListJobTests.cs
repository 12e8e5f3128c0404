/*
 * Drives the order list view model against the shared test database. The constructor installs the
 * fake screen, zeroes the last-used order preference and inserts three orders: two main-owner
 * orders and one free order. Each test opens the list, acts on it through a command, the URL
 * handler or the item-menu handler, and then checks the listed items, the selected group, the
 * navigation the fake recorded, or the stored row read back through a fresh Controller.
 */
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Map;
using NorbeVio.Content.OrderList;
using NorbeVio.Content.OrderMenu;
using NorbeVio.Content.Shared;
using NorbeVio.Content.Sync;
using NorbeVio.Services.UrlHandlingService;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Sync.Enums;
using NorbeVio.Tests.Schema;
using NorbeVio.Tests.Support;
using Xunit;

namespace NorbeVio.Tests.Jobs.Orders
{
    /// <summary>
    /// Jobs 1, 2, 9 and 13: the order list (main menu "Orders"), its map button and its item menu.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class OrderListJobTests : System.IDisposable
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own fixture, and
        /// Dispose releases it.
        /// </summary>
        private readonly AppFixture _app = new AppFixture();
        private readonly JobScreen _screen;

        public OrderListJobTests()
        {
            // Must come before any view model is created so the static services are already the
            // fakes.
            _screen = JobScreen.Install(_app);
            // Zeroed so every test starts from the same preference value.
            _app.Resolve<ISharedPreferences>().OrderListLastUsedOrderId = 0;
            using (var controller = new Controller())
            {
                // 5001 and 5002 are main-owner orders and appear in the default group, which Job01
                // checks.
                controller.Context.Insert(new Ordre { IdOrdre = 5001, Ordrenummer = "5001", Tilstand = OrderStatus.OrderStatusUnchangedTA, KundeNavn = "Hansen Bygg AS", Hovedeier = true, Arbeidssted = "Storgata 1" });
                controller.Context.Insert(new Ordre { IdOrdre = 5002, Ordrenummer = "5002", Tilstand = OrderStatus.OrderStatusUnchangedTA, KundeNavn = "Per Olsen", Hovedeier = true });
                // 5003 is only marked free, so the default group leaves it out and only the Free
                // group lists it.
                controller.Context.Insert(new Ordre { IdOrdre = 5003, Ordrenummer = "5003", Tilstand = OrderStatus.OrderStatusUnchangedTA, KundeNavn = "Free AS", Ledig = true });
            }
        }

        public void Dispose() => _app.Dispose();

        private Task<OrderListViewModel> OpenListAsync() => _app.InitializeAsync<OrderListViewModel, OrderListViewModel.NavigationData>(null);

        /// <summary>
        /// Reads through a new Controller so the assertion sees what was stored, not the view
        /// model's copy; the tests treat null as the row being gone.
        /// </summary>
        private static Ordre Order(int id)
        {
            using (var controller = new Controller())
            {
                return controller.Context.Find<Ordre>(id);
            }
        }

        [Fact]
        public async Task Job01_ListShowsOwnOrdersAndTapOpensTheOrderMenu()
        {
            var list = await OpenListAsync();

            // Sorted because only the set of listed ids is under test, not their order.
            Assert.Equal(new[] { 5001, 5002 }, list.Items.Select(i => i.OrderId).OrderBy(i => i).ToArray());
            await list.ItemTappedCommand.ExecuteAwaitable(list.Items.First(i => i.OrderId == 5002));

            Assert.Equal(typeof(OrderMenuViewModel), _screen.Navigation.Last.ViewModel);
            Assert.Equal(5002, ((OrderMenuViewModel.OrderMenuParams)_screen.Navigation.Last.Context).OrderId);
        }

        [Fact]
        public async Task Job01_AScannedOrderNumberOpensThatOrderFromAnyGroup()
        {
            var list = await OpenListAsync();

            // 5003 is not in the default group, so processing the scanned number switches the
            // group to All before opening that order's menu.
            Assert.True(await list.ProcessUrl(new UrlParseResultOrder { ID = "5003" }));

            Assert.Equal(OrdersListFilterType.All, (OrdersListFilterType)list.CurrentOrdersGroupVm.Tag);
            Assert.Equal(typeof(OrderMenuViewModel), _screen.Navigation.Last.ViewModel);
            Assert.Equal(5003, ((OrderMenuViewModel.OrderMenuParams)_screen.Navigation.Last.Context).OrderId);
        }

        [Fact]
        public async Task Job01_FreeOrdersHaveTheirOwnGroup()
        {
            var list = await OpenListAsync();

            // Changing the group reloads the items asynchronously; the fixed 100 ms delay gives
            // that reload time to finish before the assertion.
            list.CurrentOrdersGroupVm = list.OrdersListGroupVMs.Single(g => (OrdersListFilterType)g.Tag == OrdersListFilterType.Free);
            await Task.Delay(100);

            Assert.Equal(new[] { 5003 }, list.Items.Select(i => i.OrderId).ToArray());
        }

        [Fact]
        public async Task Job02_ShowAllOnMapPinsEveryListedOrder()
        {
            var list = await OpenListAsync();

            // Cast so the command can be awaited until its navigation has been recorded.
            await ((NorbeVio.Core.ViewModels.CustomCommand)list.ShowAllOrderMapCommand).ExecuteAwaitable(null);

            Assert.Equal(typeof(MultiPinMapViewModel), _screen.Navigation.Last.ViewModel);
            // Two pins, one for each order in the default group.
            Assert.Equal(2, ((BaseMapViewModel.NavigationData)_screen.Navigation.Last.Context).LocationInfos.Count);
        }

        [Fact]
        public async Task Job09_ChangeToFreeOrderMovesItToTheFreeGroup()
        {
            var list = await OpenListAsync();

            // After the change the list follows the order into the Free group.
            await list.ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.OrderListItemContextChangeToFreeOrder), list.Items.First(i => i.OrderId == 5001));

            Assert.True(Order(5001).Ledig);
            Assert.Equal(OrdersListFilterType.Free, (OrdersListFilterType)list.CurrentOrdersGroupVm.Tag);
            Assert.Contains(list.Items, i => i.OrderId == 5001);
        }

        [Fact]
        public async Task Job09_ActivateFreeOrderAsksTheServerForIt()
        {
            var list = await OpenListAsync();
            list.CurrentOrdersGroupVm = list.OrdersListGroupVMs.Single(g => (OrdersListFilterType)g.Tag == OrdersListFilterType.Free);
            await Task.Delay(100);

            // Single works because the Free group holds only 5003.
            await list.ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.OrderListItemContextActivateFreeOrder), list.Items.Single());

            Assert.Equal(("NavigateToRootAsync", typeof(SyncViewModel)), (_screen.Navigation.Last.Method, _screen.Navigation.Last.ViewModel));
            var sync = (SyncViewModel.SyncParameters)_screen.Navigation.Last.Context;
            // The participant id is the order id negated: order 5003 gives -5003.
            Assert.Equal((SyncType.Up, 5003, -5003), (sync.SyncType, sync.AktiverOrdre, sync.AktiverOrdreDeltager));
        }

        [Fact]
        public async Task Job13_FavouriteAndDelete()
        {
            var list = await OpenListAsync();

            await list.ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.OrderListItemContextAddToFavorites), list.Items.First(i => i.OrderId == 5002));
            Assert.Equal(OrdersListFilterType.Favourites, (OrdersListFilterType)list.CurrentOrdersGroupVm.Tag);
            Assert.Equal(new[] { 5002 }, list.Items.Select(i => i.OrderId).ToArray());

            // Queues a Yes for the delete's confirmation; an empty queue would answer No.
            _screen.Dialog.Answers.Enqueue(true);
            await list.ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.OrderListItemContextDelete), list.Items.Single());

            // Deleting keeps the row and sets its Lest to Deleted, while the list drops the item.
            Assert.Equal((int)OrderLest.Deleted, Order(5002).Lest);
            Assert.Empty(list.Items);
        }

        [Fact]
        public async Task Job13_DeleteIsRefusedWhileAPurchaseOrderIsSent()
        {
            using (var controller = new Controller())
            {
                // A purchase order with Sendt = 1 on 5001 makes the delete refuse, so no answer is
                // queued.
                controller.Context.Insert(new Bestilling { IdBestilling = 1, IdOrdre = 5001, Sendt = 1 });
            }
            var list = await OpenListAsync();

            await list.ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.OrderListItemContextDelete), list.Items.First(i => i.OrderId == 5001));

            // The row still exists and the item stays listed.
            Assert.NotNull(Order(5001));
            Assert.Contains(list.Items, i => i.OrderId == 5001);
        }
    }
}
