using System.IO;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using NorbeVio.Tests.Droid;
using Xunit;

namespace NorbeVio.Tests.EndToEnd
{
    /// <summary>Jobs 54 and 56: a purchase order sent to the office and its receipt reach the server's data file at the
    /// next sync; the purchase order waits on the device for its receipt, and the received goods stay in its store.</summary>
    public class PurchaseOrderSyncJobTests
    {
        private static JsonNode ServerTables(SyncedDevice device) => JsonNode.Parse(File.ReadAllText(device.ServerData))["companies"][0]["tables"];

        private static void Sync(HostProcess host)
        {
            host.Type("tap NavigationBarVM.HamburgerCommand");
            host.WaitForPage("view model: MainMenuViewModel");
            host.Type("tap LocalSyncCommand");
            host.WaitForPage("OrderId = 5002");
        }

        /// <summary>Opens the side menu's "Materials and store" and taps its sub-item with that text.</summary>
        private static void OpenMaterialsItem(HostProcess host, string text)
        {
            host.Type("tap NavigationBarVM.HamburgerCommand");
            var page = host.WaitForPage("LargeText = \"Materials and store\"");
            host.Type($"tap Items[{Regex.Match(page, @"\[(\d+)\] MenuItemViewModel \{ LargeText = ""Materials and store""").Groups[1].Value}].ItemTappedCommand");
            page = host.WaitForPage($"MenuItemViewModel {{ LargeText = \"{text}\"");
            host.Type($"tap Items{Regex.Match(page, @"(\[\d+\]\.NestedItems\[\d+\]) MenuItemViewModel \{ LargeText = """ + text + @"""").Groups[1].Value}.ItemTappedCommand");
        }

        [Fact]
        public void APurchaseOrderToTheOfficeAndItsReceiptReachTheServer()
        {
            // The company's purchase-order rights (HPCBestilling, HPCBestillingOrdre) and Kari Berg as a person in charge.
            using (var device = new SyncedDevice(tables: t =>
            {
                t.Parent["settings"]["Rettigheter"] = 80;
                t["Ansatte"][1]["Innstillinger"] = 1;
            }))
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                OpenMaterialsItem(host, "Order");
                host.WaitForPage("view model: PurchaseOrderListViewModel");
                host.Type("tap AddPurchaseOrderCommand");
                host.WaitForPage("Name = \"Kari Berg\"");
                host.Type("set Name.Value Kabler til bilen");
                host.Type("set SelectedOfficialInCharge OfficialInCharges[0]");
                host.Type("tap SaveCommand");
                host.WaitForPage("ArticleNumber = \"1012010\"");
                host.Type("tap SelectedSearchSource.ListContentVM.Items[0].ItemTappedCommand");
                host.WaitForPage("view model: ValuePickerViewModel");
                host.Type("set Value 5");
                host.Type("tap SetCommand");
                host.WaitForPage("PurchaseOrderCount = 1");
                host.Type("back");
                host.WaitForPage("Status = \"1 article\"");
                host.Type("tap ItemTappedCommand Items[0]");
                host.WaitForPage("CanSend = True");
                host.Type("tap SendCommand");
                host.WaitForPage("IsSendToOfficeSelected = True");
                host.Type("tap NextCommand");
                host.WaitForPage("PurchaseOrderListStatus = Receipts");
                Sync(host);

                var tables = ServerTables(device);
                var sent = Assert.Single(tables["SyncBestilling"].AsArray());
                Assert.Equal(("Kabler til bilen", 102), ((string)sent["Navn"], (int)sent["Saksbehandler"]));
                var line = Assert.Single(tables["SyncBestillingVare"].AsArray());
                Assert.Equal(((int)sent["IdBestilling"], "1012010", 5.0), ((int)line["IdBestilling"], (string)line["VareNummer"], (double)line["Antall"]));
                Assert.Equal(0, device.Scalar<int>("SELECT COUNT(*) FROM SyncBestilling"));

                OpenMaterialsItem(host, "Receipts");
                host.WaitForPage("Name = \"Kabler til bilen\"");
                host.Type("tap ItemTappedCommand Items[0]");
                host.WaitForPage("AmountToReceive = 5");
                host.Type("tap AcceptCommand");
                host.WaitForPage("view model: PurchaseOrderConfirmReceiptViewModel");
                host.Type("tap ConfirmCommand");
                host.WaitForPage("alert: \"Confirm receipt\"");
                host.Type("answer Yes");
                host.WaitForPage("view model: PurchaseOrderListViewModel");
                Sync(host);
                host.Quit();

                tables = ServerTables(device);
                var receipt = Assert.Single(tables["SyncMottak"].AsArray());
                Assert.Equal(("Kabler til bilen", 1), ((string)receipt["Navn"], (int)receipt["AlleMottatt"]));
                line = Assert.Single(tables["SyncMottakVare"].AsArray());
                Assert.Equal(((int)receipt["IdBestilling"], "1012010", 5.0), ((int)line["IdBestilling"], (string)line["VareNummer"], (double)line["Antall"]));
                Assert.Equal(17.0, (double)tables["EgetLager"][0]["Beholdning"]);
                Assert.Equal(17.0, device.Scalar<double>("SELECT Beholdning FROM EgetLager WHERE VareNummer = '1012010'"));
                Assert.Equal(0, device.Scalar<int>("SELECT COUNT(*) FROM SyncMottak"));
            }
        }
    }
}
