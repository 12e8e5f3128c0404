/*
 * Every test first runs SyncExampleDataAsync, so the local database already holds the example data
 * when the request under test starts. Results are checked in up to three places. XML in ResultText
 * is read through Parse. Local rows are read through a fresh Controller. The JSON data file is
 * read back through ServerTable or Employee. SetServerTable and the inline rewrites change the
 * data file only after that first sync, so their rows reach the client only through the request
 * being tested.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Sync;
using NorbeVio.Sync.Enums;
using NorbeVio.Sync.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Xunit;
using File = System.IO.File;

namespace NorbeVio.Tests.Sync
{
    /// <summary>
    /// The requests the client makes besides the full sync, each as SyncManager (or the sync screen) runs it against the
    /// server stand-in on example-data.json, after a first full sync.
    /// </summary>
    public partial class SyncClientTests
    {
        /// <summary>
        /// The copy overwrites whatever an earlier run left in _dataFile, so each test starts from
        /// the same data. The sync must succeed before the manager is returned, so a broken first
        /// sync fails here rather than in the test's own asserts.
        /// </summary>
        private async Task<ISyncManager> SyncExampleDataAsync()
        {
            File.Copy(Path.Combine(AppContext.BaseDirectory, "example-data.json"), _dataFile, true);
            Assert.Equal(SyncResultEnum.Success, (await SyncAsync("ola123")).GetSyncResultCode());
            return Container.Resolve<ISyncManager>();
        }

        /// <summary>
        /// Reads the file again on each call, so it shows what the last request wrote. It takes the
        /// first company's table by name and yields null if that table is absent.
        /// </summary>
        private JsonNode ServerTable(string name) => JsonNode.Parse(File.ReadAllText(_dataFile))["companies"][0]["tables"][name];

        /// <summary>
        /// Asserts success first, so a failed request reports its result code instead of an XML
        /// error. With root null the type's own root element is used. Otherwise the given element
        /// name replaces it, e.g. "Customers" for a List&lt;CustomerXmlModel&gt;, whose default
        /// root would be ArrayOfCustomerXmlModel.
        /// </summary>
        private static T Parse<T>(SyncResult result, string root = null)
        {
            Assert.Equal(SyncResultEnum.Success, result.GetSyncResultCode());
            var serializer = root == null ? new XmlSerializer(typeof(T)) : new XmlSerializer(typeof(T), new XmlRootAttribute(root));
            using (var reader = new StringReader(result.ResultText))
            {
                return (T)serializer.Deserialize(reader);
            }
        }

        [Fact]
        public async Task KnownOrderNumberIsVerified()
        {
            var syncManager = await SyncExampleDataAsync();

            // Both numbers go through the same call; only "5003" is expected to exist after the
            // sync, so the two results differ in Result.
            var found = Parse<VerificationXmlModel>(await syncManager.VerifyOrderNumber("5003"));
            var unknown = Parse<VerificationXmlModel>(await syncManager.VerifyOrderNumber("9999"));

            Assert.Equal(VerificationResult.Success, found.Result);
            Assert.Equal(5003, found.OrderId);
            Assert.Equal("Oslo Kommune Skoler", found.CustomerName);
            Assert.Equal("Lysarmatur i gymsalen", found.Description);
            Assert.Equal(VerificationResult.Failure, unknown.Result);
        }

        [Fact]
        public async Task ActivatedFreeOrderBecomesTheEmployees()
        {
            await SyncExampleDataAsync();

            // An upward sync as the same user, naming order 5003. Afterwards the order must no
            // longer be Ledig and must belong to employee 101.
            var result = await SyncAsync("ola123", SyncType.Up, "", 5003, -5003);

            Assert.Equal(SyncResultEnum.Success, result.GetSyncResultCode());
            using (var controller = new Controller())
            {
                var order = controller.Context.Table<Ordre>().First(o => o.IdOrdre == 5003);
                Assert.False(order.Ledig);
                Assert.Equal(101, order.IdAns);
            }
            // The data file is checked too, because the local row alone would not show that the
            // change was sent up.
            var stored = ServerTable("Ordre").AsArray().First(o => (int)o["IdOrdre"] == 5003);
            Assert.Equal(101, (int)stored["IdAns"]);
        }

        [Fact]
        public async Task OfficeSearchListsMatchingCustomers()
        {
            var syncManager = await SyncExampleDataAsync();

            // The lower-case term must match both names. The expected sequence also fixes their
            // order, so customers[1] is "Olsen Rør AS".
            var customers = Parse<List<CustomerXmlModel>>(await syncManager.FindCustomerAsync("olsen"), "Customers");

            Assert.Equal(new[] { "Per Olsen", "Olsen Rør AS" }, customers.Select(c => c.CustomerName));
            Assert.Equal("Asker", customers[1].PostalPlace);
        }

        [Fact]
        public async Task EquipmentHistoryListsItsOrders()
        {
            await SyncExampleDataAsync();

            // Each call below resolves the equipment history manager afresh for equipment 7001.
            // Checklist 601 and order 4901 must be the same ones the history and reports point to.
            var history = await Container.Resolve<IEquipmentHistoryManager>().GetOrdersHistory(7001, false, true);

            var order = Assert.Single(history.Items);
            Assert.Equal(4901, order.Id);
            Assert.Equal("Hansen Bygg AS", order.CustomerName);
            Assert.Equal(601, Assert.Single((await Container.Resolve<IEquipmentHistoryManager>().GetEquipmentHistoryChecklists(7001, true)).Items).Id);
            Assert.Equal(9002, Assert.Single((await Container.Resolve<IEquipmentHistoryManager>().GetEquipmentHistoryDocuments(7001, true)).Items).Id);
            Assert.Equal("Service og filterbytte", Assert.Single((await Container.Resolve<IEquipmentHistoryManager>().GetOrderSummaryReport(7001, 4901)).Hours).Info);
            // The checklist history states are compared as strings, in the order the report
            // returns them.
            Assert.Equal(new[] { "1", "550", "PFSP" }, (await Container.Resolve<IEquipmentHistoryManager>().GetChecklistHistoryReport(7001, 601)).History.Select(i => i.State));
            Assert.Equal(new[] { "Rengjøre filter", "Måle trykk" }, (await Container.Resolve<IEquipmentHistoryManager>().GetServiceReport(7001, 4901)).OrderTasks.Select(t => t.TaskName));
        }

        [Fact]
        public async Task ArticleRequestListsTheStoresHoldingIt()
        {
            var syncManager = await SyncExampleDataAsync();

            // The raw ResultText goes to the article request manager rather than through Parse, so
            // the manager's reading of the response is covered as well.
            var result = await syncManager.StartSyncArticleRequest("1012010", 2);
            var stores = Container.Resolve<IArticleRequestManager>().GetArticleLocationsFromResponse(result.ResultText);

            Assert.Equal(new[] { "Hovedlager Oslo", "Servicebil 2" }, stores.Select(s => s.Name));
            Assert.Equal(new[] { 40.0, 6.0 }, stores.Select(s => s.StockLevel));
            Assert.Equal("Kari Berg", stores[1].Owner);
        }

        [Fact]
        public async Task PriceUpdateFillsTheQuotesPrices()
        {
            var syncManager = await SyncExampleDataAsync();
            // Precondition: quote 8001 still has unpriced entries, so the later False shows that
            // UpdatePrices filled them.
            Assert.True(Container.Resolve<IQuoteOrderManager>().HasEntriesWithoutPrice(8001));

            Assert.Equal(SyncResultEnum.Success, (await syncManager.UpdatePrices()).GetSyncResultCode());

            Assert.False(Container.Resolve<IQuoteOrderManager>().HasEntriesWithoutPrice(8001));
            using (var controller = new Controller())
            {
                // Both a material row and an hours-and-costs row of the quote must now carry a
                // price.
                Assert.Equal(129.0, controller.Context.Table<QuoteOrderMaterial>().First(m => m.FR_QuoteOrder == 8001).Price);
                Assert.Equal(650.0, controller.Context.Table<QuoteOrderHoursAndCosts>().First(h => h.FR_QuoteOrder == 8001).Price);
            }
            // The first QuoteOrderMaterial row in the data file must hold the same price as the
            // local one.
            Assert.Equal(129.0, (double)ServerTable("QuoteOrderMaterial")[0]["Price"]);
        }

        [Fact]
        public async Task DocumentIsFetchedWithItsContent()
        {
            var syncManager = await SyncExampleDataAsync();

            // The result text is the local path the document was stored under. That path is then
            // used to find the stored file row.
            var result = await syncManager.StartSyncGetDocument(9001, 5001);

            Assert.Equal(SyncResultEnum.Success, result.GetSyncResultCode());
            Assert.Equal(@"\Documents\5001\sikringsskap.png", result.ResultText);
            using (var controller = new Controller())
            {
                var file = controller.Context.Table<NorbeVio.Dal.Models.File>().Single(f => f.FilePath == result.ResultText);
                // The first four bytes must match the start of the PNG file signature, showing the
                // content was stored and not just the path.
                Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, file.Content.Take(4));
            }
            // An unknown document id must come back with no path.
            Assert.Equal("", (await syncManager.StartSyncGetDocument(9999, 5001)).ResultText);
        }

        [Fact]
        public async Task CircuitListsOfTheOrdersCustomerAreListed()
        {
            var syncManager = await SyncExampleDataAsync();

            // Order 5001's customer has one circuit list and order 5002's has none; both replies
            // use the same root element.
            var lists = Parse<NorbeVio.Bll.Models.CircuitList.GetCircuitListsXmlModel>(await syncManager.GetCircuitList(5001), "GetCircuitLists");
            var none = Parse<NorbeVio.Bll.Models.CircuitList.GetCircuitListsXmlModel>(await syncManager.GetCircuitList(5002), "GetCircuitLists");

            var list = Assert.Single(lists.CircuitList);
            Assert.Equal("4901", list.OrderBackofficeID);
            // Round trip: a document is built from the listed circuit list and read back, and it
            // must still hold two circuits.
            Assert.Equal(2, Container.Resolve<IDocumentManager>().DeserializeCircuitListDocument(Container.Resolve<IDocumentManager>().CreateNewCircuitlist(list)).CircuitList.Circuit.Count);
            // When the reply has no lists, CircuitList may be null, so it is replaced by an empty
            // list before the check.
            Assert.Empty(none.CircuitList ?? new List<NorbeVio.Bll.Models.CircuitList.CircuitListModel>());
        }

        /// <summary>
        /// Replaces one table of the first company with the given JSON array and writes the whole
        /// file back. Used after the first sync, so the rows reach the client only through the
        /// request under test.
        /// </summary>
        private void SetServerTable(string name, string rows)
        {
            var data = JsonNode.Parse(File.ReadAllText(_dataFile));
            data["companies"][0]["tables"][name] = JsonNode.Parse(rows);
            File.WriteAllText(_dataFile, data.ToJsonString());
        }

        [Fact]
        public async Task EventStatusBringsTheServersEvents()
        {
            var syncManager = await SyncExampleDataAsync();
            // Two events, for orders 5001 and 5002; only the first carries a Status.
            SetServerTable("OrderEvent", @"[ { ""ID_OrderEvent"": 1, ""FR_Order"": 5001, ""Status"": 1, ""EventName"": ""Kontroll"" }, { ""ID_OrderEvent"": 2, ""FR_Order"": 5002, ""EventName"": ""Service"" } ]");

            // Called on SyncManager itself through a cast. Only the event named by the argument
            // must end up in the local table, with its Status.
            await ((SyncManager)syncManager).GetEventStatus("1;5001");

            using (var controller = new Controller())
            {
                var orderEvent = Assert.Single(controller.Context.Table<OrderEvent>().ToList());
                Assert.Equal(1, orderEvent.Status);
            }
        }

        [Fact]
        public async Task EquipmentCommentsSinceTheLastFetchArrive()
        {
            var syncManager = await SyncExampleDataAsync();
            // One comment is dated before the time in the request argument and one after it.
            SetServerTable("EquipmentComment", @"[ { ""ID_EquipmentComment"": 1, ""FR_Installation"": 7001, ""CommentMessage"": ""Filter byttet"", ""CreationDate"": ""2024-05-01T10:00:00"" },
                { ""ID_EquipmentComment"": 2, ""FR_Installation"": 7001, ""CommentMessage"": ""Lekkasje"", ""CreationDate"": ""2024-06-01T10:00:00"" } ]");

            // Only the comment created after the given time is expected in the local table.
            Assert.Equal(SyncResultEnum.Success, (await syncManager.GetEquipmentMessages("7001;2024-05-15T00:00:00")).GetSyncResultCode());

            using (var controller = new Controller())
            {
                Assert.Equal(new[] { "Lekkasje" }, controller.Context.Table<EquipmentComment>().Select(c => c.CommentMessage));
            }
        }

        [Fact]
        public async Task TimerChangesReachTheServer()
        {
            var syncManager = await SyncExampleDataAsync();
            using (var controller = new Controller())
            {
                // The timer event is written straight into the local database, for order 5001 and
                // employee 101.
                controller.Context.Insert(new TimerEvent { FR_Order = 5001, FR_Employee = 101, DateDateTime = new DateTime(2024, 5, 6, 7, 30, 0) });
            }

            // The first call sends the timer event. The second records order 5001 and the
            // WorkTimer flag in the employee's "timer" entry in the data file.
            await syncManager.TMSTimerChangedAsync();
            await syncManager.StartSyncTaskTimerStatus(5001, TaskTimerStatusFlag.WorkTimer);

            // Exactly one TimerEvent must exist in the data file, and it must belong to order
            // 5001.
            Assert.Equal(5001, (int)Assert.Single(ServerTable("TimerEvent").AsArray())["FR_Order"]);
            var timer = Employee(JsonNode.Parse(File.ReadAllText(_dataFile)))["timer"];
            Assert.Equal(new[] { 5001, (int)TaskTimerStatusFlag.WorkTimer }, new[] { (int)timer["order"], (int)timer["status"] });
        }

        /// <summary>
        /// The first employee of the first company, the one "ola123" signs in as in these tests.
        /// </summary>
        private JsonNode Employee(JsonNode data) => data["companies"][0]["employees"][0];

        /// <summary>
        /// Reads the install GUID from the single Settings row; Single throws if there is no row or
        /// more than one.
        /// </summary>
        private string DeviceGuid()
        {
            using (var controller = new Controller())
            {
                return controller.Context.Table<Settings>().Single().InstallasjonsGUID;
            }
        }

        [Fact]
        public async Task LogOutLeavesTheDeviceLoggedOut()
        {
            await SyncExampleDataAsync();

            // A full sync carrying the log-out parameter. It must leave Multidevice at
            // DeviceLoggedOut locally and an empty "device" in the data file.
            var result = await SyncAsync("ola123", SyncType.Full, SyncManager.LogOutParameter);

            Assert.Equal(SyncResultEnum.Success, result.GetSyncResultCode());
            using (var controller = new Controller())
            {
                Assert.Equal(MultideviceEnum.DeviceLoggedOut, controller.Context.Table<Settings>().Single().Multidevice);
            }
            Assert.Equal("", (string)Employee(JsonNode.Parse(File.ReadAllText(_dataFile)))["device"]);
        }

        [Fact]
        public async Task LoggingOnOverAnotherDeviceLogsThatOneOut()
        {
            await SyncExampleDataAsync();
            var data = JsonNode.Parse(File.ReadAllText(_dataFile));
            // Another device is made to hold the employee before this device signs in again.
            Employee(data)["device"] = "other-device";
            File.WriteAllText(_dataFile, data.ToJsonString());

            var result = await SyncAsync("ola123");

            Assert.Equal(SyncResultEnum.Success, result.GetSyncResultCode());
            // Exactly one message is expected: the localized text formatted with the employee's
            // name.
            Assert.Equal(new[] { string.Format(SharedStrings.Sync_LoggedOnOtherDevice, "Ola Nordmann") }, _messages);
            var employee = Employee(JsonNode.Parse(File.ReadAllText(_dataFile)));
            // The data file now names this install as the employee's device and lists the previous
            // one in "loggedOff".
            Assert.Equal(DeviceGuid(), (string)employee["device"]);
            Assert.Equal("other-device", (string)employee["loggedOff"][0]);
        }

        [Fact]
        public async Task DeviceTakenOverIsForcefullyLoggedOut()
        {
            var syncManager = await SyncExampleDataAsync();
            var data = JsonNode.Parse(File.ReadAllText(_dataFile));
            Employee(data)["device"] = "other-device";
            // This install's own GUID is placed in "loggedOff" while another device holds
            // "device", so the check must set the shared preference flag.
            Employee(data)["loggedOff"] = new JsonArray(JsonValue.Create(DeviceGuid()));
            File.WriteAllText(_dataFile, data.ToJsonString());

            await syncManager.IsForcefullyLoggedOut();

            Assert.True(Container.Resolve<ISharedPreferences>().IsForcefullyLoggedOut);
        }

        [Fact]
        public async Task NewOrderGetsTheNextBackOfficeNumber()
        {
            var syncManager = await SyncExampleDataAsync();

            // Two calls with the same arguments must return consecutive numbers, so each call
            // takes a new number instead of repeating the last one.
            var first = Parse<GetErpOrderNumberResultXML>(await syncManager.GetOrderIdBackoffice(0, "1001"), "GetErpOrderNumber");
            var second = Parse<GetErpOrderNumberResultXML>(await syncManager.GetOrderIdBackoffice(0, "1001"), "GetErpOrderNumber");

            Assert.Equal(new[] { "5004", "5005" }, new[] { first.OrderNumber, second.OrderNumber });
        }

        [Fact]
        public async Task TaskStatusChangeReachesTheServersTask()
        {
            var syncManager = await SyncExampleDataAsync();
            var data = JsonNode.Parse(File.ReadAllText(_dataFile));
            // The same effect as SetServerTable: task 9001 of order 5001 starts with TaskStatus 1.
            data["companies"][0]["tables"]["Appointment"] = JsonNode.Parse(@"[ { ""ID_Appointment"": 9001, ""FR_Ordre"": 5001, ""TaskStatus"": 1 } ]");
            File.WriteAllText(_dataFile, data.ToJsonString());

            // A tab-separated line naming order 5001, task 9001 and status 3. Only the status and
            // the last time value are checked on the server's task.
            await syncManager.StartSyncChangeTaskStatus("5001\t9001\t3\t\t\tMontering\t\t\t2024-05-06T08:00:00\t2024-05-06T12:00:00\t");

            var task = ServerTable("Appointment")[0];
            Assert.Equal(3, (int)task["TaskStatus"]);
            Assert.Equal("2024-05-06T12:00:00", (string)task["ActualEndDate"]);
        }
    }
}
