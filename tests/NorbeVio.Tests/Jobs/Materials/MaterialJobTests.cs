/*
 * Exercises the material screens against the shared test database. The constructor seeds user 101,
 * order 5001, wholesaler 7 and one price-list article, 1001234 at 12.5 per m. Tests open the
 * material search on the supplier catalogue, then tap an item or pick a context menu entry. They
 * follow the navigation JobScreen recorded by opening the next view model with its recorded
 * context, and finally read the Materiell table to see what reached the order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.ArticleList;
using NorbeVio.Content.ArticleRequest;
using NorbeVio.Content.InstalledMaterialHandling;
using NorbeVio.Content.MaterialDetails;
using NorbeVio.Content.MaterialSearch;
using NorbeVio.Content.MaterialSearch.Base;
using NorbeVio.Content.MaterialSearch.SuppliersCatalogue;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Services.PhoneMessaging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Tests.Schema;
using NorbeVio.Tests.Support;
using Xunit;

namespace NorbeVio.Tests.Jobs.Materials
{
    /// <summary>
    /// Jobs 28-31: materials on an order, article look-up, installed material and stock requests.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class MaterialJobTests : IDisposable
    {
        /// <summary>
        /// A new fixture per test instance, so each test starts from its own seed and is released
        /// in Dispose.
        /// </summary>
        private readonly AppFixture _app = new AppFixture();
        private readonly JobScreen _screen;

        public MaterialJobTests()
        {
            _screen = JobScreen.Install(_app);
            using (var controller = new Controller())
            {
                controller.Context.Execute("UPDATE Settings SET IdAns = 101");
                controller.Context.Insert(new Ansatte { IdAns = 101, Navn = "Ola Nordmann", Innstillinger = 64 | 2 });
                controller.Context.Insert(new Ordre { IdOrdre = 5001, Ordrenummer = "P-5001", Tilstand = OrderStatus.OrderStatusUnchangedTA, KundeNavn = "Hansen Bygg AS", Hovedeier = true, IdAns = 101 });
                controller.Context.Insert(new Grossist { ID_Grossist = 7, Navn = "Elektroskandia", IdBaksystem = "ES" });
                controller.Context.Insert(new Prisliste { VareNummer = "1001234", Beskrivelse = "Cable PFSP 3x2.5", Enhet = "m", Pris = 12.5, FR_Grossist = 7 });
            }
        }

        public void Dispose() => _app.Dispose();

        /// <summary>
        /// Opens its own Controller on each call, so it reads committed rows rather than screen
        /// state.
        /// </summary>
        private static Materiell[] OrderMaterials()
        {
            using (var controller = new Controller())
            {
                return controller.Context.Table<Materiell>().ToArray();
            }
        }

        /// <summary>
        /// Switches the search to the supplier catalogue and waits until its list has items, then
        /// returns that list's view model for the test to drive.
        /// </summary>
        private async Task<IMaterialSearchContentViewModelBase> OpenSearch(MaterialSearchViewModel.NavigationData context)
        {
            var search = await _app.InitializeAsync<MaterialSearchViewModel, MaterialSearchViewModel.NavigationData>(context);
            search.SelectedSearchSource = search.MaterialSearchSources.Single(s => s.Tag == MaterialSearchSource.SuppliersCatalogue);
            // Every link can be null until the catalogue has loaded; the ?. chain keeps the
            // condition false until then.
            await WaitFor(() => search.SelectedSearchSource.ListContentVM?.BaseItems?.Count > 0);
            return search.SelectedSearchSource.ListContentVM;
        }

        [Fact]
        public async Task Job28_AddAMaterialFromTheSupplierCatalogueToAnOrder()
        {
            var catalogue = await OpenSearch(MaterialSearchViewModel.NavigationData.AddToOrder(5001, 0));

            // In add-to-order mode a tap navigates to material details; IsType fails if the last
            // recorded navigation carried other params.
            await catalogue.PublicProcessItemTapped(catalogue.BaseItems.Single(i => i.ArticleNumber == "1001234"));
            var details = await _app.InitializeAsync<MaterialDetailsViewModel, MaterialDetailsViewModel.NavigationData>(
                Assert.IsType<MaterialDetailsViewModel.NavigationData>(_screen.Navigation.Last.Context));
            Show(details);
            details.ActualQuantity = 25;
            await ((CustomCommand)details.SubmitCommand).ExecuteAwaitable(null);

            var material = Assert.Single(OrderMaterials());
            // The stored line takes order id 5001, wholesaler 7 and the price of 12.5 from the
            // price list, with the 25 entered.
            Assert.Equal((5001, "1001234", 7, 25.0, 12.5), (material.OrdreNummer, material.VareNummer, material.FR_Grossist, material.Antall, material.Pris));
        }

        [Fact]
        public async Task Job29_LookUpAnArticleWithoutAnOrder()
        {
            var catalogue = await OpenSearch(MaterialSearchViewModel.NavigationData.Find());
            var article = catalogue.BaseItems.Single(i => i.ArticleNumber == "1001234");

            await catalogue.PublicProcessItemTapped(article);
            // In find mode, with no order, a tap must not open material details.
            Assert.DoesNotContain(_screen.Navigation.Calls, c => c.ViewModel == typeof(MaterialDetailsViewModel));
            await ((SuppliersCatalogueViewModel)catalogue).ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.MaterialSearchListMaterialInfo), (SuppliersCatalogueItemViewModel)article);
            var info = await _app.InitializeAsync<ArticleRequestDetailsViewModel, ArticleRequestDetailsViewModel.NavigationData>(
                Assert.IsType<ArticleRequestDetailsViewModel.NavigationData>(_screen.Navigation.Last.Context));

            // Material info opens the article request screen read-only, filled from the price-list
            // row. Nothing is added to any order.
            Assert.True(info.IsReadOnly);
            Assert.Equal(("Cable PFSP 3x2.5", 12.5, "m"), (info.Description, info.Price, info.Unit));
            Assert.Empty(OrderMaterials());
        }

        [Fact]
        public async Task Job30_RemoveInstalledMaterialFromEquipment()
        {
            using (var controller = new Controller())
            {
                // Ten metres of the article installed, the quantity the removal is taken from.
                controller.Context.Insert(new MateriellInstalled { IdMatrInstalled = 1, Varenummer = "1001234", Beskrivelse = "Cable PFSP 3x2.5", Enhet = "m", Antall = 10, FR_Grossist = 7 });
            }
            var handling = await _app.InitializeAsync<InstalledMaterialHandlingViewModel, InstalledMaterialHandlingViewModel.NavigationData>(
                InstalledMaterialHandlingViewModel.NavigationData.Remove(1, 5001, true));
            Show(handling);
            handling.Quantity = 4;
            await ((CustomCommand)handling.ConfirmCommand).ExecuteAwaitable(null);

            var removal = Assert.Single(OrderMaterials());
            // Removing 4 is stored as a material line of -4 on order 5001.
            Assert.Equal((5001, "1001234", -4.0), (removal.OrdreNummer, removal.VareNummer, removal.Antall));
        }

        [Fact]
        public async Task Job31_FindWhoHasAnArticleInStockAndCallThem()
        {
            var calls = new List<string>();
            // Fakes the phone service: each call is logged as "method args". Getters starting with
            // get_Can return true, and every other call returns null.
            JobHelpers.Fake<IPhoneMessagingService>(_app, (method, args) =>
            {
                calls.Add(method + " " + string.Join(",", args));
                return method.StartsWith("get_Can") ? (object)true : null;
            });
            var catalogue = await OpenSearch(MaterialSearchViewModel.NavigationData.AddToOrder(5001, 0));
            // Request on the only catalogue item opens an editable article request for its article
            // number.
            await ((SuppliersCatalogueViewModel)catalogue).ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.MaterialSearchListItemRequest), (SuppliersCatalogueItemViewModel)catalogue.BaseItems.Single());
            var request = await _app.InitializeAsync<ArticleRequestDetailsViewModel, ArticleRequestDetailsViewModel.NavigationData>(
                Assert.IsType<ArticleRequestDetailsViewModel.NavigationData>(_screen.Navigation.Last.Context));
            Assert.False(request.IsReadOnly);
            Assert.Equal("1001234", request.ArticleNumber);

            // One store in the stock answer. Its StockLevel "2,5" is expected to be read as 2.5.
            var answer = "<Stores><Store><StoreType>2</StoreType><Name>Van 12</Name><Owner>Kari Hansen</Owner><StockLevel>2,5</StockLevel><Phone>+4790000000</Phone></Store></Stores>";
            var locations = _app.Resolve<IArticleRequestManager>().GetArticleLocationsFromResponse(answer);
            var list = await _app.InitializeAsync<ArticleListViewModel, ArticleListViewModel.NavigationData>(new ArticleListViewModel.NavigationData { Locations = locations });
            var holder = Assert.Single(list.Items);
            Assert.Equal(("Van 12", "Kari Hansen", 2.5), (holder.StoreName, holder.Owner, holder.Model.StockLevel));
            // Calling the holder is expected to dial the phone number from the store entry through
            // the faked service.
            await list.ProcessListItemMenuAsync(new MenuItemViewModel(MenuItemModelId.ArticleListCall), holder);

            Assert.Contains("MakePhoneCall +4790000000", calls);
        }

        /// <summary>The view the navigation service puts on screen for the view model, bound to it.</summary>
        private void Show(ContentViewModel viewModel) =>
            _app.OnMainThread(() => _app.Container.ResolveViewFor(viewModel.GetType()).BindingContext = viewModel);

        /// <summary>
        /// Polls up to 100 times at 50 ms, then asserts once more so a timeout fails the test.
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
