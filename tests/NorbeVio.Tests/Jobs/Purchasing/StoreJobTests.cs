/*
 * Tests the user's own store, store 10, seeded with two stock-controlled articles: 50 m of cable
 * and 3 sockets. One test discards cable from the store list and checks the lowered stock and the
 * change row queued for sync. The other completes a stocktaking and checks that counted
 * quantities, and the untouched one, are written for sync before the sync page opens. Stock is
 * read back through the Stock helper.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Content.Shared;
using NorbeVio.Content.StockTaking;
using NorbeVio.Content.StoreItemAddReturnDiscard;
using NorbeVio.Content.StoreItemList;
using NorbeVio.Content.Sync;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Models;
using NorbeVio.Tests.Schema;
using NorbeVio.Tests.Support;
using Xunit;

namespace NorbeVio.Tests.Jobs.Purchasing
{
    /// <summary>
    /// Jobs 58 and 59: the user's own (van) store and its stocktaking.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class StoreJobTests : IDisposable
    {
        private readonly AppFixture _app = new AppFixture();
        private readonly JobScreen _screen;

        public StoreJobTests()
        {
            _screen = JobScreen.Install(_app);
            // Points the settings at store 10 so the lists show this store's items.
            JobHelpers.ChangeSettings(_app, s => s.LagerNr = 10);
            using (var controller = new Controller())
            {
                controller.Context.Insert(new Lager { LagerNr = 10, LagerNavn = "Bil 1" });
                controller.Context.Insert(new EgetLager { VareNummer = "1000123", Beskrivelse = "Kabel PFSP 3x2,5", Enhet = "m", Beholdning = 50, Lagerstyres = true });
                controller.Context.Insert(new EgetLager { VareNummer = "2000456", Beskrivelse = "Stikkontakt", Enhet = "stk", Beholdning = 3, Lagerstyres = true });
            }
        }

        public void Dispose() => _app.Dispose();

        private static EgetLager Stock(string article)
        {
            using (var controller = new Controller())
            {
                // Single throws if the article is missing or listed twice.
                return controller.Context.Table<EgetLager>().Single(e => e.VareNummer == article);
            }
        }

        [Fact]
        public async Task Job58_DiscardedArticleLeavesTheStoreAndIsReported()
        {
            var list = await _app.InitializeAsync<StoreItemListViewModel, NullContext>();
            // The property is named AricleNumber on the list item.
            var cable = list.Items.Single(i => i.AricleNumber == "1000123");
            await list.ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.StoreItemList_AddReturnDiscard_Discard), cable);

            // The discard screen is started from the context the menu action recorded.
            var discard = await _app.InitializeAsync<StoreItemAddReturnDiscardViewModel, StoreItemAddReturnDiscardViewModel.NavigationData>((StoreItemAddReturnDiscardViewModel.NavigationData)_screen.Navigation.Last.Context);
            discard.Quantity = 5;
            await ((CustomCommand)discard.ConfirmCommand).ExecuteAwaitable(null);

            // Worked example: 50 on hand minus 5 discarded leaves 45.
            Assert.Equal(45, Stock("1000123").Beholdning);
            using (var controller = new Controller())
            {
                var change = Assert.Single(controller.Context.Table<SyncLagerEndring>().ToList());
                // The change is queued as a negative quantity, -5, for store 10.
                Assert.Equal(("1000123", -5.0, 10), (change.VareNummer, change.Beholdning, change.FR_Lager));
            }
        }

        [Fact]
        public async Task Job59_CompletedStocktakingSendsTheCountedQuantities()
        {
            var dialogs = JobHelpers.RecordDialogs(_app, true);
            var stocktaking = await _app.InitializeAsync<StockTakingListViewModel, NullContext>();
            // Both stock-controlled articles are offered for counting.
            Assert.Equal(2, stocktaking.Items.Count);

            // The cable is counted at 47 against 50 on hand, and the sockets are left uncounted.
            stocktaking.Items.Single(i => i.Model.ItemNumber == "1000123").CountedQuantityBinding = 47;
            await ((CustomCommand)stocktaking.CompleteCommand).ExecuteAwaitable(null);

            using (var controller = new Controller())
            {
                var sent = controller.Context.Table<SyncLagerStatus>().ToList().ToDictionary(s => s.VareNummer, s => s.Beholdning);
                Assert.Equal(47, sent["1000123"]);
                // The uncounted article is sent with its current stock of 3.
                Assert.Equal(3, sent["2000456"]);
            }
            // Completing the stocktaking leads to the sync page.
            Assert.Equal(typeof(SyncViewModel), _screen.Navigation.Last.ViewModel);
        }
    }
}
