using System.Text.RegularExpressions;
using NorbeVio.Tests.Droid;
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
                TapMenuItem(host, "Settings");
                TapMenuItem(host, "Connections");
                host.WaitForPage("view model: SettingsConnectionsViewModel");

                host.Type("tap NavigationBarVM.HamburgerCommand");
                TapMenuItem(host, "Orders");
                host.WaitForPage("OrderId = 5001");
                host.Type("tap Items[0].ContextMenuCommand");
                host.WaitForPage("view model: MenuPopupViewModel");
                host.Type("back");
                host.WaitForPage("view model: OrderListViewModel");
                host.Type("tap Items[0].ContextMenuCommand");
                TapMenuItem(host, "Add to favorites");
                host.WaitForPage("view model: OrderListViewModel");
                Assert.True(host.Quit(), host.Output);
            }
            Assert.Equal(1, device.Scalar<int>("SELECT COUNT(*) FROM OrderExtraFolder WHERE FR_Order = 5001"));
        }

        /// <summary>Taps the menu item (or unfolded sub-item) that `page` shows with this text.</summary>
        private static void TapMenuItem(HostProcess host, string text)
        {
            var label = "MenuItemViewModel { LargeText = \"" + text + "\"";
            var path = Regex.Match(host.WaitForPage(label), @"(\[\S*) " + Regex.Escape(label)).Groups[1].Value;
            host.Type("tap Items" + path + ".ItemTappedCommand");
        }
    }
}
