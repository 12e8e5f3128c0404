using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using NorbeVio.Tests.Droid;
using Xunit;

namespace NorbeVio.Tests.EndToEnd
{
    /// <summary>
    /// The jobs that reach servers other than the company's sync server, each against its replacement on 127.0.0.1,
    /// through the app's own client from the start command.
    /// </summary>
    public class OutsideServerTests
    {
        [Fact]
        public void Job02_OrdersOnTheMapAreGeocodedByTheMapsServer()
        {
            using (var device = new SyncedDevice())
            using (var maps = OutsideServer.WebServices(device.Folder))
            {
                maps.Point("NORBEVIO_MAPS_URL", $"http://127.0.0.1:{maps.Port}/maps/api/");
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5001");
                    host.Type("tap ShowAllOrderMapCommand");
                    host.WaitForPage("Tag = 5001 }");
                    host.Type("pin 0");
                    host.Type("pin 0");
                    host.WaitForPage("NavigationBarVM.Title = \"5001\"");
                    host.Quit();
                }
                Assert.Equal(59765100, device.Scalar<int>("SELECT ArbLatitude FROM Ordre WHERE IdOrdre = 5001"));
            }
        }

        [Fact]
        public void Job81_UploadDatabaseOnTheUpgradePagePutsTheZipOnTheSupportFtp()
        {
            var folder = Path.Combine(Path.GetTempPath(), "norbevio-ftp-" + Guid.NewGuid().ToString("N"));
            using (var ftp = OutsideServer.Ftp(Path.Combine(folder, "ftp"), "support", "secret"))
            {
                ftp.Point("NORBEVIO_SUPPORT_FTP", $"ftp://support:secret@127.0.0.1:{ftp.Port}");
                using (var host = new HostProcess(Path.Combine(folder, "device")))
                {
                    host.WaitForPage("UpgradeFinished = True");
                    host.Type("tap UploadDatabaseCommand");
                    host.WaitForPage("Data transfer complete");
                    host.Quit();
                }
                using (var zip = ZipFile.OpenRead(Directory.GetFiles(Path.Combine(folder, "ftp"), "*.zip").Single()))
                {
                    Assert.Contains(zip.Entries, e => e.Name == "Handyman.sqlite");
                }
            }
        }

        [Fact]
        public void Job63_ATripFromTheTravelLogApiAssignedToOrder5001MakesAnHoursLine()
        {
            using (var device = new SyncedDevice())
            using (var api = OutsideServer.WebServices(device.Folder))
            {
                using (var host = OpenTravelLog(device, api))
                {
                    host.Type("set TravelLogViewModel.Items[0].IsChecked True");
                    host.Type("tap TravelLogViewModel.UseCommand");
                    host.WaitForPage("OrderId = 5001");
                    host.Type("tap ItemTappedCommand Items[0]");
                    host.WaitForPage("SelectedOrderName = \"5001 - Hansen Bygg AS\"");
                    host.Type("set SelectedSalaryCode SalaryCodes[1]");
                    host.Type("tap SubmitCommand");
                    host.WaitForPage("view model: TravelLogMainViewModel");
                    host.Quit();
                }
                Assert.Equal(1, device.Scalar<int>("SELECT COUNT(*) FROM Timeliste WHERE IdOrdre = 5001 AND IdLonn = 1 AND abs(Antall - 35 / 60.0) < 0.001"));
                Assert.Contains("used", System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(api.Data))["travelLog"]["trips"][0]["tags"].ToJsonString());
            }
        }

        [Fact]
        public void Job63_ABusinessTripFromTheTravelLogApiSavesOnlyWithAPurpose()
        {
            using (var device = new SyncedDevice())
            using (var api = OutsideServer.WebServices(device.Folder))
            {
                using (var host = OpenTravelLog(device, api))
                {
                    host.Type("tap TravelLogViewModel.Items[0].SelectionCommand");
                    host.WaitForPage("IsDriversLogPurposeInvalid = True");
                    host.Type("set TripViewModel.Purpose Kundebesøk");
                    host.Type("tap OkCommand");
                    host.WaitForPage("view model: TravelLogMainViewModel");
                    host.Quit();
                }
                Assert.Equal("Kundebesøk", (string)System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(api.Data))["travelLog"]["trips"][0]["comment"]);
            }
        }

        /// <summary>The host started on the device and logged on to the travel log, whose trips are listed.</summary>
        private static HostProcess OpenTravelLog(SyncedDevice device, OutsideServer api)
        {
            // The data file's trips moved to yesterday, so they fall in the period the travel log asks for.
            File.WriteAllText(api.Data, File.ReadAllText(api.Data).Replace("2026-12-10", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd")));
            api.Point("NORBEVIO_TRAVELLOG_URL", $"http://127.0.0.1:{api.Port}/");
            var host = device.Start();
            host.WaitForPage("OrderId = 5001");
            host.Type("tap NavigationBarVM.HamburgerCommand");
            host.WaitForPage("LargeText = \"Travel log\"");
            host.Type("tap Items[0].ItemTappedCommand");
            host.WaitForPage("TravelLogCredentialsViewModel");
            host.Type("set UserId ola");
            host.Type("set Password ola123");
            host.Type("set CustomerId.Value 4711");
            host.Type("tap ConfirmCommand");
            host.WaitForPage("TravelInfo = \"35 minutes, 29 Kilometres\"");
            return host;
        }

        [Fact]
        public void Job65_AReportSentBySmtpArrivesWithItsPdf()
        {
            using (var device = new SyncedDevice())
            using (var smtp = OutsideServer.Smtp(Path.Combine(device.Folder, "mail")))
            {
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5001");
                    host.Type("tap NavigationBarVM.HamburgerCommand");
                    host.WaitForPage("MenuId = Settings");
                    host.Type("tap Items[8].ItemTappedCommand");
                    host.WaitForPage("LargeText = \"Email\"");
                    host.Type("tap Items[8].NestedItems[1].ItemTappedCommand");
                    host.WaitForPage("view model: SettingsEmailViewModel");
                    host.Type("tap SmtpRadioButtonModel.CheckIt");
                    host.Type("set SmtpAddress 127.0.0.1");
                    host.Type("set SmtpPort " + smtp.Port);
                    host.Type("set EmailAddress ola@norbe.example");
                    host.Type("tap NavigationBarVM.HamburgerCommand");
                    host.WaitForPage("MenuId = Orders");
                    host.Type("tap Items[1].ItemTappedCommand");
                    host.WaitForPage("OrderId = 5001");
                    host.Type("tap Items[0].ContextMenuCommand");
                    var menu = host.WaitForPage("MenuId = OrderListItemContextReport");
                    host.Type("tap MenuItemTappedCommand Items[" + System.Text.RegularExpressions.Regex.Match(menu, @"\[(\d+)\] MenuItemViewModel \{[^\n]*MenuId = OrderListItemContextReport").Groups[1].Value + "]");
                    host.WaitForPage("view model: OrderSummaryReportViewModel");
                    host.Type("tap EmailCommand");
                    Assert.DoesNotContain("alert:", host.WaitForPage("view model: MailViewModel"));
                    host.Type("set ToAddress kari@hansen.example");
                    host.Type("tap SendCommand");
                    host.WaitForPage("view model: OrderSummaryReportViewModel");
                    host.Quit();
                }
                var mail = File.ReadAllText(Directory.GetFiles(Path.Combine(device.Folder, "mail", "new")).Single());
                Assert.Contains("To: kari@hansen.example", mail);
                Assert.Contains("name=Order_summary_5001.pdf", mail);
                Assert.Contains("JVBERi0", mail);
            }
        }

        /// <summary>The supplier of example-supplier.sql, by the test's own call, its FTP and web service on the ports given.</summary>
        private static void Supplier(SyncedDevice device, int ftpPort, int webPort = 0)
        {
            foreach (var statement in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "web-services-supplier.sql")).Where(l => !l.StartsWith("--")))
            {
                device.Sql(statement);
            }
            device.Sql("UPDATE GrossistFTP SET ServerIP = ?, VSServerIP = ?", "127.0.0.1:" + ftpPort, "127.0.0.1:" + webPort);
        }

        /// <summary>Side menu "Materials and store" > "Order", then purchase order 301 with its lines.</summary>
        private static void OpenPurchaseOrder301(HostProcess host)
        {
            host.WaitForPage("OrderId = 5001");
            host.Type("tap NavigationBarVM.HamburgerCommand");
            host.WaitForPage("LargeText = \"Materials and store\"");
            host.Type("tap Items[4].ItemTappedCommand");
            host.WaitForPage("LargeText = \"Order\"");
            host.Type("tap Items[4].NestedItems[1].ItemTappedCommand");
            host.WaitForPage("Name = \"Sikringsskap 5001\"");
            host.Type("tap ItemTappedCommand Items[0]");
            host.WaitForPage("ItemNumber = \"1016035\"");
        }

        /// <summary>Purchase order 301's page menu "Send", to supplier Elektrogrossisten, "Send".</summary>
        private static void SendPurchaseOrder301ToTheSupplier(SyncedDevice device)
        {
            using (var host = device.Start())
            {
                OpenPurchaseOrder301(host);
                host.Type("tap NavigationBarVM.ShowPageMenuCommand");
                host.WaitForPage("MenuId = PurchaseOrderListItemSend");
                host.Type("tap MenuItemTappedCommand Items[0]");
                host.WaitForPage("view model: PurchaseOrderSendGeneralViewModel");
                host.Type("set SelectedSendToItem SendToItems[1]");
                host.Type("tap NextCommand");
                host.WaitForPage("view model: PurchaseOrderSendDeliveryViewModel");
                host.Type("tap SendCommand");
                host.WaitForPage("view model: PurchaseOrderListViewModel");
                host.Quit();
            }
        }

        [Fact]
        public void Job54_APurchaseOrderSentByTheWebServiceReachesTheSuppliersReplacement()
        {
            using (var device = new SyncedDevice())
            using (var supplier = OutsideServer.WebServices(device.Folder))
            {
                Supplier(device, 0, supplier.Port);
                device.Sql("UPDATE GrossistFTP SET FR_Filformat = 19");
                SendPurchaseOrder301ToTheSupplier(device);
                var order = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(supplier.Data))["suppliers"]["orders"][0];
                Assert.Equal(("K-55", "10100301", "22"), ((string)order["customer"], (string)order["uniqueId"], (string)order["warehouse"]));
                Assert.Equal(new[] { ("1405520", 1.0), ("1016035", 12.0) }, order["lines"].AsArray().Select(l => ((string)l["article"], (double)l["quantity"])));
            }
        }

        [Fact]
        public void Job55_CheckSupplierStatusListsTheStockOfThePurchaseOrdersLines()
        {
            using (var device = new SyncedDevice())
            using (var supplier = OutsideServer.WebServices(device.Folder))
            {
                Supplier(device, 0, supplier.Port);
                File.WriteAllText(supplier.Data, File.ReadAllText(supplier.Data).Replace("\"stock\": 40", "\"stock\": 5"));
                supplier.Point("SSL_CERT_FILE", Path.ChangeExtension(supplier.Data, ".pem"));
                // The REST query (17), then Fennorix (15) and Brødrene Dahl (11) over https.
                foreach (var (format, port) in new[] { (17, supplier.Port), (15, supplier.TlsPort), (11, supplier.TlsPort) })
                {
                    device.Sql("UPDATE GrossistFTP SET FR_Filformat_VS = ?, VSServerIP = ?", format, "127.0.0.1:" + port);
                    using (var host = device.Start())
                    {
                        OpenPurchaseOrder301(host);
                        host.Type("tap NavigationBarVM.ShowPageMenuCommand");
                        host.WaitForPage("MenuId = PurchaseOrderListItemCheckSupplierStatus");
                        host.Type("tap MenuItemTappedCommand Items[1]");
                        host.WaitForPage("DisplayName = \"22 - Oslo sentrum\"");
                        host.Type("tap CheckStoreCommand");
                        var page = host.WaitForPage("Mode = CheckSupplier, SortItemNumber = \"1016035\"");
                        host.Quit();
                        Assert.Contains("Amount = \"5/12\"", page);
                    }
                }
            }
        }

        [Fact]
        public void Job54_APurchaseOrderSentByFtpLeavesItsEfonelfoFileWithItsLines()
        {
            using (var device = new SyncedDevice())
            using (var ftp = OutsideServer.Ftp(Path.Combine(device.Folder, "supplier-ftp"), "norbe", "grossist1"))
            {
                Supplier(device, ftp.Port);
                SendPurchaseOrder301ToTheSupplier(device);
                var lines = File.ReadAllLines(Path.Combine(device.Folder, "supplier-ftp", "orders", "B400K-55.10100301"));
                Assert.StartsWith("BH;EFONELFO;4.0;K-55;", lines[0]);
                Assert.Equal(new[] { "BL;1;;0;1405520;Sikringsskap 24 moduler;;;100;;1;stk", "BL;2;;0;1016035;Stikkontakt 2-veis jordet;;;1200;;1;stk" }, lines.Skip(1));
            }
        }

        [Fact]
        public void Job57_ADeliveryNoteFetchedByFtpPutsItsArticlesOnOrder5001()
        {
            using (var device = new SyncedDevice())
            using (var ftp = OutsideServer.Ftp(Path.Combine(device.Folder, "supplier-ftp"), "norbe", "grossist1"))
            {
                Supplier(device, ftp.Port);
                var notes = Directory.CreateDirectory(Path.Combine(device.Folder, "supplier-ftp", "deliverynotes")).FullName;
                File.Copy(Path.Combine(AppContext.BaseDirectory, "web-services-delivery-note.txt"), Path.Combine(notes, "SO-301.txt"));
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5001");
                    host.Type("tap NavigationBarVM.HamburgerCommand");
                    host.WaitForPage("LargeText = \"Materials and store\"");
                    host.Type("tap Items[4].ItemTappedCommand");
                    host.WaitForPage("LargeText = \"Get delivery note\"");
                    host.Type("tap Items[4].NestedItems[2].ItemTappedCommand");
                    host.WaitForPage("Name = \"SO-301.txt\"");
                    host.Type("tap ItemTappedCommand Items[0]");
                    host.WaitForPage("SelectedOrderName = \"5001 - Hansen Bygg AS\"");
                    host.Type("tap NextCommand");
                    host.WaitForPage("view model: OrderListViewModel");
                    host.Quit();
                }
                Assert.Equal(12, device.Scalar<double>("SELECT Antall FROM Materiell WHERE OrdreNummer = 5001 AND VareNummer = '1016035'"));
                Assert.Empty(Directory.GetFiles(notes));
            }
        }

        [Fact]
        public void Job46_GetPositionFillsTheWorkLocationWithTheNearestAddress()
        {
            using (var device = new SyncedDevice())
            using (var maps = OutsideServer.WebServices(device.Folder))
            {
                maps.Point("NORBEVIO_MAPS_URL", $"http://127.0.0.1:{maps.Port}/maps/api/");
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5001");
                    host.Type("tap ItemTappedCommand Items[0]");
                    var menu = host.WaitForPage("LargeText = \"Location\"");
                    host.Type($"tap MenuItemTappedCommand Items[{System.Text.RegularExpressions.Regex.Match(menu, @"\[(\d+)\] MenuItemViewModel \{ LargeText = ""Location""").Groups[1].Value}]");
                    host.WaitForPage("view model: OrderWorkLocationViewModel");
                    host.Type("position 59.7652 10.8390");
                    host.Type("tap GetPositionCommand");
                    host.WaitForPage("[1] Industriveien 4, 1405 Langhus");
                    host.Type("set SelectedItems Items[1]");
                    host.WaitForPage("Latitude = \"59.765100\"");
                    host.Quit();
                }
                Assert.Equal("Industriveien|4|1405|59765100", device.Scalar<string>("SELECT Arbeidssted || '|' || ArbGateNummer || '|' || ArbPostnr || '|' || ArbLatitude FROM Ordre WHERE IdOrdre = 5001"));
            }
        }

        [Fact]
        public void Job23_ADrivingLineTakesTheRouteDistanceFromTheOffice()
        {
            using (var device = new SyncedDevice())
            using (var api = OutsideServer.WebServices(device.Folder))
            {
                File.WriteAllText(api.Data, File.ReadAllText(api.Data).Replace("2026-12-10", DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd")));
                api.Point("NORBEVIO_TRAVELLOG_URL", $"http://127.0.0.1:{api.Port}/").Point("NORBEVIO_MAPS_URL", $"http://127.0.0.1:{api.Port}/maps/api/");
                device.Sql("UPDATE Ordre SET ArbLatitude = 59765100, ArbLongitude = 10839300 WHERE IdOrdre = 5001");
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5001");
                    host.Type("tap NavigationBarVM.HamburgerCommand");
                    host.WaitForPage("LargeText = \"Travel log\"");
                    host.Type("tap Items[0].ItemTappedCommand");
                    host.WaitForPage("TravelLogCredentialsViewModel");
                    host.Type("set UserId ola");
                    host.Type("set Password ola123");
                    host.Type("set CustomerId.Value 4711");
                    host.Type("tap ConfirmCommand");
                    host.WaitForPage("TravelInfo = \"35 minutes, 29 Kilometres\"");
                    host.Type("set TravelLogViewModel.Items[0].IsChecked True");
                    host.Type("tap TravelLogViewModel.UseCommand");
                    host.WaitForPage("OrderId = 5001");
                    host.Type("tap ItemTappedCommand Items[0]");
                    host.WaitForPage("DistanceAmount = 29");
                    host.Type("tap OpenCalculateDistanceScreenCommand");
                    host.WaitForPage("view model: CalculateDistanceViewModel");
                    host.Type("tap GetGpsCoordinatesCommand");
                    host.WaitForPage("LatitudeText = \"Latitude: 59.912700\"");
                    host.Type("tap CalculateDistanceOptions[1].CheckIt");
                    host.WaitForPage("CalculatedDistance = 22.3");
                    host.Type("tap OkCommand");
                    host.WaitForPage("DistanceAmount = 22.3");
                    host.Quit();
                }
            }
        }

        [Fact]
        public void Job71_UploadDatabaseWithATicketNumberPutsTheZipInTheTicketsFolder()
        {
            using (var device = new SyncedDevice())
            using (var ftp = OutsideServer.Ftp(Path.Combine(device.Folder, "support-ftp"), "support", "secret"))
            {
                ftp.Point("NORBEVIO_SUPPORT_FTP", $"ftp://support:secret@127.0.0.1:{ftp.Port}");
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5001");
                    host.Type("tap NavigationBarVM.HamburgerCommand");
                    host.WaitForPage("MenuId = Settings");
                    host.Type("tap Items[8].ItemTappedCommand");
                    host.WaitForPage("LargeText = \"System tools\"");
                    host.Type("tap Items[8].NestedItems[11].ItemTappedCommand");
                    host.WaitForPage("view model: SettingsSystemToolsViewModel");
                    host.Type("tap UploadDatabaseCommand");
                    host.WaitForPage("view model: UploadDatabasePopupViewModel");
                    host.Type("set UseTicketNumber True");
                    host.Type("set TicketNumber 4711");
                    host.Type("tap OkCommand");
                    host.WaitForPage("view model: SettingsSystemToolsViewModel");
                    Assert.True(System.Threading.SpinWait.SpinUntil(() => host.Output.Contains("toast Data transfer complete"), 60000));
                    host.Quit();
                }
                using (var zip = ZipFile.OpenRead(Directory.GetFiles(Path.Combine(device.Folder, "support-ftp", "EJ4711"), "*.zip").Single()))
                {
                    Assert.Contains(zip.Entries, e => e.Name == "Handyman.sqlite");
                }
            }
        }
    }
}
