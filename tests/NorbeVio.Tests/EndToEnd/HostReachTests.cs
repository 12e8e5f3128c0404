using Xunit;

namespace NorbeVio.Tests.EndToEnd
{
    /// <summary>
    /// What a finger reaches through the start's host on a synced, licensed device: the side menu and its unfolded
    /// sub-items, a list item's menu (a popup anchored on the item), and back on an open popup.
    /// </summary>
    public class HostReachTests
    {
        [Fact]
        public void TheSideMenuOpensSettingsConnectionsAndAnItemMenuAddsTheOrderToFavorites()
        {
            using var device = new SyncedDevice();
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5001");
                host.Type("tap NavigationBarVM.HamburgerCommand");
                host.WaitForPage("view model: MainMenuViewModel");
                host.Type("tap Items[7].ItemTappedCommand");
                host.WaitForPage("[7].NestedItems[0] MenuItemViewModel { LargeText = \"Connections\"");
                host.Type("tap Items[7].NestedItems[0].ItemTappedCommand");
                host.WaitForPage("view model: SettingsConnectionsViewModel");

                host.Type("tap NavigationBarVM.HamburgerCommand");
                host.WaitForPage("view model: MainMenuViewModel");
                host.Type("tap Items[1].ItemTappedCommand");
                host.WaitForPage("OrderId = 5001");
                host.Type("tap Items[0].ContextMenuCommand");
                host.WaitForPage("LargeText = \"Add to favorites\"");
                host.Type("back");
                host.WaitForPage("view model: OrderListViewModel");
                host.Type("tap Items[0].ContextMenuCommand");
                host.WaitForPage("[7] MenuItemViewModel { LargeText = \"Add to favorites\"");
                host.Type("tap Items[7].ItemTappedCommand");
                host.WaitForPage("view model: OrderListViewModel");
                Assert.True(host.Quit(), host.Output);
            }
            Assert.Equal(1, device.Scalar<int>("SELECT COUNT(*) FROM OrderExtraFolder WHERE FR_Order = 5001"));
        }
    }
}
