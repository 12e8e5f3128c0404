using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.OrderList;
using NorbeVio.Content.Sync;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Sync.Enums;
using NorbeVio.Tests.Schema;
using NorbeVio.Tests.Support;
using Xunit;
using File = System.IO.File;

namespace NorbeVio.Tests.Jobs.Orders
{
    /// <summary>
    /// Job 14: the sync screen uploads the order changed on the device to the company's sync
    /// server (stubs/SyncServer), for a device already registered there.
    /// </summary>
    [Collection(TestDatabase.Collection)]
    public class SendOrderJobTests : IDisposable
    {
        /// <summary>
        /// One company with one employee, whose id, password and GUID match the device settings set
        /// below, and an order 5001 owned by that employee.
        /// </summary>
        private const string ServerData = @"{ ""companies"": [ {
  ""id"": 1, ""name"": ""Norbe Elektro AS"", ""settings"": { },
  ""employees"": [ { ""id"": 101, ""name"": ""Ola Nordmann"", ""password"": ""ola123"", ""guid"": ""6f1c2d3e-0000-4000-8000-000000000101"" } ],
  ""tables"": { ""Ordre"": [ { ""IdOrdre"": 5001, ""IdAns"": 101, ""Tilstand"": 5, ""Ordrenummer"": ""5001"", ""KundeNavn"": ""Hansen Bygg AS"" } ] } } ] }";

        private readonly AppFixture _app = new AppFixture();
        private readonly JobScreen _screen;
        private readonly Process _server;
        /// <summary>
        /// A GUID in the name gives each test instance its own data file.
        /// </summary>
        private readonly string _dataFile = Path.Combine(Path.GetTempPath(), "NorbeVio.Tests", "send-" + Guid.NewGuid().ToString("N") + ".json");

        public SendOrderJobTests()
        {
            _screen = JobScreen.Install(_app);
            File.WriteAllText(_dataFile, ServerData);
            _server = Process.Start(new ProcessStartInfo("dotnet")
            {
                ArgumentList = { Path.Combine(AppContext.BaseDirectory, "SyncServer.dll"), "--port", "0", "--data", _dataFile },
                RedirectStandardOutput = true,
                UseShellExecute = false
            });
            // The port is the text between the first ':' and the next ','; for example, a line
            // "listening:5123,ready" gives 5123.
            var firstLine = _server.StandardOutput.ReadLine();
            // Keeps draining the rest of the output so the child process does not block on a full
            // pipe.
            _ = _server.StandardOutput.ReadToEndAsync();
            var preferences = _app.Resolve<ISharedPreferences>();
            preferences.SyncIpAddress1 = "127.0.0.1";
            preferences.SyncPort1 = int.Parse(firstLine.Split(':')[1].Split(',')[0]);
            preferences.SyncIpAddress2 = "";
            preferences.SyncPassword = "ola123";
            using (var controller = new Controller())
            {
                // Matches the employee id and GUID in ServerData so the server accepts this
                // device.
                controller.Context.Execute("UPDATE Settings SET IdAns = 101, AnsattGUID = '6f1c2d3e-0000-4000-8000-000000000101'");
                // ChangedTA marks the order for upload, and its DeltMelding is the value checked
                // on the server.
                controller.Context.Insert(new Ordre { IdOrdre = 5001, Ordrenummer = "5001", Tilstand = OrderStatus.OrderStatusChangedTA, IdAns = 101, KundeNavn = "Hansen Bygg AS", DeltMelding = "Fuse box replaced" });
            }
        }

        public void Dispose()
        {
            // The server has to be killed explicitly; disposing the Process object alone would not
            // stop it.
            _server.Kill();
            _server.Dispose();
            _app.Dispose();
        }

        [Fact]
        public async Task Job14_SyncScreenUploadsTheChangedOrder()
        {
            var sync = await _app.InitializeAsync<SyncViewModel, SyncViewModel.SyncParameters>(new SyncViewModel.SyncParameters(SyncType.Up));

            // Calls the non-public page-presented hook by reflection, as showing the page would,
            // and this starts the sync.
            await (Task)typeof(NorbeVio.Core.ViewModels.ContentViewModel).GetMethod("InitializeAsyncPagePresentedInternal", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(sync, null);
            // Polls at most 300 times at 100 ms, about 30 s, and stops once a navigation is
            // recorded or the result panel appears.
            for (var i = 0; i < 300 && _screen.Navigation.Last.Method == null && !sync.IsResultPanelVisible; i++)
            {
                await Task.Delay(100);
            }

            // A visible result panel means the sync failed, and its message becomes the assertion
            // text.
            Assert.False(sync.IsResultPanelVisible, sync.ResultMessage);
            Assert.Equal(typeof(OrderListViewModel), _screen.Navigation.Last.ViewModel);
            // Reads back the file the server writes its data to and finds order 5001 in it.
            var serverOrder = JsonNode.Parse(File.ReadAllText(_dataFile))["companies"][0]["tables"]["Ordre"].AsArray().Single(o => (int)o["IdOrdre"] == 5001);
            Assert.Equal("Fuse box replaced", (string)serverOrder["DeltMelding"]);
        }
    }
}
