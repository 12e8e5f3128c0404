/*
 * Covers creating, sending and receiving purchase orders. Each test seeds store 10, employee 1 as
 * the only official in charge, and main-owner order 5401, and grants the order rights through the
 * settings. The PurchaseOrder helper writes orders directly to the database, and Stored reads them
 * back. Because the recording navigator only notes where a screen wants to go, each test starts
 * the next view model itself from the recorded navigation context. It then checks the saved rows,
 * the sync queue tables and the list contents.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Content.MaterialSearch;
using NorbeVio.Content.PurchaseOrders;
using NorbeVio.Content.PurchaseOrders.Reception;
using NorbeVio.Content.PurchaseOrderSend;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Tests.Schema;
using NorbeVio.Tests.Support;
using Xunit;

namespace NorbeVio.Tests.Jobs.Purchasing
{
    /// <summary>
    /// Jobs 53, 54 and 56: purchase orders are made, sent through the office and received.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class PurchaseOrderJobTests : IDisposable
    {
        private readonly AppFixture _app = new AppFixture();
        private readonly JobScreen _screen;

        public PurchaseOrderJobTests()
        {
            _screen = JobScreen.Install(_app);
            JobHelpers.ChangeSettings(_app, s =>
            {
                // Store 10 matches the Lager row inserted below.
                s.LagerNr = 10;
                // The |= adds the order rights while keeping any rights already set.
                s.Rettigheter |= SettingsRights.HPCOrder | SettingsRights.HPCConnectToOrders;
            });
            using (var controller = new Controller())
            {
                // Employee 1 is the official that the editors pick by Id == 1.
                controller.Context.Insert(new Ansatte { IdAns = 1, Navn = "Ola Nordmann", IdBaksystem = "A1", Innstillinger = 1 });
                controller.Context.Insert(new Lager { LagerNr = 10, LagerNavn = "Bil 1" });
                controller.Context.Insert(new Ordre { IdOrdre = 5401, Ordrenummer = "5401", Tilstand = OrderStatus.OrderStatusUnchangedTA, KundeNavn = "Hansen Bygg AS", Hovedeier = true });
            }
        }

        public void Dispose() => _app.Dispose();

        /// <summary>
        /// Writes an order header with official 1 and UnikID "U"+id, then one line per tuple at
        /// price 10. For example, (-1, 5401, 0, ("1000123", 10)) gives an unsent order on 5401 with
        /// one line of 10 units. The tests pass negative ids.
        /// </summary>
        private static void PurchaseOrder(int id, int orderId, int sent, params (string Article, double Quantity)[] lines)
        {
            using (var controller = new Controller())
            {
                controller.Context.Insert(new Bestilling { IdBestilling = id, Navn = "Bestilling " + id, IdOrdre = orderId, Saksbehandler = 1, Sendt = sent, UnikID = "U" + id });
                foreach (var (article, quantity) in lines)
                {
                    controller.Context.Insert(new BestillingVare { IdBestilling = id, VareNummer = article, Beskrivelse = "Vare " + article, Antall = quantity, Pris = 10 });
                }
            }
        }

        /// <summary>
        /// Returns null when no order has that id, because FirstOrDefault is used.
        /// </summary>
        private static Bestilling Stored(int id)
        {
            using (var controller = new Controller())
            {
                return controller.Context.Table<Bestilling>().FirstOrDefault(b => b.IdBestilling == id);
            }
        }

        private Task<PurchaseOrderListViewModel> OpenListAsync(PurchaseOrderListViewModel.NavigationData data) =>
            _app.InitializeAsync<PurchaseOrderListViewModel, PurchaseOrderListViewModel.NavigationData>(data);

        [Fact]
        public async Task Job53_NewPurchaseOrderForTheOwnStoreIsSavedAndOpensTheArticleSearch()
        {
            var list = await OpenListAsync(new PurchaseOrderListViewModel.NavigationData());
            await ((CustomCommand)list.AddPurchaseOrderCommand).ExecuteAwaitable(null);

            // The list only recorded a navigation to the editor, so the test builds the editor
            // from that recorded context.
            var editor = await _app.InitializeAsync<PurchaseOrderEditorViewModel, PurchaseOrderEditorViewModel.NavigationData>((PurchaseOrderEditorViewModel.NavigationData)_screen.Navigation.Last.Context);
            // A new order defaults to the own-store type.
            Assert.Same(editor.OwnStoreButton, editor.SelectedPurchaseOrderType);
            editor.SelectedOfficialInCharge = editor.OfficialInCharges.Single(o => o.Id == 1);
            await ((CustomCommand)editor.SaveCommand).ExecuteAwaitable(null);

            // Saving hands a ScreenResult back through navigation, and that result carries the
            // stored model.
            var result = (PurchaseOrderEditorViewModel.ScreenResult)_screen.Navigation.Last.Context;
            var stored = Stored(result.Model.IdBestilling);
            // An own-store order is not tied to an order (0), has official 1, and is unsent (0).
            Assert.Equal((editor.Name.Value, 0, 1, 0), (stored.Navn, stored.IdOrdre, stored.Saksbehandler, stored.Sendt));
            // Passing the editor's result back to the list makes it open the article search for
            // the new order.
            await list.ReactivateAsync(result);
            Assert.Equal(typeof(MaterialSearchViewModel), _screen.Navigation.Last.ViewModel);
        }

        [Fact]
        public async Task Job53_PurchaseOrderNeedsAnOfficialInCharge()
        {
            // Clears the remembered person in charge so that no official is preselected.
            _app.Resolve<NorbeVio.Bll.SharedPreferences.ISharedPreferences>().LastUsedPersonInChargeId = 0;
            var editor = await _app.InitializeAsync<PurchaseOrderEditorViewModel, PurchaseOrderEditorViewModel.NavigationData>(
                new PurchaseOrderEditorViewModel.NavigationData(PurchaseOrderEditorViewModel.PurchaseOrderModeType.Add));

            // Saving is blocked until an official is chosen.
            Assert.False(editor.SaveCommand.CanExecute(null));
            editor.SelectedOfficialInCharge = editor.OfficialInCharges.Single(o => o.Id == 1);
            Assert.True(editor.SaveCommand.CanExecute(null));
        }

        [Fact]
        public async Task Job53_SecondPurchaseOrderOfTheDayGetsItsOwnName()
        {
            var first = await _app.InitializeAsync<PurchaseOrderEditorViewModel, PurchaseOrderEditorViewModel.NavigationData>(
                new PurchaseOrderEditorViewModel.NavigationData(PurchaseOrderEditorViewModel.PurchaseOrderModeType.Add));
            first.SelectedOfficialInCharge = first.OfficialInCharges.Single(o => o.Id == 1);
            await ((CustomCommand)first.SaveCommand).ExecuteAwaitable(null);

            var second = await _app.InitializeAsync<PurchaseOrderEditorViewModel, PurchaseOrderEditorViewModel.NavigationData>(
                new PurchaseOrderEditorViewModel.NavigationData(PurchaseOrderEditorViewModel.PurchaseOrderModeType.Add));

            // The first order's name is taken once it is saved, so the second gets the same name
            // with "2" appended, for example "X" becomes "X2".
            Assert.Equal(first.Name.Value + "2", second.Name.Value);
        }

        [Fact]
        public async Task Job54_PurchaseOrderSentThroughTheOfficeIsMarkedSentAndQueuedForSync()
        {
            PurchaseOrder(-1, 5401, 0, ("1000123", 10));
            var list = await OpenListAsync(new PurchaseOrderListViewModel.NavigationData());
            // Triggers the Send entry of the item's menu, which navigates to the send screen.
            await list.ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.PurchaseOrderListItemSend), list.Items.Single(i => i.Id == -1));

            var send = await _app.InitializeAsync<PurchaseOrderSendGeneralViewModel, PurchaseOrderSendNavParam>((PurchaseOrderSendNavParam)_screen.Navigation.Last.Context);
            // Sending through the office is the preselected choice.
            Assert.True(send.IsSendToOfficeSelected);
            await ((CustomCommand)send.NextCommand).ExecuteAwaitable(null);

            var stored = Stored(-1);
            // The header's Sendt value changes to the Sent state.
            Assert.Equal((int)PurchaseOrderSentState.Sent, stored.Sendt);
            using (var controller = new Controller())
            {
                // A sync queue row is written for the order, and it carries order number 5401.
                var queued = Assert.Single(controller.Context.Table<SyncBestilling>().ToList());
                Assert.Equal(5401, queued.IdOrdre);
            }
        }

        [Fact]
        public async Task Job56_ReceivedGoodsBecomeMaterialsOnTheOrder()
        {
            // Sendt = 1 makes the order appear in the receipts list.
            PurchaseOrder(-2, 5401, 1, ("1000123", 10));
            var list = await OpenListAsync(PurchaseOrderListViewModel.NavigationData.Receipts());
            var item = Assert.Single(list.Items);
            // Accepting from the menu goes straight to confirmation with every line received.
            await list.ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.PurchaseOrderListItemAccept), item);

            var confirm = await _app.InitializeAsync<PurchaseOrderConfirmReceiptViewModel, PurchaseOrderConfirmReceiptViewModel.NavigationData>((PurchaseOrderConfirmReceiptViewModel.NavigationData)_screen.Navigation.Last.Context);
            JobHelpers.Present(_app, confirm);
            await ((CustomCommand)confirm.ConfirmCommand).ExecuteAwaitable(null);

            using (var controller = new Controller())
            {
                // The received line becomes exactly one material row on order 5401 with the same
                // article and quantity.
                var material = Assert.Single(controller.Context.Table<Materiell>().Where(m => m.OrdreNummer == 5401).ToList());
                Assert.Equal(("1000123", 10.0), (material.VareNummer, material.Antall));
            }
            // The order is marked as fully received.
            Assert.Equal(MottattInfo.Mottatt, Stored(-2).AlleMottatt);
        }
    
        [Fact]
        public async Task Job56_PartlyReceivedPurchaseOrderStaysAmongTheReceipts()
        {
            // Two lines, 10 of 1000123 and 5 of 2000456.
            PurchaseOrder(-3, 5401, 1, ("1000123", 10), ("2000456", 5));
            var receipts = await OpenListAsync(PurchaseOrderListViewModel.NavigationData.Receipts());
            // Tapping the item opens the line list, where quantities can be adjusted before
            // accepting.
            await receipts.ItemTappedCommand.ExecuteAwaitable(receipts.Items.Single());

            var lines = await _app.InitializeAsync<PurchaseOrderReceptionMaterialListViewModel, PurchaseOrderReceptionMaterialListViewModel.NavigationData>((PurchaseOrderReceptionMaterialListViewModel.NavigationData)_screen.Navigation.Last.Context);
            // Only 4 of the 10 are taken in.
            lines.Items.Single(l => l.ItemNumber == "1000123").AdjustedQuantity = 4;
            await ((CustomCommand)lines.AcceptCommand).ExecuteAwaitable(null);
            var confirm = await _app.InitializeAsync<PurchaseOrderConfirmReceiptViewModel, PurchaseOrderConfirmReceiptViewModel.NavigationData>((PurchaseOrderConfirmReceiptViewModel.NavigationData)_screen.Navigation.Last.Context);
            JobHelpers.Present(_app, confirm);
            await ((CustomCommand)confirm.ConfirmCommand).ExecuteAwaitable(null);

            // A partial receipt is marked partly received.
            Assert.Equal(MottattInfo.DelvisMottatt, Stored(-3).AlleMottatt);
            receipts = await OpenListAsync(PurchaseOrderListViewModel.NavigationData.Receipts());
            // The list is reopened to check that the order is still shown among the receipts.
            Assert.Contains(receipts.Items, i => i.Id == -3);
        }
    }
}
