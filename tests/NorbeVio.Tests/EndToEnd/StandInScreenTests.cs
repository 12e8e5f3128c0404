using System;
using NorbeVio.Tests.Droid;
using Xunit;

namespace NorbeVio.Tests.EndToEnd
{
    /// <summary>
    /// Screens the stand-ins and the start once stopped, run from the start command on a synced, licensed device: the side
    /// menu after a start without a sync, a confirmation alert, and a list page's presented step.
    /// </summary>
    public class StandInScreenTests
    {
        [Fact]
        public void AfterARestartWithoutSyncTheSideMenuListsItsItems()
        {
            using (var device = new SyncedDevice())
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap NavigationBarVM.HamburgerCommand");
                host.WaitForPage("MenuId = Customers");
                Assert.True(host.Quit(), host.Output);
            }
        }

        /// <summary>A small first-generation budget makes the host collect often, as a phone does over a day.</summary>
        [Fact]
        public void Job13_DeleteOnAnOrderAsksAndRemovesItOnOk()
        {
            using (var device = new SyncedDevice())
            using (var host = StartCollectingOften(device))
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap Items[1].ContextMenuCommand");
                host.WaitForPage("[5] MenuItemViewModel { LargeText = \"Delete\"");
                host.Type("tap MenuItemTappedCommand Items[5]");
                host.WaitForPage("alert:");
                host.Type("answer OK");
                host.WaitForPage("Items = [1 items]");
                Assert.True(host.Quit(), host.Output);
                // An order the office sent stays until the next sync, marked deleted (Lest 2) and finished, so the office learns it.
                Assert.Equal(2, device.Scalar<int>("SELECT Lest FROM Ordre WHERE IdOrdre = 5002 AND Tilstand = 7"));
                Assert.Equal(1, device.Scalar<int>("SELECT COUNT(*) FROM Ordre WHERE IdOrdre = 5001"));
            }
        }

        private static HostProcess StartCollectingOften(SyncedDevice device)
        {
            Environment.SetEnvironmentVariable("DOTNET_GCgen0size", "0x10000");
            try
            {
                return device.Start();
            }
            finally
            {
                Environment.SetEnvironmentVariable("DOTNET_GCgen0size", null);
            }
        }

        /// <summary>The supplier's delivery-note server is not running, so the list's load ends in the app's own error.</summary>
        [Fact]
        public void Job57_TheDeliveryNoteListLoadsWhenPresented()
        {
            using (var device = new SyncedDevice())
            {
                device.Sql("INSERT INTO GrossistFTP (IDGrossistFTP, Navn, FR_Grossist, BrukerID, Passord, ServerIP, KatalogPakkseddel, PakkseddelTillatt) VALUES (1, 'Elektro AS', 1, 'u', 'p', '127.0.0.1', '/pakkseddel', 1)");
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5002");
                    host.Type("tap NavigationBarVM.HamburgerCommand");
                    host.WaitForPage("MenuId = Customers");
                    host.Type("tap Items[4].ItemTappedCommand");
                    host.WaitForPage("MenuId = MatGetDeliveryNote");
                    host.Type("tap Items[4].NestedItems[1].ItemTappedCommand");
                    host.WaitForPage("view model: ErrorDialogViewModel");
                    Assert.True(host.Quit(), host.Output);
                }
            }
        }
    }
}
