using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using NorbeVio.Tests.Droid;
using Xunit;

namespace NorbeVio.Tests.EndToEnd
{
    /// <summary>Job 6: an internal description reaches the server's data file, and the office's rush flag set on its order
    /// meanwhile reaches the device (job 1); made not internal on the device, the value it clears clears in the data file at
    /// the next sync.</summary>
    public class DescriptionSyncJobTests
    {
        private static void SyncAndOpenDescriptions(HostProcess host)
        {
            host.Type("tap NavigationBarVM.HamburgerCommand");
            host.WaitForPage("view model: MainMenuViewModel");
            host.Type("tap LocalSyncCommand");
            host.WaitForPage("OrderId = 5002");
            host.Type("tap ItemTappedCommand Items[0]");
            host.WaitForPage("[3] MenuItemViewModel { LargeText = \"Descriptions\"");
            host.Type("tap MenuItemTappedCommand Items[3]");
            host.WaitForPage("view model: DescriptionListViewModel");
        }

        private static JsonNode ServerDescription(SyncedDevice device) => Assert.Single(JsonNode.Parse(File.ReadAllText(device.ServerData))["companies"][0]["tables"]["Beskrivelse"].AsArray());

        [Fact]
        public void AClearedInternalFlagClearsOnTheServer()
        {
            using (var device = new SyncedDevice())
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap ItemTappedCommand Items[0]");
                host.WaitForPage("[3] MenuItemViewModel { LargeText = \"Descriptions\"");
                host.Type("tap MenuItemTappedCommand Items[3]");
                host.WaitForPage("view model: DescriptionListViewModel");
                host.Type("tap AddNewCommand");
                host.WaitForPage("view model: DescriptionDetailsViewModel");
                host.Type("set Text.Value Byttet jordfeilbryter");
                host.Type("set Internal True");
                host.Type("tap SubmitCommand");
                host.WaitForPage("Internal = False");
                host.Type("back");
                host.WaitForPage("Text = \"Byttet jordfeilbryter\"");
                // Meanwhile the office makes order 5001 a rush order; the device sends the order whole, its rush flag unchanged.
                var data = JsonNode.Parse(File.ReadAllText(device.ServerData));
                data["companies"][0]["tables"]["Ordre"].AsArray().First(o => (int)o["IdOrdre"] == 5001)["RushOrder"] = 1;
                File.WriteAllText(device.ServerData, data.ToJsonString());
                SyncAndOpenDescriptions(host);

                var description = ServerDescription(device);
                Assert.Equal(("Byttet jordfeilbryter", 5001, 1), ((string)description["Tekst"], (int)description["OrdreNummer"], (int)description["Intern"]));
                Assert.Equal(1, (int)JsonNode.Parse(File.ReadAllText(device.ServerData))["companies"][0]["tables"]["Ordre"].AsArray().First(o => (int)o["IdOrdre"] == 5001)["RushOrder"]);
                Assert.Equal(1, device.Scalar<int>("SELECT RushOrder FROM Ordre WHERE IdOrdre = 5001"));

                host.Type("tap ItemTappedCommand Items[0]");
                host.WaitForPage("Internal = True");
                host.Type("set Internal False");
                host.Type("tap SubmitCommand");
                host.WaitForPage("view model: DescriptionListViewModel");
                SyncAndOpenDescriptions(host);
                host.Quit();

                Assert.Equal(0, (int)ServerDescription(device)["Intern"]);
                Assert.Equal(0, device.Scalar<int>("SELECT Intern FROM Beskrivelse WHERE Tekst = 'Byttet jordfeilbryter'"));
            }
        }

        /// <summary>With the company's description length set to 0 (and one-description mode off), a new description on order
        /// 5001 is saved whole and shows in the description list.</summary>
        [Fact]
        public void ANewDescriptionSavesWhenTheCompanysDescriptionLengthIsZero()
        {
            using (var device = new SyncedDevice())
            {
                SlipJobTests.Resync(device, company => company["settings"]["BeskrivelseLengde"] = 0);
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5002");
                    host.Type("tap ItemTappedCommand Items[0]");
                    host.WaitForPage("[3] MenuItemViewModel { LargeText = \"Descriptions\"");
                    host.Type("tap MenuItemTappedCommand Items[3]");
                    host.WaitForPage("view model: DescriptionListViewModel");
                    host.Type("tap AddNewCommand");
                    host.WaitForPage("view model: DescriptionDetailsViewModel");
                    host.Type("set Text.Value Byttet stikkontakt i gangen");
                    host.Type("tap SubmitCommand");
                    // A short wait: a save that never ends keeps filling memory (about half a gigabyte a second).
                    host.WaitForPage("Saved: Byttet stikkontakt i gangen", 15);
                    host.Type("back");
                    host.WaitForPage("Text = \"Byttet stikkontakt i gangen\"");
                    host.Quit();
                }
            }
        }
    }
}
