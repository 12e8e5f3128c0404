using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;

namespace NorbeVio.Tests.EndToEnd
{
    /// <summary>Jobs that a slip in a menu, a view, a step or a service stopped, each run from the start command.</summary>
    public class SlipJobTests
    {
        /// <summary>The office changes the company's data on the server; the device syncs from its side menu.</summary>
        private static void Resync(SyncedDevice device, Action<JsonObject> change, string after = "OrderId = 5002")
        {
            var data = JsonNode.Parse(File.ReadAllText(device.ServerData));
            change((JsonObject)data["companies"][0]);
            File.WriteAllText(device.ServerData, data.ToJsonString());
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap NavigationBarVM.HamburgerCommand");
                host.Type("tap LocalSyncCommand");
                host.WaitForPage("view model: SyncViewModel");
                host.WaitForPage(after);
                host.Quit();
            }
        }

        [Fact]
        public void Job15_TheQuoteListPageMenuOpens()
        {
            using (var device = new SyncedDevice())
            {
                Resync(device, company => company["settings"]["QuoteCreateAllowed"] = 1);
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5002");
                    host.Type("tap NavigationBarVM.HamburgerCommand");
                    host.Type("tap Items[5].ItemTappedCommand");
                    host.WaitForPage("QuoteId = \"8001 - Nytt kjøkken\"");
                    host.Type("tap NavigationBarVM.ShowPageMenuCommand");
                    host.WaitForPage("MenuId = QuoteList_QuoteListCustomerPosition");
                    host.Quit();
                }
            }
        }

        [Fact]
        public void Job22_AddForSeveralEmployeesOpensTheEmployeePicker()
        {
            using (var device = new SyncedDevice())
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap ItemTappedCommand Items[0]");
                host.WaitForPage("OrderMenuHoursAndCosts");
                host.Type("tap MenuItemTappedCommand Items[0]");
                host.WaitForPage("AddToOrderMultipleCommand");
                host.Type("tap AddToOrderMultipleCommand");
                var picker = host.WaitForPage("view model: ItemPickerPopupViewModel");
                Assert.Contains("[0] Ola Nordmann", picker);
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
                host.Type("tap Items[6].ItemTappedCommand");
                host.WaitForPage("InstallationId = 7001");
                host.Type("tap ItemTappedCommand Items[0]");
                host.WaitForPage("view model: InstallationDetailsViewModel");
                host.Type("tap NfcWriteCommand");
                host.WaitForPage("handyman://equipment?id=VP-7001");
                host.Type("tap ConfirmCommand");
                host.WaitForPage("view model: IndeterminateProgressDialogViewModel");
                host.Type("intent nfc blank");
                host.WaitForPage("view model: InstallationDetailsViewModel");
                host.Quit();
                Assert.Contains("[device] NFC tag written: VP-7001, handyman://equipment?id=VP-7001", host.Output);
            }
        }
            [Fact]
        public void Job60_EndingADayUploadsItsTimerEventsToTheServer()
        {
            using (var device = new SyncedDevice(SyncedDevice.AllModulesButTimers | 0x10))
            {
                Resync(device, company =>
                {
                    company["settings"]["TMSSettings"] = 1;
                    company["settings"]["TMSDefaultSalCodeWork"] = 1;
                }, "view model: DayNotStartedViewModel");
                using (var host = device.Start())
                {
                    host.WaitForPage("view model: DayNotStartedViewModel");
                    host.Type("tap StartDayCommand");
                    host.WaitForPage("DoActionText = \"Start Day\"");
                    host.Type("set SelectedNextAction NextActionsList[0]");
                    host.Type("tap DoActionCommand");
                    host.WaitForPage("view model: StartTimerViewModel");
                    host.Type("tap SelectOrderCommand");
                    host.WaitForPage("IsPickerMode = True");
                    host.Type("tap ItemTappedCommand Items[0]");
                    host.WaitForPage("SelectedOrderName = \"5001 - Hansen Bygg AS\"");
                    host.Type("set SelectedSalaryCode SalaryCodes[0]");
                    host.Type("tap StartTimerCommand");
                    host.WaitForPage("view model: TimersViewModel");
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

                var events = JsonNode.Parse(File.ReadAllText(device.ServerData))["companies"][0]["tables"]["TimerEvent"].AsArray();
                Assert.Equal(device.Scalar<int>("SELECT COUNT(*) FROM TimerEvent"), events.Count);
                Assert.Equal(2, events.Count(e => (int?)e["FR_Order"] == 5001));
            }
        }
    

        [Fact]
        public void Job36_TheNewEquipmentWizardSavesAnEquipment()
        {
            using (var device = new SyncedDevice())
            {
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5002");
                    host.Type("tap NavigationBarVM.HamburgerCommand");
                    host.Type("tap Items[6].ItemTappedCommand");
                    host.WaitForPage("InstallationId = 7001");
                    host.Type("tap StartEquipmentWizardCommand");
                    host.WaitForPage("view model: EquipmentWizardAddStepViewModel");
                    host.Type("set EquipmentNameAndTypeEditorViewModel.EquipmentName.Value Pumpe kjeller");
                    host.Type("set SelectedOrigin Origins[0]");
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
                    host.Type("tap NextCommand");
                    host.WaitForPage("view model: InstallationDetailsViewModel");
                    host.Quit();
                }
                Assert.Equal(7001, device.Scalar<int>("SELECT FR_Installation FROM Installation WHERE InstallationName = ?", "Pumpe kjeller"));
            }
        }

        [Fact]
        public void Job53_APurchaseOrderOpensWithItsLinesAndCommands()
        {
            using (var device = new SyncedDevice())
            {
                Resync(device, company =>
                {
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
                    host.Type("tap Items[4].NestedItems[1].ItemTappedCommand");
                    host.WaitForPage("AddPurchaseOrderCommand");
                    host.Type("tap AddPurchaseOrderCommand");
                    host.WaitForPage("view model: PurchaseOrderEditorViewModel");
                    host.Type("set Name.Value Bil 1");
                    host.Type("set SelectedOfficialInCharge OfficialInCharges[0]");
                    host.Type("tap SaveCommand");
                    host.WaitForPage("view model: MaterialSearchViewModel");
                    host.Type("back");
                    host.WaitForPage("Name = \"Bil 1\"");
                    host.Type("tap ItemTappedCommand Items[0]");
                    var page = host.WaitForPage("view model: PurchaseOrderListItemListViewModel");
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
                            store["Innstillinger"] = 7;
                        }
                    }
                });
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5002");
                    host.Type("tap NavigationBarVM.HamburgerCommand");
                    host.Type("tap Items[4].ItemTappedCommand");
                    host.Type("tap Items[4].NestedItems[0].ItemTappedCommand");
                    host.WaitForPage("AricleNumber = \"1012010\"");
                    host.Type("tap ItemTappedCommand Items[0]");
                    host.Type("set SelectedItem.IsChecked True");
                    host.Type("set SelectedItem.CountedQuantityBinding 10");
                    host.Type("tap CompleteCommand");
                    host.WaitForPage("alert:");
                    host.Type("answer OK");
                    host.WaitForPage("view model: SyncViewModel");
                    host.WaitForPage("OrderId = 5002");
                    host.Quit();
                }
                Assert.Equal((10.0, 0), (device.Scalar<double>("SELECT Beholdning FROM EgetLager WHERE VareNummer = '1012010'"), device.Scalar<int>("SELECT COUNT(*) FROM EgetLager WHERE IsCounted = 1")));
                var tables = JsonNode.Parse(File.ReadAllText(device.ServerData))["companies"][0]["tables"];
                Assert.Contains(tables["SyncLagerStatus"].AsArray(), r => (string)r["VareNummer"] == "1012010" && (double)r["Beholdning"] == 10.0);
                Assert.Equal(10.0, (double)tables["EgetLager"][0]["Beholdning"]);
            }
        }
    }
}
