/*
 * Drives the app host by typed commands on a synced device, then checks the device database, and
 * in some tests the server's JSON data file, for the states the app stores. Two helpers find a
 * menu item by its text in the dumped page and tap it by its path, so tests do not depend on menu
 * positions. Each test opens its own device and host and quits the host before it asserts on
 * stored rows.
 */
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using NorbeVio.Tests.Droid;
using Xunit;

namespace NorbeVio.Tests.EndToEnd
{
    /// <summary>
    /// Jobs whose rules test the states the app and the server store, run from the start command on a synced, licensed
    /// device: finishing and reopening an order after its checklist and declaration (jobs 11, 32), rejecting and deleting orders (jobs 10, 13),
    /// the events list (job 77), an article's favourite entry (job 29), absence (job 26) and installation orders (job 37).
    /// </summary>
    public class StoredStateJobTests
    {
        /// <summary>Taps the side menu's item (or unfolded sub-item) with that text.</summary>
        private static void OpenSideMenuItem(HostProcess host, string text)
        {
            // The label is the start of a menu item's dump line, which the regex below anchors to.
            var label = "MenuItemViewModel { LargeText = \"" + text + "\"";
            // \S* cannot cross a space or a line break, so the capture is the bracketed path
            // directly before the label. That is "[4]" for a top-level item, or
            // "[4].NestedItems[1]" for an unfolded sub-item, giving "tap
            // Items[4].NestedItems[1].ItemTappedCommand".
            host.Type("tap Items" + Regex.Match(host.WaitForPage(label), @"(\[\S*) " + Regex.Escape(label)).Groups[1].Value + ".ItemTappedCommand");
        }

        /// <summary>Taps the item with that text in the open menu popup.</summary>
        private static void TapMenuItem(HostProcess host, string text)
        {
            var label = "MenuItemViewModel { LargeText = \"" + text + "\"";
            // Only a plain "[n]" index is accepted here, because popup items are flat. A
            // sub-item's path would not match.
            host.Type("tap MenuItemTappedCommand Items" + Regex.Match(host.WaitForPage(label), @"(\[\d+\]) " + Regex.Escape(label)).Groups[1].Value);
        }

        [Fact]
        public void Job11_AnOrderFinishedAfterItsChecklistAndDeclarationOffersUndoneWhichReopensIt()
        {
            // The company's template 301 is a declaration of conformity.
            using (var device = new SyncedDevice(tables: tables => tables["SluttkontrollType"][0]["FR_Dokumenttype"] = 1))
            using (var host = device.Start())
            {
                // The checklist on order 5001 is started through a shared helper, and its first
                // question is the cable type.
                SyncedDevice.AddChecklistOn5001(host);
                host.WaitForPage("Title = \"Kabeltype\"");
                SyncedDevice.AnswerYesAnd230(host);
                host.WaitForPage("view model: ItemPickerPopupViewModel");
                // Closes the picker popup that appears after the answers, before the order's item
                // list is tapped.
                host.Type("back");
                host.Type("tap ItemTappedCommand Items[2]");
                host.WaitForPage("StateViewModel.PickerItems = [2 items]");
                // Choosing the first state should turn the checklist's icon green, which the next
                // wait confirms.
                host.Type("set StateViewModel.SelectedItem StateViewModel.PickerItems[0]");
                host.WaitForPage("TopIcon = \"resource://NorbeVio.Resources.check_green.svg\"");
                host.Type("back");
                host.WaitForPage("IsFinishButtonVisible = True");
                host.Type("tap FinishOrderCommand");
                // The template was made a declaration of conformity in the setup, so finishing
                // first reports that the declaration is empty, as a high-severity rule.
                host.WaitForPage("[0] DeclarationOfConformityEmptyRuleViewModel { Severity = High, Text = \"The declaration of conformity is empty\" }");
                host.Type("tap ActiveValidationRules[0].ActionCommand");
                host.WaitForPage("view model: ChecklistItemConformityViewModel");
                // Choosing a regulation fills the declaration, and the rule list must then be
                // empty before OK finishes the order.
                host.Type("set SelectedRegulationValue RegulationList[0]");
                host.Type("tap SubmitCommand");
                host.WaitForPage("ActiveValidationRules = [0 items]");
                host.Type("tap OkCommand");
                host.WaitForPage("OrderStatusIcon = \"resource://NorbeVio.Resources.check_green.svg\"");
                // State 7 is the finished order's stored state, the same value Job 13 checks for a
                // deleted order.
                Assert.Equal(7, device.Scalar<int>("SELECT Tilstand FROM Ordre WHERE IdOrdre = 5001"));

                host.Type("tap ItemTappedCommand Items[0]");
                host.WaitForPage("IsFinishButtonVisible = False");
                host.Type("tap NavigationBarVM.ShowPageMenuCommand");
                host.WaitForPage("MenuId = OrderContextUnfinish");
                // The page menu's Items[1] is the "Undone" entry. Answering Yes reopens the order,
                // which shows the finish button again.
                host.Type("tap MenuItemTappedCommand Items[1]");
                host.WaitForPage("alert:");
                host.Type("answer Yes");
                host.WaitForPage("IsFinishButtonVisible = True");
                Assert.True(host.Quit(), host.Output);
                // Reopening stores state 6 in place of 7.
                Assert.Equal(6, device.Scalar<int>("SELECT Tilstand FROM Ordre WHERE IdOrdre = 5001"));
            }
        }

        [Fact]
        public void Job77_APastEventIsListedOverdueWithItsDateAndDoneFinishesIt()
        {
            // One event lies in the past and one in the future, so the menu's counts and the list
            // states cover both cases.
            using (var device = new SyncedDevice(tables: tables => tables["OrderEvent"] = JsonNode.Parse(
                "[{ \"ID_OrderEvent\": 1, \"FR_Order\": 5001, \"EventType\": 1, \"SpecificEventTime\": \"2024-05-01 10:00:00\", \"EventName\": \"Kontroll\", \"EventMayFinishByMainParticipant\": 1, \"DatesMayBeChangedByMainParticipant\": 1 }," +
                " { \"ID_OrderEvent\": 2, \"FR_Order\": 5001, \"EventType\": 1, \"SpecificEventTime\": \"2030-06-01 10:00:00\", \"EventName\": \"Service\" }]")))
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap NavigationBarVM.HamburgerCommand");
                var menu = host.WaitForPage("MenuId = Events");
                // The side menu's summary counts the events: one overdue (2024) and one upcoming
                // (2030).
                Assert.Contains("SmallText = \"Overdue:  1 Upcoming: 1\"", menu);
                host.Type("tap Items[3].ItemTappedCommand");
                var events = host.WaitForPage("view model: EventsListViewModel");
                // Dates show day first: 2024-05-01 10:00 is listed as "01/05/2024 10:00".
                Assert.Contains("[0] EventItemViewModel { State = Overdue, StateName = \"Overdue\", EventDate = \"01/05/2024 10:00\"", events);
                Assert.Contains("[1] EventItemViewModel { State = Upcoming, StateName = \"Upcoming\", EventDate = \"01/06/2030 10:00\"", events);
                host.Type("tap Items[0].ContextMenuCommand");
                var itemMenu = host.WaitForPage("view model: MenuPopupViewModel");
                Assert.Contains("MenuId = EventItemDone", itemMenu);
                Assert.Contains("MenuId = EventItemDismiss", itemMenu);
                Assert.Contains("MenuId = EventItemEditDate", itemMenu);
                // The popup's first item is Done, and the overdue event then shows as Done.
                host.Type("tap MenuItemTappedCommand Items[0]");
                host.WaitForPage("[0] EventItemViewModel { State = Done");
                Assert.True(host.Quit(), host.Output);
                // Done stores status 1 for the event.
                Assert.Equal(1, device.Scalar<int>("SELECT Status FROM OrderEvent WHERE ID_OrderEvent = 1"));
            }
        }

        [Fact]
        public void Job29_AnArticlesMenuOffersAddOrRemoveFromFavouritesNotBoth()
        {
            using (var device = new SyncedDevice())
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap NavigationBarVM.HamburgerCommand");
                OpenSideMenuItem(host, "Materials and store");
                OpenSideMenuItem(host, "Find article");
                host.WaitForPage("view model: MaterialSearchViewModel");
                host.Type("set SelectedSearchSource.ListContentVM.SearchBarVM.SearchText 1012010");
                host.Type("tap SelectedSearchSource.ListContentVM.SearchBarVM.SearchCommand");
                host.Type("tap SelectedSearchSource.ListContentVM.Items[0].ContextMenuCommand");
                var menu = host.WaitForPage("view model: MenuPopupViewModel");
                Assert.DoesNotContain("Remove from favorites", menu);
                TapMenuItem(host, "Add to favorites");
                host.WaitForPage("view model: MaterialSearchViewModel");
                host.Type("tap SelectedSearchSource.ListContentVM.Items[0].ContextMenuCommand");
                menu = host.WaitForPage("LargeText = \"Remove from favorites\"");
                Assert.DoesNotContain("Add to favorites", menu);
                Assert.True(host.Quit(), host.Output);
                // The favourite is stored with status 1 for the article number.
                Assert.Equal(1, device.Scalar<int>("SELECT Status FROM Favorittvare WHERE Varenummer = '1012010'"));
            }
        }

        [Fact]
        public void Job10_AnOrderRejectedFromTheListReachesTheOfficeAndLeavesTheDevice()
        {
            // Adds the one reject reason that the reject page's list offers as ReasonList[0].
            using (var device = new SyncedDevice(tables: tables => tables["Kategori"] = JsonNode.Parse(
                "[{ \"ID_Kategori\": 901, \"Kategoritype\": 12, \"IdBaksystem\": \"K1\", \"Navn\": \"Kunden avbestilte\" }]")))
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap Items[1].ContextMenuCommand");
                TapMenuItem(host, "Reject");
                host.WaitForPage("view model: RejectOrderViewModel");
                host.Type("set SelectedReason ReasonList[0]");
                host.Type("tap RejectCommand");
                // The list drops to one order once 5002 is rejected.
                host.WaitForPage("Items = [1 items]");
                Assert.True(host.Quit(), host.Output);
                // The rejected order is removed from the device.
                Assert.Equal(0, device.Scalar<int>("SELECT COUNT(*) FROM Ordre WHERE IdOrdre = 5002"));
                var order = JsonNode.Parse(System.IO.File.ReadAllText(device.ServerData))["companies"][0]["tables"]["Ordre"].AsArray()
                    .Single(o => (int)o["IdOrdre"] == 5002);
                // On the server, the order carries state 7, read flag 3 and the chosen reason's id
                // 901.
                Assert.Equal((7, 3, 901), ((int)order["Tilstand"], (int)order["Lest"], (int)order["ReasonToReject"]));
            }
        }

        [Fact]
        public void Job26_ARegisteredSickLeaveShowsInTheAbsenceList()
        {
            using (var device = new SyncedDevice())
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap NavigationBarVM.HamburgerCommand");
                OpenSideMenuItem(host, "Absence");
                host.WaitForPage("view model: AbsenceListViewModel");
                host.Type("tap CreateAbsenceCommand");
                host.WaitForPage("view model: AbsenceDetailViewModel");
                host.Type("tap SelectOrderCommand");
                host.WaitForPage("OrderId = 5002");
                host.Type("tap ItemTappedCommand Items[0]");
                // The order picked for the absence offers exactly one salary code, which the next
                // step selects.
                host.WaitForPage("SalaryCodePickerViewModel.SalaryCodes = [1 items]");
                host.Type("set SalaryCodePickerViewModel.SelectedSalaryCode.Value SalaryCodePickerViewModel.SalaryCodes[0]");
                host.Type("set FromDate 2024-05-06");
                host.Type("set ToDate 2024-05-07");
                host.Type("tap SubmitCommand");
                // The extra 30 gives the list more time to come back after the submit.
                var list = host.WaitForPage("FormattedCostElementName = \"Sykemelding\", DateString = \"06/05/2024\"", 30);
                // The list holds two absences once the new one is added.
                Assert.Contains("Items = [2 items]", list);
                Assert.True(host.Quit(), host.Output);
            }
        }

        [Fact]
        public void Job37_AnInstallationOrderMadeFromEquipmentShowsEquipmentInItsMenu()
        {
            using (var device = new SyncedDevice())
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap NavigationBarVM.HamburgerCommand");
                OpenSideMenuItem(host, "Equipment");
                host.WaitForPage("InstallationName = \"Varmepumpe kontor\"");
                host.Type("tap Items[0].ContextMenuCommand");
                TapMenuItem(host, "New installation order");
                // Starting from the equipment's menu preselects the installation order type.
                host.WaitForPage("SelectedOrderType = Installation order");
                host.Type("tap NextCommand");
                host.WaitForPage("view model: OrderWizardWorkLocationStepViewModel");
                host.Type("set AddressLocationUc.Postcode.Value 1405");
                host.Type("set AddressLocationUc.Town Langhus");
                host.Type("set AddressLocationUc.Address Industriveien 4");
                host.Type("tap NextCommand");
                host.WaitForPage("view model: OrderWizardGeneralStepViewModel");
                host.Type("tap NextCommand");
                host.WaitForPage("view model: OrderWizardParticipantsStepViewModel");
                host.Type("tap NextCommand");
                var menu = host.WaitForPage("view model: OrderMenuViewModel");
                // The new order's menu shows an Equipment entry naming the installation it was
                // made from.
                Assert.Contains("LargeText = \"Equipment\", Icon = \"resource://NorbeVio.Resources.cubes_colors.svg\", SmallText = \"Varmepumpe kontor\"", menu);
                Assert.True(host.Quit(), host.Output);
            }
        }
    }
}
