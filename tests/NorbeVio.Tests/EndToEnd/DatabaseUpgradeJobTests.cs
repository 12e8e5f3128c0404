using Xunit;

namespace NorbeVio.Tests.EndToEnd
{
    /// <summary>Job 81: an app update upgrades a database of an older version over its own rows.</summary>
    public class DatabaseUpgradeJobTests
    {
        [Fact]
        public void ADatabaseMarked20800UpgradesTo20900AndKeepsItsRows()
        {
            using (var device = new SyncedDevice())
            {
                var orders = device.Scalar<int>("SELECT COUNT(*) FROM Ordre");
                device.Sql("PRAGMA user_version = 20800");

                using (var host = device.Start())
                {
                    Assert.Contains("IsUpgradeSucceeded = True", host.WaitForPage("UpgradeFinished = True"));
                    host.Type("tap RightButtonCommand");
                    host.WaitForPage("OrderId = 5002");
                    host.Quit();
                }

                Assert.Equal(20900, device.Scalar<int>("PRAGMA user_version"));
                Assert.Equal(orders, device.Scalar<int>("SELECT COUNT(*) FROM Ordre"));
                Assert.Equal(1, device.Scalar<int>("SELECT COUNT(*) FROM Settings"));
            }
        }
    }
}
