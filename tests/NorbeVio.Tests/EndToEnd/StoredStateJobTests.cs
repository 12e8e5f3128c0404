using System.Text.Json.Nodes;
using Xunit;

namespace NorbeVio.Tests.EndToEnd
{
    /// <summary>
    /// Jobs whose rules test the states the app and the server store, run from the start command on a synced, licensed
    /// device: finishing and reopening an order after its checklist (jobs 11, 32), and the events list (job 77).
    /// </summary>
    public class StoredStateJobTests
    {
        [Fact]
        public void Job11_AnOrderFinishedAfterItsChecklistOffersUndoneWhichReopensIt()
        {
            using (var device = new SyncedDevice())
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap ItemTappedCommand Items[0]");
                host.WaitForPage("[2] MenuItemViewModel { LargeText = \"Checklists\"");
                host.Type("tap MenuItemTappedCommand Items[2]");
                host.WaitForPage("view model: ChecklistListViewModel");
                host.Type("tap AddNewCommand");
                host.WaitForPage("Name = \"Sluttkontroll elektro\"");
                host.Type("tap ItemTappedCommand Items[0]");
                host.WaitForPage("Title = \"Kabeltype\"");
                host.Type("tap Items[0].ChangeStateCommand");
                host.WaitForPage("Description = \"Yes\"");
                host.Type("tap Items[1].ChangeStateCommand");
                host.WaitForPage("view model: ValuePickerViewModel");
                host.Type("set ValueString 230");
                host.Type("tap SetCommand");
                host.WaitForPage("view model: ItemPickerPopupViewModel");
                host.Type("back");
                host.Type("tap ItemTappedCommand Items[2]");
                host.WaitForPage("StateViewModel.PickerItems = [2 items]");
                host.Type("set StateViewModel.SelectedItem StateViewModel.PickerItems[0]");
                host.WaitForPage("TopIcon = \"resource://NorbeVio.Resources.check_green.svg\"");
                host.Type("back");
                host.WaitForPage("IsFinishButtonVisible = True");
                host.Type("tap FinishOrderCommand");
                host.WaitForPage("ActiveValidationRules = [0 items]");
                host.Type("tap OkCommand");
                host.WaitForPage("OrderStatusIcon = \"resource://NorbeVio.Resources.check_green.svg\"");
                Assert.Equal(7, device.Scalar<int>("SELECT Tilstand FROM Ordre WHERE IdOrdre = 5001"));

                host.Type("tap ItemTappedCommand Items[0]");
                host.WaitForPage("IsFinishButtonVisible = False");
                host.Type("tap NavigationBarVM.ShowPageMenuCommand");
                host.WaitForPage("MenuId = OrderContextUnfinish");
                host.Type("tap MenuItemTappedCommand Items[1]");
                host.WaitForPage("alert:");
                host.Type("answer Yes");
                host.WaitForPage("IsFinishButtonVisible = True");
                Assert.True(host.Quit(), host.Output);
                Assert.Equal(6, device.Scalar<int>("SELECT Tilstand FROM Ordre WHERE IdOrdre = 5001"));
            }
        }

        [Fact]
        public void Job77_APastEventIsListedOverdueWithItsDateAndDoneFinishesIt()
        {
            using (var device = new SyncedDevice(tables: tables => tables["OrderEvent"] = JsonNode.Parse(
                "[{ \"ID_OrderEvent\": 1, \"FR_Order\": 5001, \"EventType\": 1, \"SpecificEventTime\": \"2024-05-01 10:00:00\", \"EventName\": \"Kontroll\", \"EventMayFinishByMainParticipant\": 1, \"DatesMayBeChangedByMainParticipant\": 1 }," +
                " { \"ID_OrderEvent\": 2, \"FR_Order\": 5001, \"EventType\": 1, \"SpecificEventTime\": \"2030-06-01 10:00:00\", \"EventName\": \"Service\" }]")))
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap NavigationBarVM.HamburgerCommand");
                var menu = host.WaitForPage("MenuId = Events");
                Assert.Contains("SmallText = \"Overdue:  1 Upcoming: 1\"", menu);
                host.Type("tap Items[3].ItemTappedCommand");
                var events = host.WaitForPage("view model: EventsListViewModel");
                Assert.Contains("[0] EventItemViewModel { State = Overdue, StateName = \"Overdue\", EventDate = \"01/05/2024 10:00\"", events);
                Assert.Contains("[1] EventItemViewModel { State = Upcoming, StateName = \"Upcoming\", EventDate = \"01/06/2030 10:00\"", events);
                host.Type("tap Items[0].ContextMenuCommand");
                var itemMenu = host.WaitForPage("view model: MenuPopupViewModel");
                Assert.Contains("MenuId = EventItemDone", itemMenu);
                Assert.Contains("MenuId = EventItemDismiss", itemMenu);
                Assert.Contains("MenuId = EventItemEditDate", itemMenu);
                host.Type("tap MenuItemTappedCommand Items[0]");
                host.WaitForPage("[0] EventItemViewModel { State = Done");
                Assert.True(host.Quit(), host.Output);
                Assert.Equal(1, device.Scalar<int>("SELECT Status FROM OrderEvent WHERE ID_OrderEvent = 1"));
            }
        }
    }
}
