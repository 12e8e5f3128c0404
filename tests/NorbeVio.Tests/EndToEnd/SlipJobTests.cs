/*
 * End-to-end tests that each start the app through the host on a freshly synced device, drive one
 * flow by typed commands, and then check the device's database, the server's JSON data file or the
 * host's output. Server data is set up either through the tables hook of SyncedDevice before the
 * first sync, or through Resync, which edits the server file and syncs once from the side menu.
 * Several tests rely on fixed positions in the side menu and in lists. Rows the device creates
 * carry negative ids until a sync replaces them with server keys, and the SQL checks select on
 * that sign. Resync is also called from ReportTests.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace NorbeVio.Tests.EndToEnd
{
    /// <summary>Jobs that a slip in a menu, a view, a step or a service stopped, each run from the start command.</summary>
    public class SlipJobTests
    {
        /// <summary>The office changes the company's data on the server; the device syncs from its side menu.</summary>
        internal static void Resync(SyncedDevice device, Action<JsonObject> change, string after = "OrderId = 5002")
        {
            // The whole server file is read, the first company object is handed to change, and the
            // file is written back before the app starts. The sync below therefore picks up the
            // edit.
            var data = JsonNode.Parse(File.ReadAllText(device.ServerData));
            change((JsonObject)data["companies"][0]);
            File.WriteAllText(device.ServerData, data.ToJsonString());
            // The app must first reach the order list. Only then does the side menu's local sync
            // run.
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap NavigationBarVM.HamburgerCommand");
                host.Type("tap LocalSyncCommand");
                host.WaitForPage("view model: SyncViewModel");
                // after is the page the sync must end on. The default waits for the order list
                // again, while the timer tests pass the day-not-started page.
                host.WaitForPage(after);
                // The result of Quit is not checked here.
                host.Quit();
            }
        }

        [Fact]
        public void Job15_TheQuoteListPageMenuOpens()
        {
            using (var device = new SyncedDevice())
            {
                // Quote creation is switched on at the server and synced in, so the quote list
                // offers its page menu.
                Resync(device, company => company["settings"]["QuoteCreateAllowed"] = 1);
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5002");
                    host.Type("tap NavigationBarVM.HamburgerCommand");
                    // Items[5] of the side menu is taken to be Quotes. The wait for quote 8001
                    // below checks that.
                    host.Type("tap Items[5].ItemTappedCommand");
                    host.WaitForPage("QuoteId = \"8001 - Nytt kjøkken\"");
                    host.Type("tap NavigationBarVM.ShowPageMenuCommand");
                    // The page menu's id on the page shows that the menu opened.
                    host.WaitForPage("MenuId = QuoteList_QuoteListCustomerPosition");
                    host.Quit();
                }
            }
        }

        [Fact]
        public void Job16_ANewNamedQuoteOpensAfterSaving()
        {
            // The company makes work quotes, with one set of terms of payment.
            using (var device = new SyncedDevice(tables: tables =>
            {
                // tables is the company's tables object, so its Parent is the company, whose
                // settings sit beside the tables.
                tables.Parent["settings"]["QuoteCreateAllowed"] = 1;
                tables.Parent["settings"]["Quote_AllowOnWorkOrders"] = 1;
                // There is only one terms-of-payment row. The quote step shows it as already
                // selected, as the later wait proves without any set command.
                tables["QuoteOrderTermsOfPayment"] = new JsonArray(new JsonObject { ["ID_QuoteOrderTermsOfPayment"] = 1, ["Name"] = "30 dager netto" });
            }))
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap NavigationBarVM.HamburgerCommand");
                var menu = host.WaitForPage("LargeText = \"Quotes\"");
                host.Type($"tap Items[{Regex.Match(menu, @"\[(\d+)\] MenuItemViewModel \{ LargeText = ""Quotes""").Groups[1].Value}].ItemTappedCommand");
                host.WaitForPage("IsAddButtonVisible = True");
                host.Type("tap AddNewCommand");
                host.WaitForPage("view model: CustomerPickerViewModel");
                // The second customer is picked, and the wizard then offers Work quote as the
                // order type.
                host.Type("tap ItemTappedCommand Items[1]");
                host.WaitForPage("SelectedOrderType = Work quote");
                host.Type("tap NextCommand");
                host.WaitForPage("view model: OrderWizardWorkLocationStepViewModel");
                host.Type("set AddressLocationUc.Street Storgata 5");
                host.Type("set AddressLocationUc.Postcode.Value 0155");
                host.Type("set AddressLocationUc.Town Oslo");
                host.Type("tap NextCommand");
                host.WaitForPage("view model: OrderWizardGeneralStepViewModel");
                host.Type("set OrderGeneralUc.OrderName Nytt bad");
                host.Type("tap NextCommand");
                host.WaitForPage("QuoteInfoUc.SelectedTermOfPayment = 30 dager netto");
                host.Type("tap NextCommand");
                host.WaitForPage("view model: QuoteMenuViewModel");
                host.Quit();
                // A quote saved on the device has a negative ID_QuoteOrder until a sync. SQLite's
                // || joins the name, street, postcode and town with spaces, and the expected text
                // shows the postcode keeping its leading zero.
                Assert.Equal("Nytt bad Storgata 5 0155 Oslo", device.Scalar<string>("SELECT Name || ' ' || WorkplaceStreetNo || ' ' || WorkplacePostcode || ' ' || WorkplaceTown FROM QuoteOrder WHERE ID_QuoteOrder < 0"));
            }
        }

        [Fact]
        public void Job22_AddForSeveralEmployeesSavesALineForEachOnePicked()
        {
            // The office lets Ola register hours for Kari: the Hours right, her time right, and cost element 1 for others too.
            using (var device = new SyncedDevice(tables: tables =>
            {
                // These are the rights, employee and cost-element settings named in the comment
                // above. The EmployeeSalaryCode row links employee 102 to cost element 1.
                tables.Parent["settings"]["Rettigheter"] = 0x400000;
                tables["Ansatte"][1]["Innstillinger"] = 2;
                tables["LonnsArt"][0]["Innstillinger"] = 132 | 16;
                tables["EmployeeSalaryCode"] = new JsonArray(new JsonObject { ["FR_Ansatt"] = 102, ["SalaryCodes"] = "1" });
            }))
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap ItemTappedCommand Items[0]");
                host.WaitForPage("OrderMenuHoursAndCosts");
                host.Type("tap MenuItemTappedCommand Items[0]");
                host.WaitForPage("AddToOrderMultipleCommand");
                host.Type("tap AddToOrderMultipleCommand");
                // The picker must list the second employee at index 1 before both are selected.
                host.WaitForPage("[1] Kari Berg");
                // Each set adds one employee to SelectedItems, so both employees end up picked.
                host.Type("set SelectedItems Items[0]");
                host.Type("set SelectedItems Items[1]");
                host.Type("tap SelectCommand");
                // Exactly one cost element is offered, the one both employees may use.
                host.WaitForPage("SalaryCodes = [1 items]");
                host.Type("set SelectedSalaryCode SalaryCodes[0]");
                host.Type("set Amount 3");
                host.Type("tap SubmitCommand");
                host.WaitForPage("StatusText = \"Added: Normaltid");
                host.Quit();
                // Only unsynced lines (IdTid < 0) on order 5001 with quantity 3 count. One line
                // for each picked employee, sorted by IdAns in the inner query, gives "101,102".
                Assert.Equal("101,102", device.Scalar<string>("SELECT group_concat(IdAns) FROM (SELECT IdAns FROM TidAnnet WHERE Ordrenummer = 5001 AND IdTid < 0 AND Antall = 3 ORDER BY IdAns)"));
            }
        }

        /// <summary>
        /// Job 25: a synced line on signed hours is not moved to order 5002 at once but through its details; OK there
        /// saves it on 5002 as a new line and leaves a negative line beside it on 5001.
        /// </summary>
        [Fact]
        public void Job25_ASignedLineMovedThroughItsDetailsLeavesANegativeLine()
        {
            // This ties the first synced hours line to signed hours, which is what sends its move
            // through the details page.
            using (var device = new SyncedDevice(tables: tables => tables["TidAnnet"][0]["FR_SignedHours"] = 1))
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap ItemTappedCommand Items[0]");
                host.WaitForPage("OrderMenuHoursAndCosts");
                host.Type("tap MenuItemTappedCommand Items[0]");
                var lines = host.WaitForPage("Id = 1, Quantity = \"7.5\"");
                // The line with Id 1 and quantity 7.5 is the signed one. Its row index is read
                // from the dump.
                host.Type("tap Items[" + Regex.Match(lines, @"\[(\d+)\] HoursAndCostsListItemViewModel \{ Id = 1,").Groups[1].Value + "].ContextMenuCommand");
                var menu = host.WaitForPage("LargeText = \"Move to another order\"");
                host.Type("tap MenuItemTappedCommand Items[" + Regex.Match(menu, @"\[(\d+)\] MenuItemViewModel \{ LargeText = ""Move to another order""").Groups[1].Value + "]");
                var orders = host.WaitForPage("IsPickerMode = True");
                // The comma after 5002 keeps the match off longer order ids.
                host.Type("tap ItemTappedCommand Items[" + Regex.Match(orders, @"\[(\d+)\] OrderListItemTemplateViewModel \{[^\n]*OrderId = 5002,").Groups[1].Value + "]");
                host.WaitForPage("SelectedOrderName = \"5002 - Per Olsen\"");
                host.Type("tap SubmitCommand");
                // After Submit, the list shows the negative line left on 5001.
                host.WaitForPage("Quantity = \"-7.5\"");
                host.Quit();
                // The Demontering lines are sorted by order and then quantity. The synced 7.5 and
                // the new -7.5 stay on 5001, and the new 7.5 sits on 5002, which gives
                // "5001:-7.5,5001:7.5,5002:7.5".
                Assert.Equal("5001:-7.5,5001:7.5,5002:7.5", device.Scalar<string>("SELECT group_concat(Line) FROM (SELECT Ordrenummer || ':' || Antall AS Line FROM TidAnnet WHERE Info = 'Demontering' ORDER BY Ordrenummer, Antall)"));
            }
        }

        [Fact]
        public void Job23_ADriversLogKeepsKilometresForAUnitOtherThanMiles()
        {
            // The company's mileage unit is 2, not Miles; cost element 12 is driving with a driver's log.
            using (var device = new SyncedDevice(tables: tables =>
            {
                // The mileage unit is 2. Cost element 12 gets Kjorebok 1, which turns on its
                // driver's log button.
                tables.Parent["settings"]["MileageUnit"] = 2;
                tables["LonnsArt"].AsArray().Add(new JsonObject { ["IdLonn"] = 12, ["Beskrivelse"] = "Kjøring", ["Enhet"] = 3, ["Kjorebok"] = 1, ["Innstillinger"] = 132 });
            }))
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap ItemTappedCommand Items[0]");
                host.WaitForPage("OrderMenuHoursAndCosts");
                host.Type("tap MenuItemTappedCommand Items[0]");
                host.WaitForPage("AddNewCommand");
                host.Type("tap AddNewCommand");
                // The new element appears fourth, at SalaryCodes[3].
                host.WaitForPage("[3] Kjøring");
                host.Type("set SelectedSalaryCode SalaryCodes[3]");
                host.WaitForPage("IsDriverLogButtonVisible = True");
                host.Type("tap OpenDriverLogSublayout");
                // With mileage unit 2, the log's bad-road units must read km.
                host.WaitForPage("DriversLogBadRoadUnits = \"km\"");
                host.Quit();
            }
        }

        [Fact]
        public void Job24_AQuicklistLineWithoutTimesIsSavedWithoutTimes()
        {
            using (var device = new SyncedDevice())
            {
                // The rows go straight into the device's database: one quick list, with one item
                // for employee 101, cost element 1, quantity 7.5 and empty start and stop times.
                device.Sql("INSERT INTO QuickList (ID_QuickList, Name) VALUES (1, 'Standard day')");
                device.Sql("INSERT INTO QuickListItem (FR_QuickList, FR_Ansatt, FR_Lonnsart, Quantity, Position, StartTime, StopTime, FR_IncomeCategory, Info) VALUES (1, 101, 1, 7.5, 0, '', '', 0, '')");
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5002");
                    host.Type("tap ItemTappedCommand Items[0]");
                    host.WaitForPage("OrderMenuHoursAndCosts");
                    host.Type("tap MenuItemTappedCommand Items[0]");
                    host.WaitForPage("QuickListAddToOrderCommand");
                    host.Type("tap QuickListAddToOrderCommand");
                    host.WaitForPage("CostElementName = \"Normaltid\"");
                    // The first custom button of the navigation bar confirms the quick-list lines
                    // and returns to the hours list.
                    host.Type("tap NavigationBarVM.CustomButtons[0].Command");
                    host.WaitForPage("view model: HoursAndCostsListViewModel");
                    host.Quit();
                }
                // SQLite's || yields NULL when any operand is NULL. "7.5||" therefore also proves
                // that both times are stored as empty strings, not NULL.
                Assert.Equal("7.5||", device.Scalar<string>("SELECT Antall || '|' || StartTid || '|' || SluttTid FROM TidAnnet WHERE IdTid < 0"));
            }
        }

        [Fact]
        public void Job12_ADeferredCustomerSignatureListsTheOrderUnderUnsignedItems()
        {
            // Order 5002's type asks for the customer's signature; the company lets an order finish without a checklist.
            using (var device = new SyncedDevice(tables: tables =>
            {
                // The company rights are set, and order 5002 is put in category 11, whose
                // KundeSignaturKreves flag asks for the customer's signature.
                tables.Parent["settings"]["Rettigheter"] = 8192;
                tables["Kategori"] = new JsonArray(new JsonObject { ["ID_Kategori"] = 11, ["Kategoritype"] = 1, ["Navn"] = "Service", ["KundeSignaturKreves"] = 1 });
                tables["Ordre"].AsArray().First(order => (int)order["IdOrdre"] == 5002)["OrdreKategori"] = 11;
            }))
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                // Items[1] here is order 5002, the order in the category that asks for a
                // signature.
                host.Type("tap ItemTappedCommand Items[1]");
                host.WaitForPage("IsFinishButtonVisible = True");
                host.Type("tap FinishOrderCommand");
                host.WaitForPage("The customer's signature is missing");
                host.Type("tap OkCommand");
                // Finishing without a signature asks for a reason, and Later is the first reason
                // offered.
                host.WaitForPage("[0] NoSignatureReasonModel { Text = \"Later\", Id = 1 }");
                host.Type("set SelectedNoSignatureReason NoSignatureReasons[0]");
                host.Type("tap OkCommand");
                host.WaitForPage("view model: OrderListViewModel");
                host.Type("tap OpenUnsignedItemsCommand");
                var unsigned = host.WaitForPage("view model: SignLaterListViewModel");
                // The deferred order must then be listed first under unsigned items, named by its
                // number.
                Assert.Contains("[0] SignLaterItemViewModel { ItemName = \"5002\"", unsigned);
                host.Quit();
            }
        }

        [Fact]
        public void Job12_ASignatureFromTheSignMenuMustBeDrawnBeforeOk()
        {
            using (var device = new SyncedDevice())
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap Items[0].ContextMenuCommand");
                var menu = host.WaitForPage("LargeText = \"Sign order\"", 30);
                host.Type($"tap MenuItemTappedCommand Items[{Regex.Match(menu, @"\[(\d+)\] MenuItemViewModel \{ LargeText = ""Sign order""").Groups[1].Value}]");
                // The signature popup must list the user signature first and the customer
                // signature on the very next line.
                Assert.Matches(@"\[0\] MenuItemViewModel \{ LargeText = ""User signature""[^\n]*\n\s*\[1\] MenuItemViewModel \{ LargeText = ""Customer signature""", host.WaitForPage("view model: SignaturePopupViewModel"));
                host.Type("tap MenuItemTappedCommand Items[1]");
                // OK stays invalid with no name and also with a name alone. The form becomes valid
                // only once a stroke is drawn.
                Assert.Contains("IsFormValid = False", host.WaitForPage("view model: SignatureViewModel"));
                host.Type("set EnteredCustomerName Kari Hansen");
                Assert.Contains("IsFormValid = False", host.WaitForPage("EnteredCustomerName = \"Kari Hansen\""));
                host.Type("sign 10,10 40,60 80,20 120,70");
                host.WaitForPage("IsFormValid = True");
                host.Type("tap OkCommand");
                host.WaitForPage("OrderId = 5002");
                host.Quit();
                // Items[0] on the list is order 5001, and its signature name is stored on that
                // order.
                Assert.Equal("Kari Hansen", device.Scalar<string>("SELECT SignaturNavnKunde FROM Ordre WHERE IdOrdre = 5001"));
            }
        }

        [Fact]
        public void Job03_ASiteAloneOffersNoInstallationOrderWhenOrdersGoOnEquipmentOnly()
        {
            // Hansen Bygg AS has a site (7001) but no equipment, and the company makes orders on equipment only.
            using (var device = new SyncedDevice(tables: tables =>
            {
                // The company makes orders on equipment only, and the customer's only installation
                // is given EquipmentType 1, a site.
                tables.Parent["settings"]["CreateOrdersOnEquipmentOnly"] = 1;
                tables["Installation"][0]["EquipmentType"] = 1;
            }))
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap AddNewCommand");
                host.WaitForPage("CustomerName = \"Hansen Bygg AS\"");
                host.Type("tap ItemTappedCommand Items[0]");
                // The wait text includes the customer's name, so the check runs on the wizard page
                // for that customer. That page must offer no order types.
                Assert.Contains("OrderTypes = [0 items]", host.WaitForPage("view model: OrderWizardCustomerStepViewModel\n  CustomerName = \"Hansen Bygg AS\""));
                host.Quit();
            }
        }

        [Fact]
        public void Job43_TheNewCustomerWizardWantsAnAddress()
        {
            using (var device = new SyncedDevice())
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap AddNewCommand");
                host.WaitForPage("view model: CustomerPickerViewModel");
                host.Type("tap AddNewCommand");
                host.WaitForPage("view model: CustomerWizardMainStepViewModel");
                host.Type("set CustomerMainUc.IsBusinessCustomer True");
                host.Type("set CustomerMainUc.Name.Value Ny Kunde AS");
                host.Type("tap NextCommand");
                host.WaitForPage("view model: CustomerWizardWorkLocationStepViewModel");
                host.Type("set AddressLocationUc.Address Storgata 5");
                host.Type("set AddressLocationUc.Postcode.Value 0155");
                host.Type("set AddressLocationUc.Town Oslo");
                host.Type("tap NextCommand");
                // Next on the work location raises an alert. Answering No leads to a separate
                // address step.
                host.WaitForPage("alert:");
                host.Type("answer No");
                // A postcode alone is no address: Next waits for the address line and the town.
                host.WaitForPage("view model: CustomerWizardAddressStepViewModel");
                host.Type("set AddressLocationUc.Postcode.Value 0155");
                // With only the postcode filled in, Next must stay disabled.
                Assert.Contains("NextCommand (disabled)", host.WaitForPage("AddressLocationUc.Postcode.Value = \"0155\""));
                host.Type("set AddressLocationUc.Address Postboks 12");
                host.Type("set AddressLocationUc.Town Oslo");
                // Next is enabled only once the address line and the town are filled in as well.
                Assert.DoesNotContain("NextCommand (disabled)", host.WaitForPage("AddressLocationUc.Town = \"Oslo\""));
                host.Quit();
            }
        }

        [Fact]
        public void Job40_ATagWrittenFromEquipmentDetailsHoldsTheEquipmentLink()
        {
            using (var device = new SyncedDevice())
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap NavigationBarVM.HamburgerCommand");
                // Items[6] of the side menu is the equipment list, as the wait for installation
                // 7001 confirms.
                host.Type("tap Items[6].ItemTappedCommand");
                host.WaitForPage("InstallationId = 7001");
                host.Type("tap ItemTappedCommand Items[0]");
                host.WaitForPage("view model: InstallationDetailsViewModel");
                host.Type("tap NfcWriteCommand");
                // The text to write is the equipment link built from the name VP-7001.
                host.WaitForPage("handyman://equipment?id=VP-7001");
                host.Type("tap ConfirmCommand");
                host.WaitForPage("view model: IndeterminateProgressDialogViewModel");
                // The host's intent command presents a blank NFC tag to the waiting dialog.
                host.Type("intent nfc blank");
                host.WaitForPage("view model: InstallationDetailsViewModel");
                host.Quit();
                // The host logs what it wrote, and that log line must hold both the name and the
                // link.
                Assert.Contains("[device] NFC tag written: VP-7001, handyman://equipment?id=VP-7001", host.Output);
            }
        }
            [Fact]
        public void Job60_EndingADayUploadsItsTimerEventsToTheServer()
        {
            using (var device = new SyncedDevice(SyncedDevice.AllModulesButTimers | 0x10))
            {
                // Timer settings are written at the server and synced, so the app opens on the
                // day-not-started page.
                Resync(device, company =>
                {
                    company["settings"]["TMSSettings"] = 1;
                    company["settings"]["TMSDefaultSalCodeWork"] = 1;
                }, "view model: DayNotStartedViewModel");
                using (var host = device.Start())
                {
                    SyncedDevice.StartDayWorkingOn5001(host);
                    host.Type("tap EndDayCommand");
                    host.WaitForPage("view model: StartEndDayViewModel");
                    host.Type("tap DoActionCommand");
                    host.WaitForPage("view model: DayNotStartedViewModel");
                    host.Type("tap NavigationBarVM.HamburgerCommand");
                    host.Type("tap LocalSyncCommand");
                    host.WaitForPage("view model: SyncViewModel");
                    host.WaitForPage("view model: DayNotStartedViewModel");
                    host.Quit();
                }

                // Every TimerEvent the device holds must reach the server, so the two counts must
                // be equal.
                var events = JsonNode.Parse(File.ReadAllText(device.ServerData))["companies"][0]["tables"]["TimerEvent"].AsArray();
                Assert.Equal(device.Scalar<int>("SELECT COUNT(*) FROM TimerEvent"), events.Count);
                // The (int?) cast lets events with no order compare as null instead of throwing.
                // Exactly two events must be on order 5001.
                Assert.Equal(2, events.Count(e => (int?)e["FR_Order"] == 5001));
                // The server marks what it got as sent, so the next sync does not send it again.
                Assert.Equal(0, device.Scalar<int>("SELECT COUNT(*) FROM TimerEvent WHERE Status = 0"));
            }
        }
    

        [Fact]
        public void Job30_ARemovalWithWastageLinksTheTwoLinesBeforeAndAfterTheSync()
        {
            // Order 5001 is also on equipment 7001, where ten of 1012010 are installed; their category goes back to van store 3.
            using (var device = new SyncedDevice(tables: tables =>
            {
                // Ten of article 1012010 are installed on equipment 7001 through order 5001, and
                // the line is locked.
                tables["Materiell"].AsArray().Add(JsonNode.Parse("{ \"IdMatr\": 4, \"Ordrenummer\": 5001, \"IdAns\": 101, \"Varenummer\": \"1012010\", \"Beskrivelse\": \"Automatsikring C16\", " +
                    "\"Enhet\": \"STK\", \"Antall\": 10.0, \"Pris\": 129.0, \"Locked\": 1, \"Innstalled\": 1, \"FR_Installation\": 7001 }"));
                tables["OrderInstallation"] = JsonNode.Parse("[{ \"ID_OrderInstallation\": 1, \"FR_Order\": 5001, \"FR_Installation\": 7001 }]");
                tables["MateriellInstalled"] = JsonNode.Parse("[{ \"IdMatrInstalled\": 1, \"IdMatr\": 4, \"Varenummer\": \"1012010\", \"Beskrivelse\": \"Automatsikring C16\", \"Enhet\": \"STK\", \"Antall\": 10.0, \"FR_Installation\": 7001 }]");
                // The article's category 21 maps to store 3, so the removed material goes back to
                // that store.
                tables["MateriellKategori"] = JsonNode.Parse("[{ \"ID_MateriellKategori\": 1, \"FR_Kategori\": 21, \"VareNr\": \"1012010\" }]");
                tables["LagerKategori"] = JsonNode.Parse("[{ \"ID_LagerKategori\": 1, \"FR_Kategori\": 21, \"FR_Lager\": 3 }]");
            }))
            {
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5002");
                    host.Type("tap ItemTappedCommand Items[0]");
                    host.WaitForPage("MenuId = OrderMenuMaterial");
                    host.Type("tap MenuItemTappedCommand Items[1]");
                    host.WaitForPage("view model: MaterialListViewModel");
                    // The second list type shows installed material.
                    host.Type("tap MaterialListTypeVMs[1].CheckIt");
                    host.WaitForPage("SelectedMaterialListTypeViewModel.Tag = Installed");
                    host.Type("tap Items[0].ContextMenuCommand");
                    host.WaitForPage("MenuId = MaterialListItemRemoveInstalled");
                    // This is the second entry of the remove-installed menu. It asks how many to
                    // remove.
                    host.Type("tap MenuItemTappedCommand Items[1]");
                    host.WaitForPage("Question = \"Remove 1012010 Automatsikring C16?\"");
                    // Removing 7 of the 10 installed leaves 3, which the dialog offers to enter as
                    // wastage.
                    host.Type("set Quantity 7");
                    host.WaitForPage("SelectedDestroyOption.Text = \"Enter 3 STK as wastage\"");
                    host.Type("tap ConfirmCommand");
                    host.WaitForPage("view model: MaterialListViewModel");
                    host.Quit();
                }
                // Before a sync, the removal of -7 into store 3 has a negative id.
                var removal = device.Scalar<int>("SELECT IdMatr FROM Materiell WHERE Antall = -7 AND LagerNr = 3 AND Wastage = 0");
                Assert.True(removal < 0);
                // The wastage line of -3 points at the removal through FR_RelatedMaterial.
                Assert.Equal(removal, device.Scalar<int>("SELECT FR_RelatedMaterial FROM Materiell WHERE Antall = -3 AND Wastage = 1"));

                // The sync hands out server keys; the link follows the removal's.
                Resync(device, company => { });
                // The no-op Resync only syncs. Afterwards the removal has a positive server key,
                // and the device's wastage line must point at that new key.
                removal = device.Scalar<int>("SELECT IdMatr FROM Materiell WHERE Antall = -7 AND Wastage = 0");
                Assert.True(removal > 0);
                Assert.Equal(removal, device.Scalar<int>("SELECT FR_RelatedMaterial FROM Materiell WHERE Antall = -3 AND Wastage = 1"));
                // The server's copy of the wastage line must carry the same new key.
                var wastage = JsonNode.Parse(File.ReadAllText(device.ServerData))["companies"][0]["tables"]["Materiell"].AsArray().Single(m => (int?)m["Wastage"] == 1);
                Assert.Equal(removal, (int)wastage["FR_RelatedMaterial"]);
            }
        }

        [Fact]
        public void Job1_TheRushOrdersItemTellsNoRawNumber()
        {
            using (var device = new SyncedDevice(tables: tables => tables["Ordre"].AsArray().First(o => (int)o["IdOrdre"] == 5001)["RushOrder"] = 1))
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap NavigationBarVM.HamburgerCommand");
                // The rush-orders item is matched as one exact text, with its icon, a count of "1
                // order" and the status name.
                host.WaitForPage("LargeText = \"Rush orders\", Icon = \"resource://NorbeVio.Resources.ambulance.svg\", SmallText = \"1 order, Received\"");
                host.Quit();
            }
        }

        [Fact]
        public void Job32_AChecklistPointOpensWithoutAnAlertAndTheReportPrintsTheAnswers()
        {
            // A second template, whose point ids are not their positions.
            using (var device = new SyncedDevice(tables: tables =>
            {
                // Template 302 has point ids 11 and 12 at positions 1 and 2. The first point is
                // answered, and the second is a voltage in V with a maximum of 1000.
                tables["SluttkontrollType"].AsArray().Add(JsonNode.Parse("{ \"ID_SluttkontrollType\": 302, \"Navn\": \"Kontroll tavle\" }"));
                tables["Sluttkontroll"].AsArray().Add(JsonNode.Parse("{ \"id\": 11, \"Pos\": 1, \"Tekst\": \"Vern kontrollert\", \"FR_SluttkontrollType\": 302, \"Datatype\": 2, \"Regler\": 1 }"));
                tables["Sluttkontroll"].AsArray().Add(JsonNode.Parse("{ \"id\": 12, \"Pos\": 2, \"Tekst\": \"Spenning\", \"FR_SluttkontrollType\": 302, \"Datatype\": 6, \"Enhet\": \"V\", \"NumMaks\": 1000, \"Regler\": 5 }"));
            }))
            using (var host = device.Start())
            {
                SyncedDevice.AddChecklistOn5001(host, "Kontroll tavle");
                host.WaitForPage("view model: CommonItemContentChecklistViewModel");
                host.Type("tap ItemTappedCommand Items[0]");
                host.WaitForPage("view model: CommonItemChecklistDetailsViewModel");
                // Opening the first point must show its details with no alert on the page.
                Assert.DoesNotContain("alert:", host.WaitForPage("InfoMaxLength"));
                host.Type("set AdditionalInfo.Value Skjult koblingsboks");
                host.Type("tap SubmitCommand");
                host.WaitForPage("Title = \"Spenning\"");
                SyncedDevice.AnswerYesAnd230(host);
                host.WaitForPage("view model: ChecklistListViewModel");
                host.Type("tap Items[0].ContextMenuCommand");
                host.WaitForPage("[2] MenuItemViewModel { LargeText = \"Report\"");
                host.Type("tap MenuItemTappedCommand Items[2]");
                host.WaitForPage("ReportSource = NorbeVio.Controls.ReportUrlWebViewSource");
                var report = File.ReadAllText(Path.Combine(device.Data, "sdcard/Android/data/com.norvidex.handyman/files/reports/checklist_report.html"));
                // The report prints the first point's state as 1 and the voltage with three
                // decimals, 230.000.
                Assert.Matches(@"State</b>\s1</span> \| <span><b>Text</b>\sVern kontrollert", report);
                Assert.Matches(@"State</b>\s230\.000</span> \| <span><b>Text</b>\sSpenning", report);
                // The info text typed for the first point must print beside that point's text.
                Assert.Matches(@"Text</b>\sVern kontrollert</span> \| <span><b>Info</b>\sSkjult koblingsboks", report);
                host.Type("back");
                DeviceEditsSyncJobTests.SyncFromTheSideMenu(host);
                host.Quit();
                // On the server, the info text lands in Komm11, the column named by the point id
                // 11 and not by its position 1.
                Assert.Equal("Skjult koblingsboks", (string)JsonNode.Parse(File.ReadAllText(device.ServerData))["companies"][0]["tables"]["SluttReg"].AsArray().Single(row => (int)row["Ordrenummer"] == 5001)["Komm11"]);
            }
        }

        [Fact]
        public void Job38_AnsweringServiceTasksLowersTheRemainingCount()
        {
            // Order 5002 becomes a service order on equipment 7001 with three service tasks.
            using (var device = new SyncedDevice(tables: tables =>
            {
                var order = tables["Ordre"].AsArray().First(o => (int)o["IdOrdre"] == 5002);
                order["OrdreType"] = 12;
                order["FR_Installation"] = 7001;
                tables["OrderTask"] = JsonNode.Parse(
                    "[{ \"ID_OrderTask\": 1, \"FR_Ordre\": 5002, \"FR_Installation\": 7001, \"Position\": 1, \"TaskName\": \"Filter rengjort\", \"DataType\": 2 }," +
                    " { \"ID_OrderTask\": 2, \"FR_Ordre\": 5002, \"FR_Installation\": 7001, \"Position\": 2, \"TaskName\": \"Trykk\", \"MeasuringUnit\": \"bar\", \"MaxValue\": 10, \"DataType\": 6 }," +
                    " { \"ID_OrderTask\": 3, \"FR_Ordre\": 5002, \"FR_Installation\": 7001, \"Position\": 3, \"TaskName\": \"Lekkasje sjekket\", \"DataType\": 2 }]");
            }))
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap ItemTappedCommand Items[1]");
                // All three tasks count as remaining before any of them is answered.
                host.WaitForPage("SmallText = \"3 service tasks, 3 remaining\"");
                host.Type("tap MenuItemTappedCommand Items[0]");
                host.WaitForPage("view model: CommonItemContentServiceTasksViewModel");
                // The measured task at index 1 opens a value picker, and 2 bar is set there.
                host.Type("tap Items[1].ChangeStateCommand");
                host.WaitForPage("view model: ValuePickerViewModel");
                host.Type("set ValueString 2");
                host.Type("tap SetCommand");
                host.WaitForPage("Description = \"2\", Units = \"bar\"");
                // The two other tasks are answered by one tap each, with no picker.
                host.Type("tap Items[0].ChangeStateCommand");
                host.Type("tap Items[2].ChangeStateCommand");
                host.WaitForPage("Title = \"Lekkasje sjekket\", Description = \"Yes\"");
                host.Type("back");
                // Once all three are answered, the order's menu must show none remaining.
                host.WaitForPage("SmallText = \"3 service tasks, 0 remaining\"");
                host.Quit();
            }
        }

        [Fact]
        public void Job36_TheNewEquipmentWizardSavesAnEquipment()
        {
            // The company has a type of heat pump and, under it, air-to-air heat pumps named "LL-...".
            using (var device = new SyncedDevice(tables: tables => tables["EquipmentType"] = JsonNode.Parse(
                "[{ \"ID_EquipmentType\": 1, \"Name\": \"Varmepumpe\" }, { \"ID_EquipmentType\": 2, \"FR_EquipmentType\": 1, \"Name\": \"Luft-til-luft\", \"PrefixEquipmentName\": \"LL-\" }]")))
            {
                using (var host = DeviceEditsSyncJobTests.StartWithCamera(device))
                {
                    host.WaitForPage("OrderId = 5002");
                    host.Type("tap NavigationBarVM.HamburgerCommand");
                    host.Type("tap Items[6].ItemTappedCommand");
                    host.WaitForPage("InstallationId = 7001");
                    host.Type("tap StartEquipmentWizardCommand");
                    // Own equipment is preselected and the company's texts fill Placed and Serves; Next waits for a name and a type.
                    var add = host.WaitForPage("PrevCommand, NextCommand (disabled)");
                    Assert.Contains("Serves = \"Hele bygget\"", add);
                    Assert.Contains("Placed = \"Teknisk rom\"", add);
                    Assert.Contains("TopInstallationTypes = [1 items]\n    [0] EquipmentTypeModel { Id = 1", add);
                    host.Type("set EquipmentNameAndTypeEditorViewModel.EquipmentName.Value Pumpe kjeller");
                    // A name alone still leaves Next disabled.
                    Assert.Contains("PrevCommand, NextCommand (disabled)", host.WaitForPage("EquipmentName.Value = \"Pumpe kjeller\""));
                    host.Type("set SelectedInstallationType.Value InstallationTypes[1]");
                    // Choosing the child type replaces the typed name with the type's prefix LL-,
                    // so the name is typed again.
                    host.WaitForPage("EquipmentName.Value = \"LL-\"");
                    host.Type("set EquipmentNameAndTypeEditorViewModel.EquipmentName.Value Pumpe kjeller");
                    // The newline right after NextCommand means no (disabled) follows it.
                    host.WaitForPage("PrevCommand, NextCommand\n");
                    host.Type("tap NextCommand");
                    host.WaitForPage("view model: EquipmentWizardGeneralStepViewModel");
                    host.Type("tap SelectCustomerCommand");
                    host.WaitForPage("view model: CustomerPickerViewModel");
                    host.Type("tap ItemTappedCommand Items[0]");
                    host.WaitForPage("view model: EquipmentWizardGeneralStepViewModel");
                    host.Type("tap ParentInstallationEditorViewModel.SelectParentEquipmentCommand");
                    host.WaitForPage("ConfirmSelectionCommand");
                    host.Type("tap ItemTappedCommand Items[0]");
                    host.WaitForPage("NextButtonCaption = \"Save\"");
                    host.Type("tap TakePhotoCommand");
                    host.WaitForPage("view model: DocumentPictureContentViewModel");
                    host.Type("tap OkCommand");
                    host.WaitForPage("HasPicture = True");
                    host.Type("tap NextCommand");
                    host.WaitForPage("view model: InstallationDetailsViewModel");
                    DeviceEditsSyncJobTests.SyncFromTheSideMenu(host);
                    host.Quit();
                }
                // The saved equipment hangs under 7001. It keeps the default Placed text, origin 0
                // and type 2, the child type chosen above.
                Assert.Equal((7001, "Teknisk rom", 0, 2), (device.Scalar<int>("SELECT FR_Installation FROM Installation WHERE InstallationName = ?", "Pumpe kjeller"),
                    device.Scalar<string>("SELECT EquipmentPlaced FROM Installation WHERE InstallationName = ?", "Pumpe kjeller"),
                    device.Scalar<int>("SELECT InstallationOrigin FROM Installation WHERE InstallationName = ?", "Pumpe kjeller"),
                    device.Scalar<int>("SELECT FR_EquipmentType FROM Installation WHERE InstallationName = ?", "Pumpe kjeller")));

                // The sync took the new equipment's picture to the server: a reinstalled app fetches it with "Get".
                device.Reinstall();
                using (var again = device.Start())
                {
                    again.WaitForPage("OrderId = 5002");
                    DeviceEditsSyncJobTests.OpenFromTheSideMenu(again, 6, "InstallationName = \"Pumpe kjeller\"");
                    again.Type("tap ItemTappedCommand Items[0]");
                    // After the reinstall, the picture exists only on the server until
                    // PictureCommand fetches it.
                    again.WaitForPage("IsPictureOnlyOnServer = True");
                    again.Type("tap PictureCommand");
                    again.WaitForPage("view model: DocumentPictureContentViewModel");
                    Assert.True(again.Quit(), again.Output);
                }
                // The fetched file's bytes must equal the photo the camera gave when the equipment
                // was made.
                Assert.Equal(DeviceEditsSyncJobTests.Photo, device.Scalar<byte[]>("SELECT Content FROM File WHERE FilePath = (SELECT PictureFilePath FROM Installation WHERE InstallationName = ?)", "Pumpe kjeller"));
            }
        }

        [Fact]
        public void Job53_APurchaseOrderOpensWithItsLinesAndCommands()
        {
            using (var device = new SyncedDevice())
            {
                Resync(device, company =>
                {
                    // The company rights and employee 101's settings are written at the server and
                    // synced before the app starts.
                    company["settings"]["Rettigheter"] = 16;
                    foreach (var employee in company["tables"]["Ansatte"].AsArray())
                    {
                        if ((int)employee["IdAns"] == 101)
                        {
                            employee["Innstillinger"] = 1;
                        }
                    }
                });
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5002");
                    host.Type("tap NavigationBarVM.HamburgerCommand");
                    host.Type("tap Items[4].ItemTappedCommand");
                    // Items[4] of the side menu opens Materials and store, and its second nested
                    // entry opens the purchase orders.
                    host.Type("tap Items[4].NestedItems[1].ItemTappedCommand");
                    host.WaitForPage("AddPurchaseOrderCommand");
                    host.Type("tap AddPurchaseOrderCommand");
                    host.WaitForPage("view model: PurchaseOrderEditorViewModel");
                    host.Type("set Name.Value Bil 1");
                    host.Type("set SelectedOfficialInCharge OfficialInCharges[0]");
                    host.Type("tap SaveCommand");
                    // Saving a new purchase order goes straight to material search. Back returns
                    // to the list, where the new order shows.
                    host.WaitForPage("view model: MaterialSearchViewModel");
                    host.Type("back");
                    host.WaitForPage("Name = \"Bil 1\"");
                    host.Type("tap ItemTappedCommand Items[0]");
                    var page = host.WaitForPage("view model: PurchaseOrderListItemListViewModel");
                    // The new order opens with no lines, yet with both add and copy available.
                    Assert.Contains("CanAddNew = True", page);
                    Assert.Contains("CanCopy = True", page);
                    Assert.Contains("Items = [0 items]", page);
                    host.Quit();
                }
            }
        }

        [Fact]
        public void Job59_AFinishedStocktakingSetsTheOwnStoreToTheCounts()
        {
            using (var device = new SyncedDevice())
            {
                Resync(device, company =>
                {
                    foreach (var store in company["tables"]["Lager"].AsArray())
                    {
                        if ((int)store["LagerNr"] == 3)
                        {
                            // Store 3's settings are set to 7 at the server and synced in.
                            store["Innstillinger"] = 7;
                        }
                    }
                });
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5002");
                    host.Type("tap NavigationBarVM.HamburgerCommand");
                    host.Type("tap Items[4].ItemTappedCommand");
                    // The first nested entry of Materials and store opens a list that must show
                    // article 1012010.
                    host.Type("tap Items[4].NestedItems[0].ItemTappedCommand");
                    host.WaitForPage("AricleNumber = \"1012010\"");
                    host.Type("tap ItemTappedCommand Items[0]");
                    host.Type("set SelectedItem.IsChecked True");
                    host.Type("set SelectedItem.CountedQuantityBinding 10");
                    // Completing the count asks for confirmation. After OK the app syncs and
                    // returns to the order list.
                    host.Type("tap CompleteCommand");
                    host.WaitForPage("alert:");
                    host.Type("answer OK");
                    host.WaitForPage("view model: SyncViewModel");
                    host.WaitForPage("OrderId = 5002");
                    host.Quit();
                }
                // Afterwards the own store holds the counted 10, and no row is left marked as
                // counted.
                Assert.Equal((10.0, 0), (device.Scalar<double>("SELECT Beholdning FROM EgetLager WHERE VareNummer = '1012010'"), device.Scalar<int>("SELECT COUNT(*) FROM EgetLager WHERE IsCounted = 1")));
                var tables = JsonNode.Parse(File.ReadAllText(device.ServerData))["companies"][0]["tables"];
                // The server must get a SyncLagerStatus row with the count, and its first
                // own-store row must be set to 10.
                Assert.Contains(tables["SyncLagerStatus"].AsArray(), r => (string)r["VareNummer"] == "1012010" && (double)r["Beholdning"] == 10.0);
                Assert.Equal(10.0, (double)tables["EgetLager"][0]["Beholdning"]);
            }
        }
    }
}
