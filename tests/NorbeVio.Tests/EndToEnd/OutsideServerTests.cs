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
    }
}
