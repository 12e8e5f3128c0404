/*
 * Runs the supplier stock query and the delivery-note import end to end against the test database,
 * through the app's own view models and managers. The constructor grants the two purchasing rights
 * and seeds an employee, wholesaler 7 and order 5501, which the tests refer to by those ids.
 * SupplierConnection adds the wholesaler's connection row, whose web-service fields decide where
 * the stock query goes. The stock test stands up an HttpListener on a free loopback port and
 * checks both what the app sent and what it shows. The delivery-note test drives the wizard and
 * checks the material row written to the order.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.DeliveryNote;
using NorbeVio.Content.OrderList;
using NorbeVio.Content.PurchaseOrders;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Tests.Schema;
using NorbeVio.Tests.Support;
using NorbeVio.Wizards.DeliveryNoteWizard;
using NorbeVio.Wizards.DeliveryNoteWizard.Steps;
using Xunit;

namespace NorbeVio.Tests.Jobs.Purchasing
{
    /// <summary>
    /// Jobs 55 and 57: a supplier's stock query and its delivery notes. The supplier's service is
    /// played on this machine only as far as it answers one stock query; delivery notes come over
    /// the supplier's FTP server, which is not here, so the wizard starts from a note as the
    /// list hands it over.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class SupplierJobTests : IDisposable
    {
        private readonly AppFixture _app = new AppFixture();
        private readonly JobScreen _screen;

        public SupplierJobTests()
        {
            // Install comes first because the view models opened later navigate through this
            // screen, and the assertions read its recorded navigation.
            _screen = JobScreen.Install(_app);
            // The |= adds both purchasing rights and leaves any other rights as they were.
            JobHelpers.ChangeSettings(_app, s => s.Rettigheter |= SettingsRights.HPCOrder | SettingsRights.HPCConnectToOrders);
            using (var controller = new Controller())
            {
                controller.Context.Insert(new Ansatte { IdAns = 1, Navn = "Ola Nordmann", IdBaksystem = "A1" });
                controller.Context.Insert(new Grossist { ID_Grossist = 7, Navn = "Elektrogrossisten AS", IdBaksystem = "G7" });
                // The order number string "5501" is the one the delivery note in Job 57 names, so
                // that note's material lands on this order.
                controller.Context.Insert(new Ordre { IdOrdre = 5501, Ordrenummer = "5501", Tilstand = OrderStatus.OrderStatusUnchangedTA, KundeNavn = "Hansen Bygg AS", Hovedeier = true });
            }
        }

        public void Dispose() => _app.Dispose();

        /// <summary>
        /// Adds connection 3 for wholesaler 7. The VS fields feed the stock query with its server,
        /// command path, user and password; an empty server is passed where no stock query is made.
        /// </summary>
        private static void SupplierConnection(string webServer)
        {
            using (var controller = new Controller())
            {
                controller.Context.Insert(new GrossistFTP
                {
                    IDGrossistFTP = 3, Navn = "Elektrogrossisten", FR_Grossist = 7, Kundenr = "K-55", PakkseddelTillatt = true, ServerIP = "127.0.0.1", FR_Filformat_Pakkseddel = (int)PurchaseOrderFileFormat.EfoNelfo40,
                    VSServerIP = webServer, VSKommando = "/stock", VSBrukerID = "montør", VSPassord = "hemmelig", FR_Filformat_VS = (int)PurchaseOrderFileFormat.Handyman
                });
            }
        }

        [Fact]
        public async Task Job55_StockQueryGoesToTheSupplierAndItsAnswerIsShown()
        {
            // Binding port 0 lets the OS pick a free port. The probe is released at once so that
            // the HttpListener below can take the same port.
            int port;
            using (var probe = new TcpListener(IPAddress.Loopback, 0))
            {
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
            }
            SupplierConnection("127.0.0.1:" + port);
            using (var controller = new Controller())
            {
                // Purchase order -1 holds one line for article 1016035 at wholesaler 7, and the
                // query screen is expected to preselect that wholesaler.
                controller.Context.Execute("INSERT INTO Bestilling (IdBestilling, Navn) VALUES (-1, 'Stikkontakter')");
                controller.Context.Execute("INSERT INTO BestillingVare (IdBestillingVare, IdBestilling, VareNummer, FR_Grossist, Antall) VALUES (1, -1, '1016035', 7, 7)");
            }
            using (var supplier = new HttpListener())
            {
                supplier.Prefixes.Add($"http://127.0.0.1:{port}/stock/");
                supplier.Start();
                // The task starts before the query so that a request is already awaited when the
                // app sends it. It returns the query string and the body for the asserts.
                var answered = Task.Run(async () =>
                {
                    var call = await supplier.GetContextAsync();
                    var body = new StreamReader(call.Request.InputStream).ReadToEnd();
                    // The reply lists one article with CurrentStock 40, which the list view model
                    // must show as StockLevel 40.
                    var reply = Encoding.UTF8.GetBytes("<StockQuery><ArticleList><Article><WareHouseNr>22</WareHouseNr><WareHouseName>Oslo</WareHouseName>" +
                                                       "<ArticleNr>1016035</ArticleNr><CurrentStock>40</CurrentStock><DeliveryDate>2026-01-05T00:00:00</DeliveryDate></Article></ArticleList></StockQuery>");
                    call.Response.ContentType = "text/xml";
                    call.Response.OutputStream.Write(reply, 0, reply.Length);
                    call.Response.Close();
                    return (call.Request.Url.Query, body);
                });

                var query = await _app.InitializeAsync<QuerySupplierViewModel, QuerySupplierViewModel.NavigationData>(
                    new QuerySupplierViewModel.NavigationData(new NorbeVio.Bll.Models.PurchaseOrderListModel(PurchaseOrderListStatus.NotSent) { Id = -1 }));
                Assert.Equal(7, query.SelectedWholesaler.Id);
                await query.CheckStoreCommand.ExecuteAwaitable(null);

                var (url, request) = await answered;
                // The user ID travels URL-encoded in the query string as u=..., so the non-ASCII
                // letter is compared in its encoded form.
                Assert.Contains("u=" + WebUtility.UrlEncode("montør"), url);
                Assert.Contains("<ArticleNr>1016035</ArticleNr>", request);
                var shown = (PurchaseOrderListItemListViewModel.NavigationData)_screen.Navigation.Last.Context;
                Assert.Equal(PurchaseOrderListItemListViewModel.Mode.CheckSupplier, shown.Mode);
                Assert.Equal(40, shown.CheckSupplierData.ArticleList.Single().StockLevel);
            }
        }

        [Fact]
        public async Task Job57_DeliveryNoteForAnOrderPutsItsArticlesOnTheOrder()
        {
            // The web server is left empty because this test uses only the delivery-note side of
            // the connection.
            SupplierConnection("");
            var suppliers = await _app.InitializeAsync<DeliveryNoteSuppliersListViewModel, NullContext>();
            // The only supplier in the list is connection 3. Tapping it navigates to the delivery
            // note list, whose navigation data carries the supplier model the wizard needs.
            await suppliers.ItemTappedCommand.ExecuteAwaitable(suppliers.Items.Single());
            var supplier = ((DeliveryNoteListViewModel.NavigationData)_screen.Navigation.Last.Context).Supplier;

            var note = new NorbeVio.Bll.Models.DeliveryNoteModel
            {
                OrderNumber = "5501", SellerOrderNumber = "SO-77", WholesalerReference = "REF-9", Date = DateTime.Today,
                Items = { new NorbeVio.Bll.Models.DeliveryNoteItem { ItemNumber = "1000123", Description = "Kabel PFSP 3x2,5", Amount = 25, MeasurementUnit = "m", LineNumber = "1" } }
            };
            // The wizard is built by hand from the screen's navigation and the app's services,
            // with the suppliers view model as the last argument.
            var wizard = new DeliveryNoteWizardController(_screen.Navigation as NorbeVio.Core.Navigation.INavigationService, _app.Resolve<NorbeVio.Core.Navigation.IDialogService>(), _app.Resolve<IDeliveryNoteManager>(), suppliers);
            await wizard.RunWizardFlow(supplier, note, "pakkseddel_77.xml");
            // RunWizardFlow leaves the details step on the navigation stack with the wizard as its
            // context. The test opens that step itself and copies its fields back with
            // SaveDataToContext before Save.
            var details = await _app.InitializeAsync<DeliveryNoteWizardDetailsStepViewModel, DeliveryNoteWizardController>((DeliveryNoteWizardController)_screen.Navigation.Last.Context);
            details.SaveDataToContext();
            await wizard.Save();

            using (var controller = new Controller())
            {
                // Save must write exactly one material row on order 5501, carrying the note line's
                // article number and amount 25.
                var material = Assert.Single(controller.Context.Table<Materiell>().Where(m => m.OrdreNummer == 5501).ToList());
                Assert.Equal(("1000123", 25.0), (material.VareNummer, material.Antall));
            }
            Assert.Equal(typeof(OrderListViewModel), _screen.Navigation.Last.ViewModel);
        }
    }
}
