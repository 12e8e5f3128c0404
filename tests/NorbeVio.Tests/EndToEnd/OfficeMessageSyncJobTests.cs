using System.IO;
using System.Text.Json.Nodes;
using Xunit;

namespace NorbeVio.Tests.EndToEnd
{
    /// <summary>Job 7: the office's new message on an order the device holds stays on the server when the device sends its
    /// order back, and reaches the device.</summary>
    public class OfficeMessageSyncJobTests
    {
        [Fact]
        public void TheOfficesMessageOutlivesTheDevicesOrder()
        {
            using (var device = new SyncedDevice())
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                var root = JsonNode.Parse(File.ReadAllText(device.ServerData));
                root["companies"][0]["tables"]["Ordre"][0]["Melding"] = "Bytte sikringsskap og jordfeilbryter";
                File.WriteAllText(device.ServerData, root.ToJsonString());
                host.Type("tap NavigationBarVM.HamburgerCommand");
                host.WaitForPage("view model: MainMenuViewModel");
                host.Type("tap LocalSyncCommand");
                host.WaitForPage("Message = \"Bytte sikringsskap og jordfeilbryter\"");
                host.Quit();

                var order = JsonNode.Parse(File.ReadAllText(device.ServerData))["companies"][0]["tables"]["Ordre"][0];
                Assert.Equal((5001, "Bytte sikringsskap og jordfeilbryter"), ((int)order["IdOrdre"], (string)order["Melding"]));
            }
        }
    }
}
