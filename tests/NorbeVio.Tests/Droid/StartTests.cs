/*
 * Starts the host on a new, empty data folder and walks the first-run flow: the database upgrade
 * page, its finish, the right button, the connection settings opened over the sync page, and back
 * to the sync page. A GUID in the folder name keeps runs from sharing data.
 */
using System;
using System.IO;
using Xunit;

namespace NorbeVio.Tests.Droid
{
    public class StartTests
    {
        [Fact]
        public void FreshInstallShowsTheUpgradePageThenTheSyncPage()
        {
            var data = Path.Combine(Path.GetTempPath(), "norbevio-start-" + Guid.NewGuid().ToString("N"));
            using var host = new HostProcess(data);

            host.WaitForPage("page: DatabaseUpgradePage");
            host.WaitForPage("UpgradeFinished = True");
            host.Type("tap RightButtonCommand");
            // With no server address yet, the sync page opens the connection settings over itself.
            host.WaitForPage("view model: SettingsConnectionsViewModel");
            host.Type("back");
            host.WaitForPage("view model: SyncViewModel");

            // The full host output is the failure message if the host does not exit after "quit".
            Assert.True(host.Quit(), host.Output);
        }
    }
}
