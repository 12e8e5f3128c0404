/*
 * Opens one order's material page and goes into the material search. There it adds an own-store
 * article found by a word and a price-list article found by a lowercase fragment. It then checks
 * the order's material row, the device's store stock and, after a sync, the stock in the server's
 * data file. Each page change is awaited by its text before the next command.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace NorbeVio.Tests.EndToEnd
{
    /// <summary>Job 28: the material search of an order finds the own store's and the price list's articles by any part of
    /// their text, whatever its case, and adds the one tapped to the order; what it takes from the van store leaves the
    /// server's copy of the store at the sync.</summary>
    public class MaterialSearchJobTests
    {
        [Fact]
        public void TheSearchFindsStoreAndPriceListArticles()
        {
            using (var device = new SyncedDevice())
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap ItemTappedCommand Items[0]");
                host.WaitForPage("[1] MenuItemViewModel { LargeText = \"Material\"");
                host.Type("tap MenuItemTappedCommand Items[1]");
                host.WaitForPage("view model: MaterialListViewModel");
                host.Type("tap AddNewCommand");
                // The search opens on the own store source. Waiting for it makes sure the search
                // text goes to that source's search bar.
                host.WaitForPage("SelectedSearchSource.ListContentVM = NorbeVio.Content.MaterialSearch.OwnStore.OwnStoreViewModel");
                host.Type("set SelectedSearchSource.ListContentVM.SearchBarVM.SearchText Automat");
                host.Type("tap SelectedSearchSource.ListContentVM.SearchBarVM.SearchCommand");
                // Searching for Automat leads straight to the details page of article 1012010,
                // with no list item to tap.
                Assert.Contains("ArticleNumber = \"1012010\"", host.WaitForPage("view model: MaterialDetailsViewModel"));
                host.Type("set ActualQuantity 3");
                host.Type("tap SubmitCommand");
                host.WaitForPage("view model: MaterialSearchViewModel");

                // Checking source 1 switches the search to the suppliers catalogue.
                host.Type("tap MaterialSearchSources[1].CheckIt");
                host.WaitForPage("SuppliersCatalogueViewModel");
                host.Type("set SelectedSearchSource.ListContentVM.SearchBarVM.SearchText sik");
                host.Type("tap SelectedSearchSource.ListContentVM.SearchBarVM.SearchCommand");
                // The lowercase fragment sik must give exactly two items. Item 1 is Sikringsskap
                // 24 moduler, which is tapped by that index.
                var page = host.WaitForPage("SelectedSearchSource.ListContentVM.Items = [2 items]");
                Assert.Contains("[1] SuppliersCatalogueItemViewModel { Description = \"Sikringsskap 24 moduler\", ArticleNumber = \"1234567\" }", page);
                host.Type("tap SelectedSearchSource.ListContentVM.Items[1].ItemTappedCommand");
                host.WaitForPage("view model: MaterialDetailsViewModel");
                host.Type("set ActualQuantity 2");
                host.Type("tap SubmitCommand");
                host.WaitForPage("view model: MaterialSearchViewModel");
                host.Type("back");
                host.WaitForPage("ArticleNumber = \"1234567\", DescriptionText = \"Sikringsskap 24 moduler\", QuantityText = \"2 STK\"");
                // The row is picked by a negative IdMatr together with order and article number,
                // and must hold the quantity 2 entered above.
                Assert.Equal(2.0, device.Scalar<double>("SELECT Antall FROM Materiell WHERE IdMatr < 0 AND Ordrenummer = 5001 AND VareNummer = '1234567'"));
                // Taking 3 leaves 9 in the own store, so the stock was 12 before.
                Assert.Equal(9.0, device.Scalar<double>("SELECT Beholdning FROM EgetLager WHERE VareNummer = '1012010'"));

                // The three taken from the van store leave the server's copy of it too.
                host.Type("tap NavigationBarVM.HamburgerCommand");
                host.WaitForPage("view model: MainMenuViewModel");
                host.Type("tap LocalSyncCommand");
                host.WaitForPage("OrderId = 5002");
                host.Quit();
                var store = JsonNode.Parse(File.ReadAllText(device.ServerData))["companies"][0]["tables"]["EgetLager"].AsArray();
                // After the sync, the server's copy holds the same 9.
                Assert.Equal(9.0, (double)store.Single(i => (string)i["VareNummer"] == "1012010")["Beholdning"]);
            }
        }
    }
}
