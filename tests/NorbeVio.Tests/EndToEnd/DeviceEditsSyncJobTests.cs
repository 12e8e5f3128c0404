/*
 * Drives the app through its host process on a synced device with text commands such as tap, set
 * and back, then checks the device database and the server's data file. Two helpers walk the side
 * menu: one runs a local sync and the other opens a numbered menu item. Both wait for page text
 * before returning, so the next command reaches the new page. A camera start writes a fixed
 * picture and passes its path to the started app through an environment variable. The quicklist
 * test later reads that same picture back from the database after a reinstall.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using NorbeVio.Tests.Droid;
using Xunit;

namespace NorbeVio.Tests.EndToEnd
{
    /// <summary>Jobs 67 and 35: a new quicklist and an equipment edit reach the server's data file at the next sync and are
    /// still on the device after the sync after it; the equipment's new picture is fetched back after a reinstall.</summary>
    public class DeviceEditsSyncJobTests
    {
        /// <summary>
        /// Opens the side menu and runs a local sync. It returns only once the order list shows
        /// order 5002 again, so callers can read the server data file right after it.
        /// </summary>
        internal static void SyncFromTheSideMenu(HostProcess host)
        {
            host.Type("tap NavigationBarVM.HamburgerCommand");
            host.WaitForPage("view model: MainMenuViewModel");
            host.Type("tap LocalSyncCommand");
            host.WaitForPage("OrderId = 5002");
        }

        /// <summary>
        /// `item` is the side-menu index, and `shows` is text the opened page must contain before
        /// the method returns; for example, index 6 waits for the installation's name.
        /// </summary>
        internal static void OpenFromTheSideMenu(HostProcess host, int item, string shows)
        {
            host.Type("tap NavigationBarVM.HamburgerCommand");
            host.WaitForPage("view model: MainMenuViewModel");
            host.Type($"tap Items[{item}].ItemTappedCommand");
            host.WaitForPage(shows);
        }

        /// <summary>
        /// These are the bytes the camera hands over. They are compared whole against the stored
        /// file content at the end of the quicklist test.
        /// </summary>
        internal static readonly byte[] Photo = { 0xFF, 0xD8, 0xFF, 0xE0, 0x4E, 0x56, 0xFF, 0xD9 };

        /// <summary>The start command with a camera that takes <see cref="Photo"/> (NORBEVIO_PHOTO).</summary>
        internal static HostProcess StartWithCamera(SyncedDevice device)
        {
            var photo = Path.Combine(device.Folder, "photo.jpg");
            File.WriteAllBytes(photo, Photo);
            // The variable is set only around the start call and cleared in finally, even when the
            // start throws. Later starts in the same test run, such as the one after the
            // reinstall, see no such variable.
            Environment.SetEnvironmentVariable("NORBEVIO_PHOTO", photo);
            try
            {
                return device.Start();
            }
            finally
            {
                Environment.SetEnvironmentVariable("NORBEVIO_PHOTO", null);
            }
        }

        /// <summary>Job 35: a warranty period of 1.5 (months) entered in edit mode shows the warranty end date (whole months
        /// added to the start date) and saves the equipment with it.</summary>
        [Fact]
        public void AWarrantyPeriodOfOneAndAHalfShowsTheEndDateAndSaves()
        {
            using (var device = new SyncedDevice())
            {
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5002");
                    OpenFromTheSideMenu(host, 6, "InstallationName = \"Varmepumpe kontor\"");
                    host.Type("tap ItemTappedCommand Items[0]");
                    host.WaitForPage("view model: InstallationDetailsViewModel");
                    host.Type("tap EditCommand");
                    // WaitForPage returns the page text. If entering edit mode raises an alert, it
                    // is answered OK before any field is set.
                    if (host.WaitForPage("IsInEditMode = True").Contains("alert:"))
                    {
                        host.Type("answer OK");
                    }
                    // A start of 2024-03-15 with a period of 1.5 is expected to give an end of
                    // 15/04/2024: one whole month is added and the half is not.
                    host.Type("set WarrantyStartDate 2024-03-15");
                    host.Type("set WarrantyPeriod 1.5");
                    Assert.Contains("WarrantyEndDate = 15/04/2024 00:00:00", host.WaitForPage("WarrantyPeriod = 1.5"));
                    host.Type("tap SaveCommand");
                    host.WaitForPage("view model: InstallationListViewModel");
                    // Quit must return true, with the host's output as the failure message, and
                    // that output must hold no error line.
                    Assert.True(host.Quit(), host.Output);
                    Assert.DoesNotContain("error:", host.Output);
                }
                Assert.StartsWith("2024-03-15", device.Scalar<string>("SELECT WarrantyStartDate FROM Installation WHERE ID_Installation = 7001"));
                // Read back as an integer, the saved period is 1.
                Assert.Equal(1, device.Scalar<int>("SELECT WarrantyPeriod FROM Installation WHERE ID_Installation = 7001"));
            }
        }

        [Fact]
        public void ANewQuicklistAndAnEquipmentEditReachTheServerAndStay()
        {
            // The test starts with the camera so that PictureCommand and OkCommand below store the
            // fixed bytes as the installation's picture.
            using (var device = new SyncedDevice())
            using (var host = StartWithCamera(device))
            {
                host.WaitForPage("OrderId = 5002");
                OpenFromTheSideMenu(host, 8, "Edit quicklist");
                // Side-menu item 8 unfolds its sub-items, and sub-item 3 opens the quicklist list.
                host.Type("tap Items[8].NestedItems[3].ItemTappedCommand");
                host.WaitForPage("view model: QuickListListViewModel");
                host.Type("tap CreateQuickListCommand");
                host.WaitForPage("view model: QuickListEditViewModel");
                host.Type("set QuickListName Service visit");
                host.Type("tap SubmitCommand");
                host.WaitForPage("view model: QuickListItemEditViewModel");
                // Picks the first salary code offered; the server row checked below is expected to
                // point at FR_Lonnsart 1.
                host.Type("set SalaryCodePickerViewModel.SelectedSalaryCode.Value SalaryCodePickerViewModel.SalaryCodes[0]");
                host.Type("set Amount 1.5");
                host.Type("tap SubmitCommand");
                host.WaitForPage("view model: QuicklistitemListViewModel");

                OpenFromTheSideMenu(host, 6, "InstallationName = \"Varmepumpe kontor\"");
                host.Type("tap ItemTappedCommand Items[0]");
                host.WaitForPage("view model: InstallationDetailsViewModel");
                host.Type("tap EditCommand");
                if (host.WaitForPage("IsInEditMode = True").Contains("alert:"))
                {
                    host.Type("answer OK");
                }
                host.Type("set Name Varmepumpe kontor 2.etg");
                host.Type("tap PictureCommand");
                host.WaitForPage("view model: DocumentPictureContentViewModel");
                host.Type("tap OkCommand");
                host.WaitForPage("HasPicture = True");
                host.Type("tap SaveCommand");
                host.WaitForPage("InstallationName = \"Varmepumpe kontor 2.etg\"");
                SyncFromTheSideMenu(host);

                // The server data file is read while the host still runs, because the sync above
                // has already returned to the order list.
                var tables = JsonNode.Parse(File.ReadAllText(device.ServerData))["companies"][0]["tables"];
                var list = Assert.Single(tables["QuickList"].AsArray());
                Assert.Equal("Service visit", (string)list["Name"]);
                var item = Assert.Single(tables["QuickListItem"].AsArray());
                // The item must point at the new list's key, with salary code 1 and quantity 1.5.
                Assert.Equal(((int)list["ID_QuickList"], 1, 1.5), ((int)item["FR_QuickList"], (int)item["FR_Lonnsart"], (double)item["Quantity"]));
                Assert.Equal("Varmepumpe kontor 2.etg", (string)tables["Installation"][0]["InstallationName"]);

                // A second sync follows. The reads after it check that the device still holds the
                // quicklist and the new name, and that QuicklistChanged is 0.
                OpenFromTheSideMenu(host, 6, "InstallationName = \"Varmepumpe kontor 2.etg\"");
                SyncFromTheSideMenu(host);
                host.Quit();

                Assert.Equal("Service visit", device.Scalar<string>("SELECT Name FROM QuickList"));
                Assert.Equal(1.5, device.Scalar<double>("SELECT Quantity FROM QuickListItem"));
                Assert.Equal("Varmepumpe kontor 2.etg", device.Scalar<string>("SELECT InstallationName FROM Installation WHERE ID_Installation = 7001"));
                Assert.Equal(0, device.Scalar<int>("SELECT QuicklistChanged FROM Settings"));

                // The picture stays on the server, and a reinstalled app fetches it.
                device.Reinstall();
                using (var again = device.Start())
                {
                    again.WaitForPage("OrderId = 5002");
                    OpenFromTheSideMenu(again, 6, "InstallationName = \"Varmepumpe kontor 2.etg\"");
                    again.Type("tap ItemTappedCommand Items[0]");
                    // After the reinstall the details page reports the picture as only on the
                    // server, until PictureCommand opens it.
                    again.WaitForPage("IsPictureOnlyOnServer = True");
                    again.Type("tap PictureCommand");
                    again.WaitForPage("view model: DocumentPictureContentViewModel");
                    Assert.True(again.Quit(), again.Output);
                }
                // The file is found through the installation's picture path and must equal Photo
                // byte for byte.
                Assert.Equal(Photo, device.Scalar<byte[]>("SELECT Content FROM File WHERE FilePath = (SELECT PictureFilePath FROM Installation WHERE ID_Installation = 7001)"));
            }
        }
    }
}
