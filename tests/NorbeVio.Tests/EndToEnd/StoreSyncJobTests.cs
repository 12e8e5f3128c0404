/*
 * Drives the app host through a discard from the own store, a local sync and a store replacement,
 * checking the server's JSON data file and the device database after each stage. The server file
 * is read after the first sync, then edited directly so that the replacement has a change of its
 * own to bring down. The device and host live for the whole test, and the second half depends on
 * the sync done in the first.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace NorbeVio.Tests.EndToEnd
{
    /// <summary>Job 58 and the store settings: a discard reaches the server's data file at the next sync and stays on the
    /// device; "Replace all store content" brings the server's own store and clears its request.</summary>
    public class StoreSyncJobTests
    {
        /// <summary>
        /// Parses the server data file fresh on every call and returns the first company's tables
        /// object, so it always reflects the last sync.
        /// </summary>
        private static JsonObject ServerTables(SyncedDevice device) => JsonNode.Parse(File.ReadAllText(device.ServerData))["companies"][0]["tables"].AsObject();

        [Fact]
        public void ADiscardReachesTheServerAndReplacingTheStoreBringsTheServers()
        {
            using (var device = new SyncedDevice())
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap NavigationBarVM.HamburgerCommand");
                host.WaitForPage("view model: MainMenuViewModel");
                host.Type("tap Items[4].ItemTappedCommand");
                host.WaitForPage("Stock control");
                host.Type("tap Items[4].NestedItems[1].ItemTappedCommand");
                host.WaitForPage("AricleNumber = \"1012010\", Description = \"Automatsikring C16\", Amount = 12");
                host.Type("tap Items[0].ContextMenuCommand");
                host.WaitForPage("LargeText = \"Discard\"");
                host.Type("tap Items[2].ItemTappedCommand");
                host.WaitForPage("Do you want to discard 1012010");
                host.Type("set Quantity 2");
                host.Type("tap ConfirmCommand");
                host.WaitForPage("Amount = 10");
                host.Type("tap NavigationBarVM.HamburgerCommand");
                host.WaitForPage("view model: MainMenuViewModel");
                // A local sync pushes the pending discard to the server, and the order list coming
                // back marks its end.
                host.Type("tap LocalSyncCommand");
                host.WaitForPage("OrderId = 5002");

                var tables = ServerTables(device);
                // Exactly one change row must have reached the server, and its stock delta is
                // negative: 12 − 2 gives −2.
                var discard = Assert.Single(tables["SyncLagerEndring"].AsArray());
                Assert.Equal(-2.0, (double)discard["Beholdning"]);
                Assert.Equal(10.0, (double)tables["EgetLager"][0]["Beholdning"]);
                // Once the sync has delivered the discard, the device's change queue is empty.
                Assert.Equal(0, device.Scalar<int>("SELECT COUNT(*) FROM SyncLagerEndring"));

                var root = JsonNode.Parse(File.ReadAllText(device.ServerData));
                // Changes the server's second store row to 20 so that the replacement has to pull
                // a value the device never had.
                root["companies"][0]["tables"]["EgetLager"][1]["Beholdning"] = 20.0;
                File.WriteAllText(device.ServerData, root.ToJsonString());
                host.Type("tap NavigationBarVM.HamburgerCommand");
                host.WaitForPage("view model: MainMenuViewModel");
                host.Type("tap Items[8].ItemTappedCommand");
                host.WaitForPage("Store and ordering");
                host.Type("tap Items[8].NestedItems[5].ItemTappedCommand");
                host.WaitForPage("commands: ReplaceAllStoreContentCommand");
                host.Type("tap ReplaceAllStoreContentCommand");
                host.WaitForPage("replaced by the office's store");
                host.Type("answer OK");
                host.WaitForPage("OrderId = 5002");
                host.Quit();

                // After the replacement, the first item keeps the synced 10 and the second takes
                // the server's 20.
                Assert.Equal(new[] { 10.0, 20.0 }, new[] { "1012010", "1405210" }.Select(n => device.Scalar<double>("SELECT Beholdning FROM EgetLager WHERE VareNummer = ?", n)).ToArray());
                // The replacement also clears the device's store-update request flag.
                Assert.Equal(0, device.Scalar<int>("SELECT OppdatEgetLager FROM Settings"));
            }
        }
    }
}
