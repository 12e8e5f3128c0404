// Stands in for the company sync server's answers to the requests a device makes besides the
// full sync: the device writes its request into its Settings row (SyncType, SjekkVarenummer,
// AktiverOrdre, AktiverOrdreDeltager; 007 SyncManager.UpdateSyncSettings) and the server reads it
// first. Query requests get their answer as the text of a message box, which the client keeps
// as the sync's result (007 SyncClient.CeMessageBox); requests that change the company's data
// change it here, computed from the data file, before the full sync sends it back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace SyncServer
{
    public partial class SyncSession
    {
        /// <summary>
        /// The request types, as 007's Enums/SyncType.cs numbers them.
        /// </summary>
        private enum RequestType
        {
            Normal = 0,
            ActivateParticipant = 1,
            ActivateOrder = 2,
            ArticleQueryStores = 4,
            TaskStatusChanged = 5,
            TaskTimerStatus = 6,
            TMSTimerChanged = 7,
            KnownOrderVerification = 8,
            KnownOrderAdd = 9,
            FindCustomer = 10,
            GetDocument = 12,
            GetEquipmentHistory = 13,
            GetErpOrderNumber = 14,
            EventStatusChange = 15,
            EventGetStatus = 16,
            CircuitList = 17,
            GetPricingInfo = 19,
            IsForcefullyLoggedOut = 20,
            UpdateEquipmentComments = 21,
        }

        private const string LogOutRequest = "LogOut";
        private const string FreeOrderUnavailableMessage = "4";
        private const string ForcefullyLoggedOutMessage = "ForcefullyLoggedOut";
        private const string OtherDeviceLoggedOnMessage = "%OTHER_USER_LOGGED_ON%";
        private const string LoggedOffByOtherDeviceMessage = "%FORCEFULLY_LOGGED_OFF%";

        /// <summary>
        /// Settings.Multidevice (004 MultideviceEnum): one device at a time per employee, and a
        /// device logged out.
        /// </summary>
        private const int MultipleDevices = 1;
        private const int DeviceLoggedOut = 2;

        /// <summary>
        /// Equipment history slices (002 EquipmentHistoryManager.HistoryDataTypes) the server lists.
        /// </summary>
        private const int HistoryOrderList = 0;
        private const int HistoryChecklistList = 1;
        private const int HistoryServiceOrdersList = 2;
        private const int HistoryDocumentList = 3;
        private const int HistoryOrderReport = 10;
        private const int HistoryChecklistReport = 11;
        private const int HistoryServiceReport = 12;

        /// <summary>
        /// Document.DocType of a circuit list (004 DocumentType).
        /// </summary>
        private const int CircuitListDocument = 10;

        private JsonObject _request;
        private JsonObject _orderToTake;

        /// <summary>
        /// The user of a device another took over chose "Discard changes" in the multiple-devices
        /// report: the full sync keeps none of the device's rows and sends the server's.
        /// </summary>
        private bool _discardDeviceChanges;
        private readonly List<(string Table, int Key)> _discarded = new List<(string Table, int Key)>();

        /// <summary>
        /// Sent rows of a device whose changes are discarded: its new rows (negative keys) are
        /// deleted on the device at the end of the full sync (special record 10001); its other
        /// rows are replaced by the server's as the full sync sends them.
        /// </summary>
        private const short SpecialRecordDeleteRecord = 10001;

        private RequestType Request => (RequestType)DataStore.Int(_request["SyncType"]);

        private string RequestText => DataStore.Text(_request["SjekkVarenummer"]) ?? string.Empty;

        private string DeviceGuid => DataStore.Text(_request["InstallasjonsGUID"]) ?? string.Empty;

        private bool FullSync => Request == RequestType.Normal || Request == RequestType.ActivateOrder || Request == RequestType.KnownOrderAdd;

        private bool LogOut => Request == RequestType.Normal && RequestText == LogOutRequest;

        /// <summary>
        /// Reads the request from the device's Settings row and answers it. Returns false when a
        /// full sync is to follow (the full sync itself, and requests that change orders first).
        /// </summary>
        private bool AnswerRequest(JsonObject company, JsonObject employee)
        {
            Wire.Write(_stream, Command.DbGetDatabase, Wire.Concat("ehmSettings", "Settings"));
            var device = Wire.ReadTable(Expect(Command.DbGetDatabase));
            _request = device.Records.Count > 0 ? _store.FromRecord("Settings", device.Records[0]) : new JsonObject();
            Log($"request {Request} \"{RequestText}\" order {DataStore.Int(_request["AktiverOrdre"])}");
            if (FullSync && !LogOut)
            {
                LogOn(company, employee);
            }

            switch (Request)
            {
                case RequestType.KnownOrderVerification:
                    Answer(VerifyOrder(company, RequestText));
                    return true;
                case RequestType.FindCustomer:
                    Answer(FindCustomers(company, RequestText));
                    return true;
                case RequestType.GetEquipmentHistory:
                    Answer(EquipmentHistory(company, RequestText));
                    return true;
                case RequestType.GetDocument:
                    Answer(SendDocument(company, RequestText));
                    return true;
                case RequestType.CircuitList:
                    Answer(CircuitLists(company, RequestText));
                    return true;
                case RequestType.ArticleQueryStores:
                    Answer(ArticleStores(company, RequestText));
                    return true;
                case RequestType.ActivateOrder:
                case RequestType.KnownOrderAdd:
                    _orderToTake = MayTakeOrder(company, employee, DataStore.Int(_request["AktiverOrdre"]));
                    return false;
                case RequestType.ActivateParticipant:
                    StartParticipant(company, employee, DataStore.Int(_request["AktiverOrdre"]), RequestText);
                    return true;
                case RequestType.IsForcefullyLoggedOut:
                    if (LoggedOff(employee).Contains(DeviceGuid, StringComparer.OrdinalIgnoreCase))
                    {
                        Answer(ForcefullyLoggedOutMessage);
                    }
                    return true;
                case RequestType.GetPricingInfo:
                    SendPrices(company);
                    return true;
                case RequestType.GetErpOrderNumber:
                    Answer(NextOrderNumber(company));
                    return true;
                case RequestType.TaskStatusChanged:
                    ChangeTasks(company, RequestText);
                    return true;
                case RequestType.EventStatusChange:
                    Answer(ChangeEvent(company, RequestText));
                    return false;
                case RequestType.EventGetStatus:
                    SendEvents(company, RequestText);
                    return true;
                case RequestType.UpdateEquipmentComments:
                    SendEquipmentComments(company, RequestText);
                    return true;
                case RequestType.TaskTimerStatus:
                    employee["timer"] = new JsonObject { ["order"] = int.TryParse(RequestText, out var timerOrder) ? timerOrder : 0, ["status"] = DataStore.Int(_request["AktiverOrdre"]) };
                    Log($"timer status {DataStore.Int(_request["AktiverOrdre"])} on order {RequestText}");
                    return true;
                case RequestType.TMSTimerChanged:
                    Wire.Write(_stream, Command.DbGetDatabase, Wire.Concat("ehmTimerEvent", "TimerEvent"));
                    var timerEvents = Wire.ReadTable(Expect(Command.DbGetDatabase));
                    Merge(company, "TimerEvent", timerEvents.Records);
                    Log($"TimerEvent: {timerEvents.Records.Count} events kept");
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// What a full sync does after the tables have been exchanged for its request: a free
        /// order becomes the employee's; the device becomes the employee's logged-on device, or,
        /// on log out, the employee has none and the device's Settings row says it is logged out.
        /// </summary>
        private void FinishRequest(JsonObject company, JsonObject employee)
        {
            if (_orderToTake != null)
            {
                TakeOrder(company, employee);
            }
            if (_discarded.Count > 0)
            {
                DeleteDiscardedRows();
            }
            if (!FullSync)
            {
                return;
            }
            Wire.Write(_stream, Command.DbGetDatabase, Wire.Concat("ehmSettings", "Settings"));
            var device = Wire.ReadTable(Expect(Command.DbGetDatabase));
            var row = device.Records.Count > 0 ? _store.FromRecord("Settings", device.Records[0]) : new JsonObject();
            employee["device"] = LogOut ? string.Empty : DataStore.Text(row["InstallasjonsGUID"]);
            if (LogOut)
            {
                row["Multidevice"] = DeviceLoggedOut;
                var record = _store.ToRecord("Settings", row);
                record.Id = 0;
                var table = new WireTable { Name = "ehmSettings", Rewrite = true };
                table.Records.Add(record);
                Wire.Write(_stream, Command.DbPutDatabase, Wire.WriteTable(table));
                Log("employee logged out");
            }
        }

        private void Discard(string name, List<WireRecord> records)
        {
            var key = _store.Key(name);
            if (key == null || key.Ordinal != 0)
            {
                return;
            }
            foreach (var record in records)
            {
                var row = _store.FromRecord(name, record);
                var id = row[key.Name] != null ? DataStore.Int(row[key.Name]) : record.Id == Wire.DefaultCeoidReplacement ? -1 : record.Id;
                if (id < 0)
                {
                    _discarded.Add((name, id));
                }
            }
        }

        private void DeleteDiscardedRows()
        {
            var pack = new List<WireTable>();
            foreach (var rows in _discarded.GroupBy(d => d.Table))
            {
                var table = new WireTable { Name = "ehm" + rows.Key };
                foreach (var (_, key) in rows)
                {
                    var special = new WireRecord();
                    special.Props.Add(new WireProp { Type = FieldTypes.Int, FieldId = SpecialRecordDeleteRecord, Value = key });
                    table.SpecialRecords.Add(special);
                }
                pack.Add(table);
            }
            Wire.Write(_stream, Command.PutOrdreDatabases, Wire.WritePack(pack));
            Log($"device's changes discarded, {_discarded.Count} new rows deleted");
        }

        private static List<string> LoggedOff(JsonObject employee)
        {
            return (employee["loggedOff"] as JsonArray)?.Select(DataStore.Text).ToList() ?? new List<string>();
        }

        /// <summary>
        /// Where the company lets an employee work on one device at a time, a device other than
        /// the employee's logged-on one asks first: a device the employee used before and another
        /// took over shows what it has not sent (the multiple-devices report), any other is told
        /// who is logged on. OK takes over (on the report: discard the device's changes), and the
        /// other device is forcefully logged out; Cancel (keep them) ends the session (final
        /// message 0, which the client counts as a closed sync).
        /// </summary>
        private void LogOn(JsonObject company, JsonObject employee)
        {
            var active = DataStore.Text(employee["device"]);
            if (DataStore.Int(company["settings"]?["Multidevice"]) != MultipleDevices || string.IsNullOrEmpty(active) || string.Equals(active, DeviceGuid, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            var loggedOff = LoggedOff(employee);
            var takenOver = DeviceGuid.Length > 0 && loggedOff.Contains(DeviceGuid, StringComparer.OrdinalIgnoreCase);
            var message = takenOver ? LoggedOffByOtherDeviceMessage : OtherDeviceLoggedOnMessage + DataStore.Text(employee["name"]);
            if (Ask(message) != 1)
            {
                Wire.Write(_stream, Command.FinalMessage, BitConverter.GetBytes(0));
                throw new IOException("the device did not log on over the employee's other device");
            }
            _discardDeviceChanges = takenOver;
            loggedOff.RemoveAll(g => string.Equals(g, DeviceGuid, StringComparison.OrdinalIgnoreCase));
            loggedOff.Add(active);
            employee["loggedOff"] = new JsonArray(loggedOff.Select(g => JsonValue.Create(g)).ToArray<JsonNode>());
            Log("logged on over device " + active);
        }

        private int Ask(string message)
        {
            using (var ms = new MemoryStream())
            using (var bw = new BinaryWriter(ms))
            {
                var text = Wire.CBytes(message);
                bw.Write(12);
                bw.Write(0);
                bw.Write(12 + text.Length);
                bw.Write(text);
                bw.Write(Wire.Concat("OK", "Cancel"));
                bw.Flush();
                Wire.Write(_stream, Command.MessageBox, ms.ToArray());
            }
            return BitConverter.ToInt32(Expect(Command.MessageBox), 0);
        }

        /// <summary>
        /// The answer as a message box without buttons: the client keeps its text as the result.
        /// </summary>
        private void Answer(object answer)
        {
            var text = answer is XElement xml ? xml.ToString(SaveOptions.DisableFormatting) : answer.ToString();
            using (var ms = new MemoryStream())
            using (var bw = new BinaryWriter(ms))
            {
                bw.Write(12);
                bw.Write(0);
                bw.Write(0);
                bw.Write(Wire.CBytes(text));
                bw.Flush();
                Wire.Write(_stream, Command.MessageBox, ms.ToArray());
            }
        }

        private static List<JsonObject> Table(JsonObject company, string name)
        {
            return (DataStore.Rows(company, name, false) ?? new JsonArray()).OfType<JsonObject>().ToList();
        }

        private static string Date(JsonNode node)
        {
            return DateTime.TryParse(DataStore.Text(node), CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture) : string.Empty;
        }

        /// <summary>
        /// Whether an order with the office's number exists, and what it is (002 VerificationXmlModel).
        /// </summary>
        private XElement VerifyOrder(JsonObject company, string number)
        {
            var order = Table(company, "Ordre").FirstOrDefault(o => string.Equals(DataStore.Text(o["Ordrenummer"])?.Trim(), number.Trim(), StringComparison.OrdinalIgnoreCase));
            if (order == null)
            {
                return new XElement("Verfication", new XElement("Result", -1));
            }
            var owner = DataStore.Objects(company, "employees").FirstOrDefault(e => DataStore.Int(e["id"]) == DataStore.Int(order["IdAns"]));
            return new XElement("Verfication",
                new XElement("Result", 1),
                new XElement("IdOrdre", DataStore.Int(order["IdOrdre"])),
                new XElement("Finished", FinishedOrderStates.Contains(DataStore.Int(order["Tilstand"])) ? "true" : "false"),
                new XElement("InvoiceStatus", DataStore.Int(order["InvoiceStatus"])),
                new XElement("StartDate", Date(order["StartDato"])),
                new XElement("FinishDate", Date(order["FerdigDato"])),
                new XElement("MainParticipant", DataStore.Int(order["Ledig"]) != 0 || owner == null ? string.Empty : DataStore.Text(owner["name"])),
                new XElement("CustomerNo", DataStore.Text(order["KundeNummer"]) ?? string.Empty),
                new XElement("CustomerName", DataStore.Text(order["KundeNavn"]) ?? string.Empty),
                new XElement("Workplace", DataStore.Text(order["Arbeidssted"]) ?? string.Empty),
                new XElement("Description", DataStore.Text(order["Melding"]) ?? string.Empty));
        }

        /// <summary>
        /// A free order, or one nobody has, may become the employee's own; an order another
        /// employee has taken is refused with the "free order unavailable" message. Decided
        /// before the device's rows are merged, as the device still sends the order as free.
        /// </summary>
        private JsonObject MayTakeOrder(JsonObject company, JsonObject employee, int orderId)
        {
            var order = Table(company, "Ordre").FirstOrDefault(o => DataStore.Int(o["IdOrdre"]) == orderId);
            if (order == null || DataStore.Int(order["IdAns"]) == DataStore.Int(employee["id"]))
            {
                return null;
            }
            if (DataStore.Int(order["Ledig"]) == 0 && DataStore.Int(order["IdAns"]) != 0)
            {
                if (Request == RequestType.ActivateOrder)
                {
                    Answer(FreeOrderUnavailableMessage);
                }
                return null;
            }
            return order;
        }

        /// <summary>
        /// The order becomes the employee's (Ledig 0, main participant) and goes to the device so.
        /// </summary>
        private void TakeOrder(JsonObject company, JsonObject employee)
        {
            var order = Table(company, "Ordre").First(o => DataStore.Int(o["IdOrdre"]) == DataStore.Int(_orderToTake["IdOrdre"]));
            order["Ledig"] = 0;
            order["Hovedeier"] = 1;
            order["IdAns"] = DataStore.Int(employee["id"]);
            order["NavnHovedansvarlig"] = DataStore.Text(employee["name"]);
            var table = new WireTable { Name = "ehmOrdre" };
            table.Records.Add(_store.ToRecord("Ordre", order));
            Wire.Write(_stream, Command.PutOrdreDatabases, Wire.WritePack(new List<WireTable> { table }));
            Log($"order {DataStore.Int(order["IdOrdre"])} taken by {DataStore.Text(employee["name"])}");
        }

        /// <summary>
        /// The participant's actual start ("yyyy-MM-ddTHH:mm:ss" and a tab, or nothing) on the
        /// employee's order.
        /// </summary>
        private void StartParticipant(JsonObject company, JsonObject employee, int orderId, string text)
        {
            var order = Table(company, "Ordre").FirstOrDefault(o => DataStore.Int(o["IdOrdre"]) == orderId && DataStore.Int(o["IdAns"]) == DataStore.Int(employee["id"]));
            if (order != null && DateTime.TryParse(text.TrimEnd('\t'), CultureInfo.InvariantCulture, DateTimeStyles.None, out var start))
            {
                order["ReellStartDatoDeltager"] = start.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// The company's customers whose name, contact, address, place, phone or number holds the
        /// text (002 CustomerXmlModel under "Customers").
        /// </summary>
        private XElement FindCustomers(JsonObject company, string text)
        {
            string[] fields = { "KundeNavn", "Kontakt", "Adresse1", "Poststed", "Postnr", "Telefon1", "Telefon2", "KundeNummer", "IdBaksystem" };
            var hits = Table(company, "Kunde").Where(k => text.Length > 0 && fields.Any(f => (DataStore.Text(k[f]) ?? string.Empty).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0));
            return new XElement("Customers", hits.Select(k => new XElement("Customer",
                new XElement("CustomerId", DataStore.Int(k["KundeNummer"])),
                new XElement("CustomerName", DataStore.Text(k["KundeNavn"]) ?? string.Empty),
                new XElement("ContactName", DataStore.Text(k["Kontakt"]) ?? string.Empty),
                new XElement("Address1", DataStore.Text(k["Adresse1"]) ?? string.Empty),
                new XElement("Address2", DataStore.Text(k["Adresse2"]) ?? string.Empty),
                new XElement("PostalCode", DataStore.Text(k["Postnr"]) ?? string.Empty),
                new XElement("PostalArea", DataStore.Text(k["Poststed"]) ?? string.Empty),
                new XElement("Telephone1", DataStore.Text(k["Telefon1"]) ?? string.Empty),
                new XElement("Telephone2", DataStore.Text(k["Telefon2"]) ?? string.Empty),
                new XElement("CustomerNo", DataStore.Text(k["IdBaksystem"]) ?? DataStore.Text(k["KundeNummer"])),
                new XElement("Email", DataStore.Text(k["ePostAdresse"]) ?? string.Empty),
                new XElement("Company", DataStore.Int(k["Firmakunde"]) != 0 ? "true" : "false"))));
        }

        /// <summary>
        /// "installation;dataType;order;checklist;checklistType": the orders done on the
        /// equipment (004 OrdersListHistoryModel), the checklists (SluttReg) and documents of the
        /// equipment or its orders (ChecklistListHistoryModel, DocumentListHistoryModel; a
        /// document's content comes with its own request, 12), and a past order's summary (10),
        /// checklist report (11) and service report (12).
        /// </summary>
        private XElement EquipmentHistory(JsonObject company, string text)
        {
            var parts = text.Split(';');
            int.TryParse(parts[0], out var installation);
            var dataType = parts.Length > 1 && int.TryParse(parts[1], out var t) ? t : HistoryOrderList;
            var history = new XElement("EquipmentHistory", new XElement("ID_Installation", installation), new XElement("DataReturnType", dataType));
            var onEquipment = new HashSet<int>(Table(company, "OrderInstallation").Where(r => DataStore.Int(r["FR_Installation"]) == installation && DataStore.Int(r["Deleted"]) == 0).Select(r => DataStore.Int(r["FR_Order"])));
            var orders = Table(company, "Ordre").Where(o => DataStore.Int(o["FR_Installation"]) == installation || onEquipment.Contains(DataStore.Int(o["IdOrdre"]))).ToList();
            var orderIds = new HashSet<int>(orders.Select(o => DataStore.Int(o["IdOrdre"])));
            if (dataType == HistoryOrderList || dataType == HistoryServiceOrdersList)
            {
                history.Add(new XElement("Orders", orders.Select(o => new XElement("Order",
                    new XElement("IdOrdre", DataStore.Int(o["IdOrdre"])),
                    new XElement("Ordrenummer", DataStore.Text(o["Ordrenummer"]) ?? string.Empty),
                    new XElement("Melding", DataStore.Text(o["Melding"]) ?? string.Empty),
                    new XElement("KundeNavn", DataStore.Text(o["KundeNavn"]) ?? string.Empty),
                    new XElement("Arbeidssted", DataStore.Text(o["Arbeidssted"]) ?? string.Empty),
                    new XElement("Tilstand", DataStore.Int(o["Tilstand"])),
                    new XElement("Hovedeier", DataStore.Int(o["Hovedeier"])),
                    new XElement("OrdreDato", Date(o["OrdreDato"])),
                    new XElement("StartDato", Date(o["StartDato"])),
                    new XElement("FerdigDato", Date(o["FerdigDato"])),
                    new XElement("OrderDescriptionLine", DataStore.Text(o["Melding"]) ?? string.Empty)))));
            }
            else if (dataType == HistoryChecklistList)
            {
                var types = Table(company, "SluttkontrollType");
                var employees = Table(company, "Ansatte");
                history.Add(new XElement("Checklists", Table(company, "SluttReg")
                    .Where(c => DataStore.Int(c["FR_Installation"]) == installation || orderIds.Contains(DataStore.Int(c["Ordrenummer"])))
                    .Select(c =>
                    {
                        var type = types.FirstOrDefault(k => DataStore.Int(k["ID_SluttkontrollType"]) == DataStore.Int(c["FR_SluttkontrollType"]));
                        var order = orders.FirstOrDefault(o => DataStore.Int(o["IdOrdre"]) == DataStore.Int(c["Ordrenummer"]));
                        var employee = employees.FirstOrDefault(a => DataStore.Int(a["IdAns"]) == DataStore.Int(c["FR_Ansatt"]));
                        return new XElement("Checklist",
                            new XElement("SluttReg.OrdreNummer", DataStore.Int(c["Ordrenummer"])),
                            new XElement("SluttReg.ID_Sluttkontrollreg", DataStore.Int(c["ID_Sluttkontrollreg"])),
                            new XElement("SluttReg.FR_Sluttkontrolltype", DataStore.Int(c["FR_SluttkontrollType"])),
                            new XElement("SluttReg.KanIkkeSlettes", DataStore.Int(c["KanIkkeSlettes"]) != 0 ? "true" : "false"),
                            new XElement("SluttReg.KundeSignaturNoneReason", DataStore.Int(c["KundeSignaturNoneReason"])),
                            new XElement("SluttkontrollTypeNavn", DataStore.Text(type?["Navn"]) ?? string.Empty),
                            new XElement("SluttkontrollType.Bunntekst", DataStore.Text(type?["Bunntekst"]) ?? string.Empty),
                            new XElement("Declaration", 0),
                            new XElement("Versjon", DataStore.Text(type?["Versjon"]) ?? string.Empty),
                            new XElement("ChecklistDisplayName", DataStore.Text(c["Navn"]) ?? DataStore.Text(type?["Navn"]) ?? string.Empty),
                            new XElement("OrderBackofficeID", DataStore.Text(order?["Ordrenummer"]) ?? string.Empty),
                            new XElement("OrderCustomerName", DataStore.Text(order?["KundeNavn"]) ?? string.Empty),
                            new XElement("ChecklistDate", Date(c["Signaturdato"] ?? order?["FerdigDato"])),
                            new XElement("SluttReg.Ferdig", DataStore.Int(c["Ferdig"]) != 0 ? "true" : "false"),
                            new XElement("SluttRegNavn", DataStore.Text(c["Navn"]) ?? string.Empty),
                            new XElement("Ansatte.IdAns", DataStore.Int(c["FR_Ansatt"])),
                            new XElement("AnsatteNavn", DataStore.Text(employee?["Navn"]) ?? string.Empty),
                            new XElement("SluttReg.SignaturDato", Date(c["Signaturdato"])),
                            new XElement("SluttReg.SignaturDatoKunde", Date(c["SignaturdatoKunde"])));
                    })));
            }
            else if (dataType == HistoryDocumentList)
            {
                history.Add(new XElement("Documents", Table(company, "Document")
                    .Where(d => DataStore.Int(d["FR_Installation"]) == installation || orderIds.Contains(DataStore.Int(d["FR_Ordre"])))
                    .Select(d =>
                    {
                        var name = (DataStore.Text(d["FilePath"]) ?? string.Empty).Split('\\', '/').Last();
                        return new XElement("Document",
                            new XElement("DocumentID", DataStore.Int(d["IdDocument"])),
                            new XElement("Name", DataStore.Text(d["Name"]) ?? string.Empty),
                            new XElement("Description", DataStore.Text(d["Comment"]) ?? string.Empty),
                            new XElement("Filename", name),
                            new XElement("FileExtension", Path.GetExtension(name).TrimStart('.')),
                            new XElement("FileSize", 0),
                            new XElement("FilePath", string.Empty));
                    })));
            }
            else if (dataType == HistoryOrderReport)
            {
                int.TryParse(parts.Length > 2 ? parts[2] : string.Empty, out var orderId);
                history.Add(OrderReport(company, orders.FirstOrDefault(o => DataStore.Int(o["IdOrdre"]) == orderId)));
            }
            else if (dataType == HistoryServiceReport)
            {
                int.TryParse(parts.Length > 2 ? parts[2] : string.Empty, out var orderId);
                history.Add(ServiceReport(company, orders.FirstOrDefault(o => DataStore.Int(o["IdOrdre"]) == orderId)));
            }
            else if (dataType == HistoryChecklistReport)
            {
                int.TryParse(parts.Length > 3 ? parts[3] : string.Empty, out var checklistId);
                history.Add(ChecklistReport(company, Table(company, "SluttReg").FirstOrDefault(c => DataStore.Int(c["ID_Sluttkontrollreg"]) == checklistId)));
            }
            return history;
        }

        private static string XmlDate(JsonNode node)
        {
            return DateTime.TryParse(DataStore.Text(node), CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) : null;
        }

        private static string Number(JsonNode node) => DataStore.Number(node).ToString(CultureInfo.InvariantCulture);

        private static string EmployeeName(JsonObject company, JsonNode employeeId)
        {
            return DataStore.Text(Table(company, "Ansatte").FirstOrDefault(a => DataStore.Int(a["IdAns"]) == DataStore.Int(employeeId))?["Navn"]) ?? string.Empty;
        }

        private static XElement Element(string name, string value) => value == null ? null : new XElement(name, value);

        /// <summary>
        /// The order with the company's details, as 004 OrderInfo reads it.
        /// </summary>
        private static XElement OrderInfo(JsonObject company, JsonObject order)
        {
            var id = DataStore.Int(order["IdOrdre"]);
            var settings = company["settings"] as JsonObject ?? new JsonObject();
            string Employee(JsonNode employeeId) => EmployeeName(company, employeeId);
            return new XElement("OrderInfo",
                new XElement("HandymanNo", id),
                new XElement("DisplayOrderNumber", DataStore.Text(order["Ordrenummer"]) ?? string.Empty),
                Element("OrderDate", XmlDate(order["OrdreDato"])),
                Element("StartDate", XmlDate(order["StartDato"])),
                Element("FinishDate", XmlDate(order["FerdigDato"])),
                new XElement("MainParticipant", DataStore.Int(order["IdAns"])),
                new XElement("MainParticipantName", Employee(order["IdAns"])),
                new XElement("Message", DataStore.Text(order["Melding"]) ?? string.Empty),
                new XElement("OtherParticipants", string.Empty),
                new XElement("NewParticipants", string.Empty),
                new XElement("CustomerName", DataStore.Text(order["KundeNavn"]) ?? string.Empty),
                new XElement("CustomerAddress1", DataStore.Text(order["Adresse1"]) ?? string.Empty),
                new XElement("CustomerPostalCode", DataStore.Text(order["Postnr"]) ?? string.Empty),
                new XElement("CustomerPostalArea", DataStore.Text(order["Poststed"]) ?? string.Empty),
                new XElement("CustomerBackofficeID", DataStore.Text(order["KundeNummer"]) ?? string.Empty),
                new XElement("WorkplaceAddress1", DataStore.Text(order["Arbeidssted"]) ?? string.Empty),
                new XElement("Contact", DataStore.Text(order["Kontakt"]) ?? string.Empty),
                new XElement("CompanyName", DataStore.Text(settings["FirmaNavn"]) ?? string.Empty),
                new XElement("VATNumber", DataStore.Text(settings["OrgNummer"]) ?? string.Empty),
                new XElement("CompanyAddress1", DataStore.Text(settings["AvdAdresse1"]) ?? string.Empty),
                new XElement("CompanyPostalCode", DataStore.Text(settings["AvdPostnr"]) ?? string.Empty),
                new XElement("CompanyPostalArea", DataStore.Text(settings["AvdPoststed"]) ?? string.Empty),
                new XElement("DefaultVATRate", Number(settings["MVASats"])));
        }

        /// <summary>
        /// A past checklist's report (004 ChecklistReportHistoryModel): its order, its header and
        /// each point of its template with the answer (Spm) and comment (Komm) at the point's id.
        /// </summary>
        private static IEnumerable<XElement> ChecklistReport(JsonObject company, JsonObject checklist)
        {
            var id = DataStore.Int(checklist?["ID_Sluttkontrollreg"]);
            var orderId = DataStore.Int(checklist?["Ordrenummer"]);
            var typeId = DataStore.Int(checklist?["FR_SluttkontrollType"]);
            yield return new XElement("Report_ChecklistID", id);
            yield return new XElement("Report_OrderID", orderId);
            yield return new XElement("Report_ChecklistTypeID", typeId);
            var order = Table(company, "Ordre").FirstOrDefault(o => DataStore.Int(o["IdOrdre"]) == orderId);
            if (checklist == null || order == null)
            {
                yield break;
            }
            var type = Table(company, "SluttkontrollType").FirstOrDefault(k => DataStore.Int(k["ID_SluttkontrollType"]) == typeId);
            yield return OrderInfo(company, order);
            yield return new XElement("ChecklistHeader",
                new XElement("HandymanNo", orderId),
                new XElement("HSChecklistID", id),
                new XElement("DisplayChecklistName", DataStore.Text(checklist["Navn"]) ?? DataStore.Text(type?["Navn"]) ?? string.Empty),
                new XElement("Comment", DataStore.Text(checklist["Sluttkommentar"]) ?? string.Empty),
                new XElement("Footer", DataStore.Text(type?["Bunntekst"]) ?? string.Empty),
                new XElement("CustomerSignatureName", DataStore.Text(checklist["SignaturNavnKunde"]) ?? string.Empty),
                new XElement("NoCustomerSignatureReason", DataStore.Int(checklist["KundeSignaturNoneReason"])),
                Element("CustomerSignatureDate", XmlDate(checklist["SignaturdatoKunde"])),
                Element("Customer_Signature", DataStore.Text(checklist["SignaturKunde"])),
                Element("User_Signature", DataStore.Text(checklist["Signatur"])),
                Element("UserSignatureDate", XmlDate(checklist["Signaturdato"])));
            yield return new XElement("Checklist", Table(company, "Sluttkontroll").Where(p => DataStore.Int(p["FR_SluttkontrollType"]) == typeId).OrderBy(p => DataStore.Int(p["Pos"])).Select(p => new XElement("ChecklistItem",
                new XElement("HSChecklistID", id),
                new XElement("HandymanNo", orderId),
                new XElement("Pos", DataStore.Int(p["Pos"])),
                new XElement("State", DataStore.Text(checklist["Spm" + DataStore.Int(p["id"])]) ?? string.Empty),
                new XElement("Info", DataStore.Text(checklist["Komm" + DataStore.Int(p["id"])]) ?? string.Empty),
                new XElement("Text", DataStore.Text(p["Tekst"]) ?? string.Empty),
                new XElement("Datatype", DataStore.Int(p["Datatype"])),
                new XElement("Unit", DataStore.Text(p["Enhet"]) ?? string.Empty),
                new XElement("Level", DataStore.Int(p["Nivaa"])),
                new XElement("IntNumber", DataStore.Int(p["NumHeltall"])),
                new XElement("ShowTime", DataStore.Int(p["DatoKlokkeslett"])),
                new XElement("ActivateSubitemsValue", DataStore.Int(p["AktiverGruppeRespons"])))));
        }

        /// <summary>
        /// A past order's service report (004 ServiceReportHistoryModel): the order and its
        /// service tasks (OrderTask) with the equipment each was done on.
        /// </summary>
        private static IEnumerable<XElement> ServiceReport(JsonObject company, JsonObject order)
        {
            var id = DataStore.Int(order?["IdOrdre"]);
            yield return new XElement("Report_OrderID", id);
            if (order == null)
            {
                yield break;
            }
            yield return OrderInfo(company, order);
            var equipment = Table(company, "Installation");
            yield return new XElement("OrderTasks", Table(company, "OrderTask").Where(t => DataStore.Int(t["FR_Ordre"]) == id).Select(t =>
            {
                var installation = equipment.FirstOrDefault(i => DataStore.Int(i["ID_Installation"]) == DataStore.Int(t["FR_Installation"]));
                return new XElement("OrderTask",
                    new XElement("ID_OrderTask", DataStore.Int(t["ID_OrderTask"])),
                    new XElement("FR_Ordre", id),
                    new XElement("FR_TaskType", DataStore.Int(t["FR_TaskType"])),
                    new XElement("FR_Installation", DataStore.Int(t["FR_Installation"])),
                    new XElement("TaskName", DataStore.Text(t["TaskName"]) ?? string.Empty),
                    new XElement("Result", DataStore.Text(t["Result"]) ?? string.Empty),
                    new XElement("TaskStatus", DataStore.Int(t["TaskStatus"])),
                    new XElement("MeasuringValue", Number(t["MeasuringValue"])),
                    new XElement("ServiceFormName", DataStore.Text(t["TaskListName"]) ?? string.Empty),
                    new XElement("EquipmentBackofficeID", DataStore.Text(installation?["IdBaksystem"]) ?? string.Empty),
                    new XElement("EquipmentName", DataStore.Text(installation?["InstallationName"]) ?? string.Empty),
                    new XElement("FR_DiscrepancyType", DataStore.Int(t["FR_DiscrepancyType"])),
                    new XElement("PopupPosition", DataStore.Int(t["Position"])),
                    new XElement("PictureFile", DataStore.Text(t["PictureFile"]) ?? string.Empty),
                    new XElement("EquipmentManufacturer", DataStore.Text(installation?["Manufacturer"]) ?? string.Empty),
                    new XElement("EquipmentModel", DataStore.Text(installation?["Model"]) ?? string.Empty),
                    new XElement("EquipmentSerialNumber", DataStore.Text(installation?["SerialNumber"]) ?? string.Empty),
                    Element("TaskDate", XmlDate(t["TaskDate"])),
                    new XElement("MeasuringUnit", DataStore.Text(t["MeasuringUnit"]) ?? string.Empty),
                    new XElement("Comment", DataStore.Text(t["Comment"]) ?? string.Empty),
                    new XElement("DataType", DataStore.Int(t["DataType"])),
                    new XElement("DontPrintNotRelevant", DataStore.Int(t["DontPrintNotRelevant"])),
                    new XElement("IsInteger", DataStore.Int(t["IsInteger"])),
                    new XElement("IncludeTime", DataStore.Int(t["IncludeTime"])),
                    new XElement("IsSubitem", DataStore.Int(t["Subitem"])),
                    new XElement("ActivateSubitemValue", DataStore.Int(t["ActivateSubitemValue"])),
                    new XElement("TOIPosition", DataStore.Int(t["TaskListPosition"])));
            }));
        }

        /// <summary>
        /// A past order's summary (004 OrderReportHistoryModel): the order with the company's
        /// details, its hours (TidAnnet, with the salary code), materials and descriptions.
        /// </summary>
        private static IEnumerable<XElement> OrderReport(JsonObject company, JsonObject order)
        {
            var id = DataStore.Int(order?["IdOrdre"]);
            yield return new XElement("Report_OrderID", id);
            if (order == null)
            {
                yield break;
            }
            var codes = Table(company, "LonnsArt");
            string Employee(JsonNode employeeId) => EmployeeName(company, employeeId);
            yield return OrderInfo(company, order);
            yield return new XElement("OrderHours", Table(company, "TidAnnet").Where(t => DataStore.Int(t["Ordrenummer"]) == id).Select(t =>
            {
                var code = codes.FirstOrDefault(c => DataStore.Int(c["IdLonn"]) == DataStore.Int(t["IdLonn"]));
                return new XElement("OrderHour",
                    new XElement("OrderNumber", id),
                    Element("Date", XmlDate(t["Dato"])),
                    new XElement("SalarycodeID", DataStore.Int(t["IdLonn"])),
                    new XElement("Description", DataStore.Text(code?["Beskrivelse"]) ?? string.Empty),
                    new XElement("EmployeeID", DataStore.Int(t["IdAns"])),
                    new XElement("EmployeeName", Employee(t["IdAns"])),
                    new XElement("Hours", Number(t["Antall"])),
                    new XElement("Info", DataStore.Text(t["Info"]) ?? string.Empty));
            }));
            yield return new XElement("OrderMaterials", Table(company, "Materiell").Where(m => DataStore.Int(m["Ordrenummer"]) == id).Select(m => new XElement("OrderMaterial",
                new XElement("OrderNumber", id),
                Element("Date", XmlDate(m["Dato"])),
                new XElement("ItemNo", DataStore.Text(m["Varenummer"]) ?? string.Empty),
                new XElement("Description", DataStore.Text(m["Beskrivelse"]) ?? string.Empty),
                new XElement("Unit", DataStore.Text(m["Enhet"]) ?? string.Empty),
                new XElement("EmployeeID", DataStore.Int(m["IdAns"])),
                new XElement("EmployeeName", Employee(m["IdAns"])),
                new XElement("Amount", Number(m["Antall"])),
                new XElement("CustomerPrice", Number(m["Pris"])),
                new XElement("VATRate", Number(m["MVASats"])))));
            yield return new XElement("OrderDescriptions", Table(company, "Beskrivelse").Where(b => DataStore.Int(b["OrdreNummer"]) == id).Select(b => new XElement("OrderDescription",
                new XElement("OrderNumber", id),
                Element("DescriptionDate", XmlDate(b["Dato"])),
                new XElement("Description", DataStore.Text(b["Tekst"]) ?? string.Empty),
                new XElement("Internal", DataStore.Int(b["Intern"])),
                new XElement("EmployeeID", DataStore.Int(b["FR_Ansatt"])),
                new XElement("EmployeeName", Employee(b["FR_Ansatt"])))));
            yield return new XElement("OrderInnstallations");
            yield return new XElement("OrderContacts");
        }

        /// <summary>
        /// The content the server keeps for a path: its File row (FilePath, Content as base64),
        /// which only a request for it sends.
        /// </summary>
        private static byte[] StoredFile(JsonObject company, string path)
        {
            var file = string.IsNullOrEmpty(path) ? null : Table(company, "File").FirstOrDefault(f => string.Equals(DataStore.Text(f["FilePath"]), path, StringComparison.OrdinalIgnoreCase));
            try
            {
                return file == null ? null : Convert.FromBase64String(DataStore.Text(file["Content"]) ?? string.Empty);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// "0;order;document" (a document's content) or "installation" (the equipment's picture):
        /// the stored file goes to the device (CeCreateFile, whole) and its path is the answer; an
        /// empty answer when the server has no content for it.
        /// </summary>
        private string SendDocument(JsonObject company, string text)
        {
            var fields = text.Split(';');
            string path;
            if (fields.Length > 2)
            {
                path = DataStore.Text(Table(company, "Document").FirstOrDefault(d => DataStore.Int(d["IdDocument"]) == int.Parse(fields[2]))?["FilePath"]);
            }
            else
            {
                path = DataStore.Text(Table(company, "Installation").FirstOrDefault(i => DataStore.Int(i["ID_Installation"]) == int.Parse(fields[0]))?["PictureFilePath"]);
            }
            var content = StoredFile(company, path);
            if (content == null)
            {
                Log($"no stored content for \"{text}\"");
                return string.Empty;
            }
            SendFile(path, content, DateTime.UtcNow);
            return path;
        }

        /// <summary>
        /// A file for the device's File table (CeCreateFile, whole).
        /// </summary>
        private void SendFile(string path, byte[] content, DateTime time)
        {
            using (var ms = new MemoryStream())
            using (var bw = new BinaryWriter(ms))
            {
                bw.Write(content.Length);
                bw.Write(0);
                bw.Write(time.ToFileTimeUtc());
                bw.Write((short)0);
                bw.Write((short)0);
                bw.Write(0);
                bw.Write(Wire.CBytes(path));
                bw.Write(content);
                bw.Flush();
                Wire.Write(_stream, Command.CreateFile, ms.ToArray());
            }
            Log($"sent {path}, {content.Length} bytes");
        }

        /// <summary>
        /// The circuit lists (Document rows of DocType 10 with stored content) on the order's
        /// customer's orders or on its equipment, as 002 GetCircuitListsXmlModel reads them.
        /// </summary>
        private XElement CircuitLists(JsonObject company, string text)
        {
            int.TryParse(text, out var orderId);
            var orders = Table(company, "Ordre");
            var order = orders.FirstOrDefault(o => DataStore.Int(o["IdOrdre"]) == orderId);
            var lists = new XElement("GetCircuitLists");
            if (order == null)
            {
                return lists;
            }
            var equipment = new HashSet<int>(Table(company, "OrderInstallation").Where(r => DataStore.Int(r["FR_Order"]) == orderId && DataStore.Int(r["Deleted"]) == 0).Select(r => DataStore.Int(r["FR_Installation"])).Append(DataStore.Int(order["FR_Installation"])).Where(i => i != 0));
            foreach (var document in Table(company, "Document").Where(d => DataStore.Int(d["DocType"]) == CircuitListDocument))
            {
                var onOrder = orders.FirstOrDefault(o => DataStore.Int(o["IdOrdre"]) == DataStore.Int(document["FR_Ordre"]));
                var content = StoredFile(company, DataStore.Text(document["FilePath"]));
                if (content == null || !(equipment.Contains(DataStore.Int(document["FR_Installation"])) || onOrder != null && (DataStore.Int(onOrder["KundeNummer"]) == DataStore.Int(order["KundeNummer"]) || equipment.Contains(DataStore.Int(onOrder["FR_Installation"])))))
                {
                    continue;
                }
                lists.Add(new XElement("CircuitList",
                    new XElement("ID_OrdreDokument", DataStore.Int(document["IdDocument"])),
                    new XElement("OrderID", DataStore.Int(document["FR_Ordre"])),
                    new XElement("OrderBackofficeID", DataStore.Text(onOrder?["Ordrenummer"]) ?? string.Empty),
                    new XElement("DocumentContent", System.Text.Encoding.UTF8.GetString(content)),
                    new XElement("DocumentName", DataStore.Text(document["Name"]) ?? string.Empty),
                    new XElement("CustomerBackofficeID", DataStore.Int((onOrder ?? order)["KundeNummer"])),
                    new XElement("CustomerName", DataStore.Text((onOrder ?? order)["KundeNavn"]) ?? string.Empty),
                    new XElement("DocumentDate", Date(document["DocDate"]))));
            }
            return lists;
        }

        /// <summary>
        /// "article;quantity": the stores (Lager, with the server's own LagerType and FR_Ansatte
        /// owner) and employees whose stock (the server's LagerBeholdning rows) holds the article.
        /// </summary>
        private XElement ArticleStores(JsonObject company, string text)
        {
            var article = text.Split(';')[0].Trim();
            var stores = Table(company, "Lager");
            var employees = Table(company, "Ansatte");
            var list = new XElement("StoreList");
            foreach (var stock in Table(company, "LagerBeholdning").Where(s => string.Equals(DataStore.Text(s["VareNummer"]), article, StringComparison.OrdinalIgnoreCase)))
            {
                var store = stores.FirstOrDefault(l => DataStore.Int(l["LagerNr"]) == DataStore.Int(stock["FR_Lager"]));
                var owner = employees.FirstOrDefault(a => DataStore.Int(a["IdAns"]) == DataStore.Int(store != null ? store["FR_Ansatte"] : stock["FR_Ansatte"]));
                if (store == null && owner == null)
                {
                    continue;
                }
                list.Add(new XElement("Store",
                    new XElement("StoreType", store != null ? DataStore.Int(store["LagerType"]) : 0),
                    new XElement("Name", DataStore.Text(store != null ? store["LagerNavn"] : owner["Navn"]) ?? string.Empty),
                    new XElement("Owner", DataStore.Text(owner?["Navn"]) ?? string.Empty),
                    new XElement("StockLevel", ((double?)stock["Beholdning"]?.GetValue<double>() ?? 0).ToString(CultureInfo.InvariantCulture).Replace('.', ',')),
                    new XElement("Phone", DataStore.Text(owner?["Telefonnummer"]) ?? string.Empty)));
            }
            return list;
        }

        /// <summary>
        /// The device's quote lines without prices (all it sends of them for this request) get
        /// them: materials from the price list (Prisliste), hours and costs from their salary code
        /// (LonnsArt); a line with neither (a miscellaneous line) keeps the price it came with. All go
        /// back marked PricesSynced, and so do the server's own copies.
        /// </summary>
        private void SendPrices(JsonObject company)
        {
            var prices = Table(company, "Prisliste");
            var codes = Table(company, "LonnsArt");
            Price(company, "QuoteOrderMaterial", line =>
            {
                var price = prices.FirstOrDefault(p => string.Equals(DataStore.Text(p["VareNummer"]), DataStore.Text(line["ItemNr"]), StringComparison.OrdinalIgnoreCase));
                return price == null ? new JsonObject { ["PricesSynced"] = 1 } : new JsonObject { ["Price"] = price["Pris"]?.DeepClone(), ["BasisPrice"] = price["Pris"]?.DeepClone(), ["Cost"] = price["KostPris"]?.DeepClone(), ["VATRate"] = price["MVASats"]?.DeepClone(), ["PricesSynced"] = 1 };
            });
            Price(company, "QuoteOrderHoursAndCosts", line =>
            {
                var code = codes.FirstOrDefault(c => DataStore.Int(c["IdLonn"]) == DataStore.Int(line["FR_Lonnsart"]));
                return code == null ? new JsonObject { ["PricesSynced"] = true } : new JsonObject { ["Price"] = code["Belop"]?.DeepClone(), ["PriceBasis"] = code["Belop"]?.DeepClone(), ["PricesSynced"] = true };
            });
        }

        private void Price(JsonObject company, string name, Func<JsonObject, JsonObject> prices)
        {
            Wire.Write(_stream, Command.DbGetDatabase, Wire.Concat("ehm" + name, name));
            var key = _store.Key(name).Name;
            var stored = Table(company, name);
            var table = new WireTable { Name = "ehm" + name };
            foreach (var record in Wire.ReadTable(Expect(Command.DbGetDatabase)).Records)
            {
                var line = _store.FromRecord(name, record);
                var id = line[key] != null ? DataStore.Int(line[key]) : record.Id == Wire.DefaultCeoidReplacement ? -1 : record.Id;
                var price = prices(line);
                foreach (var row in new[] { line }.Concat(stored.Where(r => id > 0 && DataStore.Int(r[key]) == id)))
                {
                    foreach (var field in price)
                    {
                        row[field.Key] = field.Value?.DeepClone();
                    }
                }
                line[key] = id;
                var priced = _store.ToRecord(name, line);
                priced.Id = id == -1 ? Wire.DefaultCeoidReplacement : id;
                table.Records.Add(priced);
            }
            Log($"{name}: {table.Records.Count} lines priced");
            Wire.Write(_stream, Command.DbPutDatabase, Wire.WriteTable(table));
        }

        /// <summary>
        /// The back office's next order number for a new order ("department;category;customer;
        /// owner"): one above the highest numeric order number and the last one handed out
        /// (the company's `erpOrderNumber`), which it becomes.
        /// </summary>
        private XElement NextOrderNumber(JsonObject company)
        {
            var next = Table(company, "Ordre").Select(o => int.TryParse(DataStore.Text(o["Ordrenummer"]), out var n) ? n : 0)
                .Append(DataStore.Int(company["erpOrderNumber"])).Max() + 1;
            company["erpOrderNumber"] = next;
            return new XElement("GetErpOrderNumber", new XElement("OrderNumber", next));
        }

        /// <summary>
        /// An event's new state or date ("id;status;reason;date;is date change;order", 002
        /// EventManager), answered as 002's EventStatusChangeXmlModel; the full sync then sends the
        /// event back. ErrorCode 1 when the company has no such event.
        /// </summary>
        private XElement ChangeEvent(JsonObject company, string text)
        {
            var fields = text.Split(';');
            var orderEvent = Table(company, "OrderEvent").FirstOrDefault(e => fields.Length > 5 && DataStore.Int(e["ID_OrderEvent"]) == int.Parse(fields[0]));
            if (orderEvent != null && fields[4] == "1")
            {
                orderEvent["SpecificEventTime"] = fields[3];
            }
            else if (orderEvent != null)
            {
                orderEvent["Status"] = int.Parse(fields[1]);
                orderEvent["FR_ReasonForDismissal"] = int.Parse(fields[2]);
                orderEvent["StatusChangedDate"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            Log($"event {fields[0]} {(orderEvent == null ? "unknown" : "changed")}");
            return new XElement("EventStatusChange", new XElement("ID_OrderEvent", fields[0]), new XElement("ErrorCode", orderEvent == null ? 1 : 0));
        }

        /// <summary>
        /// The rows as new or replacing ones on the device (record Id 0: REPLACE INTO).
        /// </summary>
        private void PutRows(string name, IEnumerable<JsonObject> rows)
        {
            var table = new WireTable { Name = "ehm" + name };
            foreach (var row in rows)
            {
                var record = _store.ToRecord(name, row);
                record.Id = 0;
                table.Records.Add(record);
            }
            Wire.Write(_stream, Command.DbPutDatabase, Wire.WriteTable(table));
            Log($"{name}: {table.Records.Count} rows sent");
        }

        /// <summary>
        /// The events of one order ("0;order") or of several ("1;order,order,..."), as the server
        /// holds them now (002 EventManager.CreateCheckItemNumberFromOrderId).
        /// </summary>
        private void SendEvents(JsonObject company, string text)
        {
            var fields = text.Split(';');
            var orders = new HashSet<int>((fields.Length > 1 ? fields[1] : string.Empty).Split(',').Select(o => int.TryParse(o, out var id) ? id : 0));
            PutRows("OrderEvent", Table(company, "OrderEvent").Where(e => orders.Contains(DataStore.Int(e["FR_Order"]))));
        }

        /// <summary>
        /// "installation;last fetch" ("yyyy-MM-ddTHH:mm:ss", or empty: all): the equipment's
        /// comments written since.
        /// </summary>
        private void SendEquipmentComments(JsonObject company, string text)
        {
            var fields = text.Split(';');
            int.TryParse(fields[0], out var installation);
            var since = fields.Length > 1 && DateTime.TryParse(fields[1], CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : DateTime.MinValue;
            PutRows("EquipmentComment", Table(company, "EquipmentComment").Where(c => DataStore.Int(c["FR_Installation"]) == installation
                && (!DateTime.TryParse(DataStore.Text(c["CreationDate"]), CultureInfo.InvariantCulture, DateTimeStyles.None, out var created) || created >= since)));
        }

        /// <summary>
        /// Task records of ten tab-ended fields (order, task, status, start, finish, subject,
        /// location, description, actual start, actual end): the server's task takes the status
        /// and actual dates.
        /// </summary>
        private void ChangeTasks(JsonObject company, string text)
        {
            var fields = text.Split('\t');
            var tasks = Table(company, "Appointment");
            for (var i = 0; i + 9 < fields.Length; i += 10)
            {
                var task = tasks.FirstOrDefault(a => int.TryParse(fields[i + 1], out var id) && id != 0 && DataStore.Int(a["ID_Appointment"]) == id);
                if (task != null && int.TryParse(fields[i + 2], out var status))
                {
                    task["TaskStatus"] = status;
                    task["ActualStartDate"] = fields[i + 8];
                    task["ActualEndDate"] = fields[i + 9];
                    Log($"task {fields[i + 1]} status {status}");
                }
            }
        }
    }
}
