/*
 * Starts a sync server process on a system-chosen port with a copy of the example data. It then
 * drives a fresh app install through upgrade, company choice, user choice and login. Finally it
 * checks that a second start, with licence values written straight into the app's database, lists
 * the synced orders. The server is killed in the test and again in Dispose if it is still running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using NorbeVio.Tests.Droid;
using SQLite;
using Xunit;

namespace NorbeVio.Tests.EndToEnd
{
    /// <summary>
    /// The program's first job from its start command: a fresh install upgrades its database, syncs with the
    /// stand-in server named by the settings link, and a licensed second start lists the orders the server sent.
    /// </summary>
    public class FirstSyncTests : IDisposable
    {
        /// <summary>
        /// Each test instance gets a new folder, so server data and device files of different runs
        /// stay apart.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "norbevio-e2e-" + Guid.NewGuid().ToString("N"));
        private readonly Process _server;
        private readonly int _port;

        public FirstSyncTests()
        {
            Directory.CreateDirectory(_folder);
            var dataFile = Path.Combine(_folder, "server.json");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "example-data.json"), dataFile);
            _server = Process.Start(new ProcessStartInfo("dotnet")
            {
                ArgumentList = { Path.Combine(AppContext.BaseDirectory, "SyncServer.dll"), "--port", "0", "--data", dataFile },
                RedirectStandardOutput = true,
                UseShellExecute = false,
            });
            // The server's first output line carries the address it bound to. The rest of its
            // output is drained in the background so a full pipe cannot stall the server.
            var firstLine = _server.StandardOutput.ReadLine();
            _ = _server.StandardOutput.ReadToEndAsync();
            _port = int.Parse(Regex.Match(firstLine ?? "", @"127\.0\.0\.1:(\d+)").Groups[1].Value);
        }

        [Fact]
        public void FirstStartSyncsAndALicensedSecondStartListsTheOrders()
        {
            var data = Path.Combine(_folder, "device");
            using (var host = new HostProcess(data, "view", $"handyman://settings?syncaddress=127.0.0.1&port={_port}"))
            {
                host.WaitForPage("UpgradeFinished = True");
                host.Type("tap RightButtonCommand");
                host.WaitForPage("[0] Norbe Elektro AS");
                host.Type("tap OkCommand");
                host.WaitForPage("[0] Ola Nordmann");
                host.Type("set Password ola123");
                host.Type("tap OkCommand");
                host.WaitForPage("OrderId = 5002");
                Assert.True(host.Quit(), host.Output);
            }
            // The server is stopped before the second start, so that start has no server to reach.
            _server.Kill();

            using (var database = new SQLiteConnection(Path.Combine(data, "databases", "Handyman.sqlite")))
            {
                // Marks the install as licensed by writing these two Settings values directly.
                database.Execute("UPDATE Settings SET IdKl = ?, LisensInfo = ?", 1, 32);
            }
            using (var host = new HostProcess(data))
            {
                host.WaitForPage("view model: OrderListViewModel");
                var page = host.WaitForPage("OrderId = 5002");
                Assert.Contains("view model: OrderListViewModel", page);
                Assert.Contains("OrderId = 5001, Message = \"Bytte sikringsskap\"", page);
                Assert.True(host.Quit(), host.Output);
            }
        }

        public void Dispose()
        {
            // The test kills the server itself when it gets that far; this covers a test that
            // failed earlier.
            if (!_server.HasExited)
            {
                _server.Kill();
            }
            _server.Dispose();
        }
    }
}
