/*
 * Integration tests that run SyncClient against a separate SyncServer.dll process on a free
 * loopback port, with the server's data in a JSON file. xUnit builds a new instance for each test,
 * so each test gets its own folder, data file and server. The constructor writes the seed data,
 * starts the server and waits for its first output line, resets and upgrades the device database,
 * builds the container from the Core, Dal, Bll and Sync registrations, and points the sync
 * preferences at the server. SyncAsync answers the client's user-picker and message events after a
 * delay, so a run needs no screens. Dispose kills the server.
 */
using NorbeVio.Bll;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Services.Calendar;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core;
using NorbeVio.Core.Composition;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.Services.Device;
using NorbeVio.Dal;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using File = System.IO.File;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Sync;
using NorbeVio.Sync.BufferObjects;
using NorbeVio.Sync.Enums;
using NorbeVio.Sync.Interfaces;
using NorbeVio.Tests.Schema;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xunit;

namespace NorbeVio.Tests.Sync
{
    [Collection(TestDatabase.Collection)]
    public partial class SyncClientTests : IDisposable
    {
        /// <summary>
        /// Seed data: one company with one employee (id 101, with a password), two customers, and
        /// one order, 5001, for that employee.
        /// </summary>
        private const string ServerData = @"{ ""companies"": [ {
  ""id"": 1, ""name"": ""Norbe Elektro AS"", ""settings"": { ""FirmaNavn"": ""Norbe Elektro AS"" },
  ""employees"": [ { ""id"": 101, ""name"": ""Ola Nordmann"", ""password"": ""ola123"", ""guid"": """" } ],
  ""tables"": {
    ""Kunde"": [ { ""KundeNummer"": 1001, ""KundeNavn"": ""Hansen Bygg AS"" }, { ""KundeNummer"": 1002, ""KundeNavn"": ""Per Olsen"" } ],
    ""Ordre"": [ { ""IdOrdre"": 5001, ""IdAns"": 101, ""Tilstand"": 5, ""Ordrenummer"": ""5001"", ""KundeNummer"": 1001, ""KundeNavn"": ""Hansen Bygg AS"" } ]
  } } ] }";

        /// <summary>
        /// A unique folder per test instance, holding that test's server data file.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "NorbeVio.Tests", "Sync-" + Guid.NewGuid().ToString("N"));
        private readonly string _dataFile;
        private readonly Process _server;
        private readonly List<string> _messages = new List<string>();

        public SyncClientTests()
        {
            Directory.CreateDirectory(_folder);
            // The variable is set only when it is missing, so the first value set in the process
            // remains in use.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("NORBEVIO_DATA")))
            {
                Environment.SetEnvironmentVariable("NORBEVIO_DATA", _folder);
            }
            _dataFile = Path.Combine(_folder, "server.json");
            File.WriteAllText(_dataFile, ServerData);

            // Binding to port 0 makes the OS choose a free port; the listener is stopped again so
            // the server can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            _server = Process.Start(new ProcessStartInfo("dotnet")
            {
                ArgumentList = { Path.Combine(AppContext.BaseDirectory, "SyncServer.dll"), "--port", port.ToString(), "--data", _dataFile },
                RedirectStandardOutput = true,
                UseShellExecute = false
            });
            // ReadLine blocks until the server writes its first line, which must start with
            // "listening on", so no sync starts before the server is ready.
            var firstLine = _server.StandardOutput.ReadLine();
            // The rest of the output is drained in the background so the redirected pipe never
            // fills and blocks the server.
            _ = _server.StandardOutput.ReadToEndAsync();
            Assert.StartsWith("listening on", firstLine);

            TestDatabase.StartEmpty();
            // DependencyService registrations last for the whole process, so these are made once.
            // Root then stays at the folder of the first test that registered them.
            if (DependencyService.Get<IFileSystemService>() == null)
            {
                // DispatchProxy.Create returns an object that implements IFileSystemService, with
                // every call routed to DeviceServices.Invoke.
                var files = DispatchProxy.Create<IFileSystemService, DeviceServices>();
                ((DeviceServices)(object)files).Root = _folder;
                DependencyService.RegisterSingleton(files);
                DependencyService.RegisterSingleton(DispatchProxy.Create<IVersionProvider, DeviceServices>());
            }
            var upgrade = new DatabaseUpgradeManager();
            upgrade.ExecuteQueries(upgrade.ReadQueriesFromScriptFiles(_ => { }, 0.2, out _), _ => { }, 0.8);

            Container = new UnityContainerWrapper();
            Container.Initialize(new CoreRegistration(Container), new DataAccessRegistration(), new BusinessLogicRegistration(), new SyncRegistration());
            // No screens here: the navigation service would refresh pages on every database change.
            ((IDisposable)Container.Resolve<INavigationService>()).Dispose();
            // The first sync address points at the local server, and the second address is left
            // empty.
            var preferences = Container.Resolve<ISharedPreferences>();
            preferences.SyncIpAddress1 = "127.0.0.1";
            preferences.SyncPort1 = port;
            preferences.SyncIpAddress2 = "";
        }

        private UnityContainerWrapper Container { get; }

        public void Dispose()
        {
            _server.Kill();
            _server.Dispose();
        }

        /// <summary>
        /// Defaults to a two-way sync with an empty request and order and participant 0.
        /// </summary>
        private async Task<SyncResult> SyncAsync(string password, SyncType syncType = SyncType.TwoWay, string request = "", int order = 0, int participant = 0)
        {
            // A new client is built for each run from the container's services. Its picker answers
            // a company list with that company's index plus 2 and an empty password, and an
            // employee list with the employee's index and the given password.
            var client = new SyncClient(Container.Resolve<ISharedPreferences>(), Container.Resolve<ISyncManager>(), Container.Resolve<ISettingsManager>(),
                Container.Resolve<IDocumentManager>(), Container.Resolve<ICalendarService>(), Container.Resolve<IDatabaseValidationManager>(), Container.Resolve<IMessenger>());
            // Answers come later, as from the selector screen: the client only waits after raising the event.
            client.Status.DisplayPickUser += (names, isCompany) => Task.Delay(200).ContinueWith(_ =>
                client.Status.UserSelected(new HandymanUser(isCompany ? names.IndexOf("Norbe Elektro AS") + 2 : names.IndexOf("Ola Nordmann"), isCompany ? "" : password)));
            // Every message is recorded for the asserts and answered with result 1 after 200 ms.
            client.Status.DisplayMessage += (message, info, wait) =>
            {
                _messages.Add(message);
                Task.Delay(200).ContinueWith(_ => client.Status.MessageBoxResult(1));
            };
            // WaitAsync throws TimeoutException if the run takes longer than 60 seconds.
            return await client.Run(syncType, request, order, participant, false).WaitAsync(TimeSpan.FromSeconds(60));
        }

        /// <summary>
        /// The device services the sync reaches through DependencyService: its file system (folders
        /// under the test's folder, for the log and the document clean-up) and its version.
        /// </summary>
        public class DeviceServices : DispatchProxy
        {
            public string Root { get; set; }

            /// <summary>
            /// Handles only the members the sync reaches; any other member throws
            /// NotSupportedException with its name. Folder calls create the folder under Root and
            /// return its full path, while property getters arrive as "get_" method names.
            /// </summary>
            protected override object Invoke(MethodInfo targetMethod, object[] args)
            {
                switch (targetMethod.Name)
                {
                    case nameof(IFileSystemService.CreateDirectory):
                    case nameof(IFileSystemService.GetDirectory):
                        return Directory.CreateDirectory(Path.Combine(Root, (string)args[0])).FullName;
                    case nameof(IFileSystemService.GetFilePath):
                        return Path.Combine(Directory.CreateDirectory(Path.Combine(Root, (string)args[0])).FullName, (string)args[1]);
                    case nameof(IFileSystemService.GetDocumentFoldersToCleanup):
                        return new List<string>();
                    case "get_" + nameof(IVersionProvider.Version):
                    case "get_" + nameof(IVersionProvider.OsInfo):
                        return "test";
                    default:
                        throw new NotSupportedException(targetMethod.Name);
                }
            }
        }

        /// <summary>
        /// An order made on the device with a negative key must come back with a positive server
        /// key and appear in the server file, while the server's customers and order come down.
        /// </summary>
        [Fact]
        public async Task FirstSyncFetchesServerRowsAndSendsNewOrder()
        {
            using (var controller = new Controller())
            {
                controller.Context.Insert(new Ordre { IdOrdre = -1, Tilstand = OrderStatus.OrderStatusNewNoNumber, IdAns = 101, KundeNummer = 1002, KundeNavn = "Per Olsen", Melding = "Made on the device" });
            }

            var result = await SyncAsync("ola123");

            Assert.Equal(SyncResultEnum.Success, result.GetSyncResultCode());
            // A successful first sync shows no message at all.
            Assert.Empty(_messages);
            int newKey;
            using (var controller = new Controller())
            {
                Assert.Equal(new[] { 1001, 1002 }, controller.Context.Table<Kunde>().Select(k => k.KundeNummer).OrderBy(k => k).ToArray());
                var orders = controller.Context.Table<Ordre>().ToList();
                Assert.Contains(orders, o => o.IdOrdre == 5001 && o.KundeNavn == "Hansen Bygg AS");
                var created = Assert.Single(orders, o => o.Melding == "Made on the device");
                newKey = created.IdOrdre;
                // The Settings row takes the id of the employee picked at login.
                Assert.Equal(101, controller.Context.Table<Settings>().First().IdAns);
            }
            Assert.True(newKey > 0);

            var serverOrders = JsonNode.Parse(File.ReadAllText(_dataFile))["companies"][0]["tables"]["Ordre"].AsArray();
            Assert.Contains(serverOrders, o => (int)o["IdOrdre"] == newKey && (string)o["Melding"] == "Made on the device");
        }

        /// <summary>
        /// A wrong password ends the run without success, shows only the invalid-password message,
        /// and downloads no customers or orders.
        /// </summary>
        [Fact]
        public async Task WrongPasswordIsRefused()
        {
            var result = await SyncAsync("wrong");

            Assert.NotEqual(SyncResultEnum.Success, result.GetSyncResultCode());
            Assert.Equal(new[] { SharedStrings.Sync_InvalidPassword }, _messages);
            using (var controller = new Controller())
            {
                Assert.Empty(controller.Context.Table<Kunde>().ToList());
                Assert.Empty(controller.Context.Table<Ordre>().ToList());
            }
        }
    }
}
