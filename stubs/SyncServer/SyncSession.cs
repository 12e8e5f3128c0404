// Stands in for the company sync server's handling of one device connection, the server side of
// the session that 007_NorbeVioSync/src/SyncClient.cs answers: registration (company, employee,
// password), the Settings row and the requests its flags carry, the tables the device sends up
// (quicklists, tasks, equipment and its pictures, and the queues of purchase orders, receipts, store movements and
// stocktaking), the order tables both ways with server keys for new rows and the files of new or
// changed documents, the company's other tables, and the final message. It grants no licence: the
// Settings row it sends keeps the device's own IdKl, LisensInfo and the licence bits of Rettigheter.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;

namespace SyncServer
{
    public partial class SyncSession
    {
        /// <summary>
        /// The tables the client packs for HandymanCeGetOrdreDatabases, in its order.
        /// </summary>
        public static readonly string[] OrderTables = { "Ordre", "SluttReg", "Beskrivelse", "TidAnnet", "Materiell", "Document", "ServerDeletes", "Timeliste", "SignedHours", "OrderTask", "OrderContact", "OrderEvent", "QuoteOrder", "QuoteOrderMaterial", "QuoteOrderHoursAndCosts" };

        /// <summary>
        /// Order states the client deletes once the server has received its order tables.
        /// </summary>
        private static readonly int[] FinishedOrderStates = { 2, 4, 7, 10 };

        private static readonly string[] LicenceFields = { "IdKl", "LisensInfo" };

        /// <summary>The Rettigheter bits that are licences (HPCTidAnnetLisens, ResourcePlannerLicence): the device's own stay.</summary>
        private const int LicenceRights = 1024 | 65536;

        /// <summary>
        /// The other tables the device answers for when asked, with the Settings flag (if any) that
        /// tells it has rows to send. Appointment, Installation and EquipmentComment rows are sent
        /// only when changed or new (DatabaseHelper.GetFields); the quicklists whole.
        /// </summary>
        private static readonly (string Table, string Flag)[] DeviceTables =
        {
            ("QuickList", "QuicklistChanged"), ("QuickListItem", "QuicklistChanged"), ("Appointment", null), ("Installation", null), ("EquipmentComment", null),
            ("SyncBestilling", "FinnesBestillinger"), ("SyncBestillingVare", "FinnesBestillinger"), ("SyncMottak", "FinnesMottak"), ("SyncMottakVare", "FinnesMottak"),
            ("SyncLagerEndring", null), ("SyncLagerStatus", null), ("TimerEvent", null),
        };

        /// <summary>
        /// Tables the device fills only to send them (purchase orders to send, receipts, store
        /// movements, the stocktaking count): the server keeps what it gets, empties them on the
        /// device and never sends them down.
        /// </summary>
        private static readonly string[] SendQueues = { "SyncBestilling", "SyncBestillingVare", "SyncMottak", "SyncMottakVare", "SyncLagerEndring", "SyncLagerStatus" };

        /// <summary>
        /// Tables the device keeps and sends up while their rows are unsent (TimerEvent with Status 0,
        /// DatabaseHelper.GetFields): the server keeps what it gets and marks the rows it got as sent
        /// (Status 1) on the device.
        /// </summary>
        private static readonly string[] DeviceLogs = { "TimerEvent" };

        /// <summary>
        /// Tables the device keeps whole: the server's rows become the device's.
        /// </summary>
        private static readonly string[] DeviceOwned = { "QuickList", "QuickListItem" };

        /// <summary>
        /// Columns of existing rows only the office writes (the office's message on an order).
        /// </summary>
        private static readonly Dictionary<string, string[]> OfficeColumns = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase) { ["Ordre"] = new[] { "Melding" } };

        /// <summary>
        /// Settings flags a device raises to ask for something; the answer clears them.
        /// </summary>
        private static readonly string[] RequestFlags = { "OppdatEgetLager", "ErstattPris", "TabellerRAS", "QuicklistChanged" };

        /// <summary>
        /// The value of ChangeFlag (Appointment, EquipmentComment) on a row deleted on the device.
        /// </summary>
        private static readonly int[] DeletedFlags = { 2, 4 };

        /// <summary>
        /// The ErstattPris bit asking for the price list.
        /// </summary>
        private const int ReplacePrices = 1;

        /// <summary>A file the device lists (CeGetDirectoryContent): a WIN32_FIND_DATA record, its name from this offset.</summary>
        private const int FindDataSize = 560;
        private const int FindDataName = 40;

        private const string CompanyListMarker = "--T-";
        private const string InvalidPasswordMessage = "3";

        private readonly TcpClient _client;
        private readonly DataStore _store;
        private readonly string _name;
        private NetworkStream _stream;
        private JsonObject _device;
        private bool _sendStore;
        private int _storeNumber;
        private readonly Dictionary<string, Dictionary<int, int>> _newKeys = new Dictionary<string, Dictionary<int, int>>(StringComparer.OrdinalIgnoreCase);
        private readonly List<(string Table, JsonObject Row)> _touched = new List<(string Table, JsonObject Row)>();
        private readonly List<string> _received = new List<string>();
        private readonly Dictionary<string, List<int>> _logged = new Dictionary<string, List<int>>();

        public SyncSession(TcpClient client, DataStore store)
        {
            _client = client;
            _store = store;
            _name = client.Client.RemoteEndPoint?.ToString();
        }

        public void Run()
        {
            using (_client)
            {
                try
                {
                    _stream = _client.GetStream();
                    _stream.WriteByte(1);

                    Wire.Read(_stream, out var command, out var data);
                    if (command != Command.InitialMessage)
                    {
                        throw new InvalidDataException("Expected the initial message, got " + command);
                    }
                    var initial = new InitialMessage(data);
                    Log($"device IdKl={initial.IdKl} employee={initial.AnsattGuid} installation={initial.InstallasjonsGuid}");

                    Wire.Write(_stream, Command.SetClientTime, BitConverter.GetBytes(DateTime.UtcNow.ToFileTimeUtc()));

                    JsonObject company;
                    JsonObject employee;
                    lock (_store)
                    {
                        _store.Load();
                        FindEmployee(initial.AnsattGuid, out company, out employee);
                    }
                    if (employee == null || DataStore.Text(employee["password"]) != initial.Password)
                    {
                        if (!Register(ref company, out employee))
                        {
                            Wire.Write(_stream, Command.FinalMessage, BitConverter.GetBytes(0));
                            return;
                        }
                    }
                    Log($"employee {DataStore.Text(employee["name"])} of {DataStore.Text(company["name"])}");

                    lock (_store)
                    {
                        _store.Load();
                        company = _store.Companies.First(c => DataStore.Int(c["id"]) == DataStore.Int(company["id"]));
                        employee = DataStore.Objects(company, "employees").First(e => DataStore.Int(e["id"]) == DataStore.Int(employee["id"]));
                        if (!AnswerRequest(company, employee))
                        {
                            SendSettings(company, employee);
                            CollectDeviceTables(company);
                            ExchangeOrderTables(company, employee);
                            SendCompanyTables(company);
                            FinishRequest(company, employee);
                        }

                        Wire.Write(_stream, Command.IsEverythingOk, new byte[0]);
                        Expect(Command.IsEverythingOk);
                        _store.Save();
                    }

                    Wire.Write(_stream, Command.FinalMessage, BitConverter.GetBytes(1));
                    Log("sync finished");
                }
                catch (ClientErrorException ex)
                {
                    Log("client reported an error: " + ex.Message);
                }
                catch (Exception ex)
                {
                    Log("session ended: " + ex.Message);
                }
            }
        }

        private void FindEmployee(string guid, out JsonObject company, out JsonObject employee)
        {
            company = null;
            employee = null;
            if (string.IsNullOrEmpty(guid))
            {
                return;
            }
            foreach (var c in _store.Companies)
            {
                var e = DataStore.Objects(c, "employees").FirstOrDefault(o => string.Equals(DataStore.Text(o["guid"]), guid, StringComparison.OrdinalIgnoreCase));
                if (e != null)
                {
                    company = c;
                    employee = e;
                    return;
                }
            }
        }

        /// <summary>
        /// A device the server does not know picks its company from a list carrying the company
        /// marker (the client sends the picked index + 2), then its employee (the index) with the
        /// password, which must be the employee's. A known device whose password no longer fits
        /// picks the employee only.
        /// </summary>
        private bool Register(ref JsonObject company, out JsonObject employee)
        {
            employee = null;
            if (company == null)
            {
                var companies = _store.Companies;
                var names = companies.Select(c => DataStore.Text(c["name"])).ToList();
                names.Add(CompanyListMarker);
                var picked = AskClient(names, out var companyPassword) - 2;
                if (picked < 0 || picked >= companies.Count)
                {
                    Log("no company picked");
                    return false;
                }
                company = companies[picked];
                var required = DataStore.Text(company["password"]);
                if (!string.IsNullOrEmpty(required) && required != companyPassword)
                {
                    RefusePassword();
                    return false;
                }
            }

            var employees = DataStore.Objects(company, "employees");
            var index = AskClient(employees.Select(e => DataStore.Text(e["name"])).ToList(), out var password);
            if (index < 0 || index >= employees.Count)
            {
                Log("no employee picked");
                return false;
            }
            if ((DataStore.Text(employees[index]["password"]) ?? string.Empty) != password)
            {
                RefusePassword();
                return false;
            }
            employee = employees[index];
            return true;
        }

        private int AskClient(List<string> names, out string password)
        {
            Wire.Write(_stream, Command.GetClient, Wire.Concat(names.ToArray()));
            var reply = Expect(Command.GetClient);
            var id = BitConverter.ToInt32(reply, 0);
            password = Wire.CString(reply, BitConverter.ToInt32(reply, 4));
            return id;
        }

        private void RefusePassword()
        {
            Log("wrong password");
            using (var ms = new MemoryStream())
            using (var bw = new BinaryWriter(ms))
            {
                bw.Write(12);
                bw.Write(0);
                bw.Write(0);
                bw.Write(Wire.CBytes(InvalidPasswordMessage));
                bw.Flush();
                Wire.Write(_stream, Command.MessageBox, ms.ToArray());
            }
        }

        private byte[] Expect(Command command)
        {
            Wire.Read(_stream, out var got, out var data);
            if (got != command)
            {
                throw new InvalidDataException($"Expected {command}, got {got}");
            }
            return data;
        }

        /// <summary>
        /// Reads the device's Settings row and sends it back as the table's only row, with the
        /// employee, the company's settings and the device's own licence fields.
        /// </summary>
        private void SendSettings(JsonObject company, JsonObject employee)
        {
            Wire.Write(_stream, Command.DbGetDatabase, Wire.Concat("ehmSettings", "Settings"));
            var device = Wire.ReadTable(Expect(Command.DbGetDatabase));
            var row = device.Records.Count > 0 ? _store.FromRecord("Settings", device.Records[0]) : new JsonObject();
            _device = (JsonObject)row.DeepClone();
            _sendStore = DataStore.Int(_device["OppdatEgetLager"]) != 0 || string.IsNullOrEmpty(DataStore.Text(_device["EgetLagerOppdatert"]));
            foreach (var flag in RequestFlags)
            {
                row.Remove(flag);
            }
            if (_sendStore)
            {
                row["EgetLagerOppdatert"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }

            if (company["settings"] is JsonObject settings)
            {
                foreach (var setting in settings.Where(s => !LicenceFields.Contains(s.Key, StringComparer.OrdinalIgnoreCase)))
                {
                    row[setting.Key] = setting.Value?.DeepClone();
                }
                row["Rettigheter"] = DataStore.Int(row["Rettigheter"]) & ~LicenceRights | DataStore.Int(_device["Rettigheter"]) & LicenceRights;
            }
            if (string.IsNullOrEmpty(DataStore.Text(employee["guid"])))
            {
                employee["guid"] = Guid.NewGuid().ToString();
            }
            row["IdAns"] = DataStore.Int(employee["id"]);
            row["AnsattGUID"] = DataStore.Text(employee["guid"]);
            if (string.IsNullOrEmpty(DataStore.Text(row["InstallasjonsGUID"])))
            {
                row["InstallasjonsGUID"] = Guid.NewGuid().ToString();
            }

            if (DataStore.Int(row["LagerNr"]) == 0)
            {
                // The employee's own store: the store whose FR_Ansatte is the employee.
                row["LagerNr"] = DataStore.Int(DataStore.Rows(company, "Lager", false)?.OfType<JsonObject>().FirstOrDefault(l => DataStore.Int(l["FR_Ansatte"]) == DataStore.Int(employee["id"]))?["LagerNr"]);
            }
            _storeNumber = DataStore.Int(row["LagerNr"]);
            var record = _store.ToRecord("Settings", row);
            record.Id = 0;
            var table = new WireTable { Name = "ehmSettings", Rewrite = true };
            table.Records.Add(record);
            Wire.Write(_stream, Command.DbPutDatabase, Wire.WriteTable(table));
        }

        /// <summary>
        /// Asks the device for its other tables and keeps what it sends: see DeviceTables.
        /// </summary>
        private void CollectDeviceTables(JsonObject company)
        {
            foreach (var (name, flag) in DeviceTables)
            {
                if (flag != null && DataStore.Int(_device[flag]) == 0)
                {
                    continue;
                }
                Wire.Write(_stream, Command.DbGetDatabase, Wire.Concat("ehm" + name, name));
                var table = Wire.ReadTable(Expect(Command.DbGetDatabase));
                if (DeviceOwned.Contains(name))
                {
                    DataStore.Rows(company, name, true).Clear();
                }
                else if (table.Records.Count == 0)
                {
                    continue;
                }
                if (DeviceLogs.Contains(name))
                {
                    _logged[name] = table.Records.Select(r => _store.FromRecord(name, r)[_store.Key(name).Name] is JsonNode key ? DataStore.Int(key) : r.Id).ToList();
                }
                Merge(company, name, table.Records);
                _received.Add(name);
                if (name == "SyncLagerEndring" || name == "SyncLagerStatus")
                {
                    UpdateStore(company, name, table.Records.Select(r => _store.FromRecord(name, r)));
                }
                if (name == "Installation" && !_discardDeviceChanges)
                {
                    foreach (var path in table.Records.Select(r => _store.FromRecord(name, r)).Where(i => DataStore.Int(i["PictureChanged"]) != 0 || DataStore.Int(i["ID_Installation"]) < 0).Select(i => DataStore.Text(i["PictureFilePath"])).Where(p => !string.IsNullOrEmpty(p)))
                    {
                        KeepFile(company, path);
                    }
                }
            }
        }

        /// <summary>
        /// Asks the device for the file at a path (CeSendFile) and keeps it as the server's File row;
        /// an empty answer (the device holds no such file) keeps the server's.
        /// </summary>
        private void KeepFile(JsonObject company, string path)
        {
            using (var ms = new MemoryStream())
            using (var bw = new BinaryWriter(ms))
            {
                bw.Write(0L);
                bw.Write(0L);
                bw.Write(0L);
                bw.Write(Wire.CBytes(path));
                bw.Flush();
                Wire.Write(_stream, Command.SendFile, ms.ToArray());
            }
            var content = Expect(Command.SendFile);
            if (content.Length == 0)
            {
                Log($"no file at {path} on the device");
                return;
            }
            var files = DataStore.Rows(company, "File", true);
            files.Remove(files.OfType<JsonObject>().FirstOrDefault(f => string.Equals(DataStore.Text(f["FilePath"]), path, StringComparison.OrdinalIgnoreCase)));
            files.Add(new JsonObject { ["FilePath"] = path, ["Content"] = Convert.ToBase64String(content), ["LastWriteTime"] = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"), ["Size"] = content.Length });
            Log($"got {path}, {content.Length} bytes");
        }

        /// <summary>
        /// The server's own store follows the device's store movements (Beholdning is the change,
        /// FR_Lager the store it touches) and its stocktaking status (the whole store as counted).
        /// </summary>
        private void UpdateStore(JsonObject company, string table, IEnumerable<JsonObject> rows)
        {
            if (_discardDeviceChanges)
            {
                return;
            }
            var store = DataStore.Rows(company, "EgetLager", true);
            foreach (var row in rows)
            {
                var movement = table == "SyncLagerEndring";
                if (movement && DataStore.Int(row["FR_Lager"]) != _storeNumber)
                {
                    continue;
                }
                var item = store.OfType<JsonObject>().FirstOrDefault(r => DataStore.Text(r["VareNummer"]) == DataStore.Text(row["VareNummer"]) && DataStore.Int(r["FR_Grossist"]) == DataStore.Int(row["FR_Grossist"]));
                if (item == null)
                {
                    item = new JsonObject { ["ID_EgetLager"] = store.OfType<JsonObject>().Select(r => DataStore.Int(r["ID_EgetLager"])).DefaultIfEmpty(0).Max() + 1 };
                    foreach (var column in _store.Columns("EgetLager").Where(c => !c.IsKey && row[c.Name] != null))
                    {
                        item[column.Name] = row[column.Name].DeepClone();
                    }
                    item["Beholdning"] = 0.0;
                    store.Add(item);
                }
                var quantity = DataStore.Number(row["Beholdning"]);
                item["Beholdning"] = movement ? DataStore.Number(item["Beholdning"]) + quantity : quantity;
            }
        }

        /// <summary>
        /// Stores rows the device sent. A row with a negative key is new: it gets the next server
        /// key, and rows referring to it are pointed at it once all tables are in. A known row
        /// sent whole takes the device's values, cleared ones included (the device leaves zero and
        /// empty values out), but not the columns only the office writes; a row sent in part
        /// takes the values sent, and is not added when the server no longer holds its key. A row
        /// whose ChangeFlag tells it was deleted is removed. None is kept when the device's changes
        /// are discarded (Requests.cs LogOn). Of a row the device
        /// last received as <paramref name="received"/> holds it (by key), only the columns the
        /// device changed since are taken: the office's changes to the others stay.
        /// </summary>
        private void Merge(JsonObject company, string name, List<WireRecord> records, JsonObject received = null)
        {
            if (_discardDeviceChanges)
            {
                Discard(name, records);
                return;
            }
            var key = _store.Key(name);
            var rows = DataStore.Rows(company, name, true);
            foreach (var record in records)
            {
                var row = _store.FromRecord(name, record);
                var id = key == null ? 0 : row[key.Name] != null ? DataStore.Int(row[key.Name]) : key.Ordinal == 0 && record.Id == Wire.DefaultCeoidReplacement ? -1 : key.Ordinal == 0 ? record.Id : 0;
                var stored = id > 0 ? rows.OfType<JsonObject>().FirstOrDefault(r => DataStore.Int(r[key.Name]) == id) : null;
                if (DeletedFlags.Contains(DataStore.Int(row["ChangeFlag"])) && _store.Columns(name).Any(c => c.Name == "ChangeFlag"))
                {
                    rows.Remove(stored);
                    continue;
                }
                if (id != 0)
                {
                    row[key.Name] = id;
                }
                if (id < 0)
                {
                    var serverKey = rows.OfType<JsonObject>().Select(r => DataStore.Int(r[key.Name])).DefaultIfEmpty(0).Max() + 1;
                    if (!_newKeys.ContainsKey(name))
                    {
                        _newKeys[name] = new Dictionary<int, int>();
                    }
                    _newKeys[name][id] = serverKey;
                    row[key.Name] = serverKey;
                    if (name == "Ordre" && string.IsNullOrEmpty(DataStore.Text(row["Ordrenummer"])))
                    {
                        row["Ordrenummer"] = serverKey.ToString();
                    }
                }
                else if (id > 0 && stored != null)
                {
                    var full = SentWhole(name, row);
                    var office = OfficeColumns.TryGetValue(name, out var columns) ? columns : new string[0];
                    var taken = Taken(name, stored);
                    var last = received?[id.ToString()] is JsonObject got ? Values(name, got) : null;
                    var sent = Values(name, row);
                    foreach (var column in _store.Columns(name).Where(c => !office.Contains(c.Name) && (row[c.Name] != null || full && stored[c.Name] != null)
                        && (last == null || !Equals(last.GetValueOrDefault(c.Ordinal), sent.GetValueOrDefault(c.Ordinal)))))
                    {
                        stored[column.Name] = row[column.Name]?.DeepClone() ?? DataStore.Zero(column.Type);
                    }
                    FollowUse(company, name, stored, taken);
                    _touched.Add((name, stored));
                    continue;
                }
                else if (key != null && (id == 0 || !SentWhole(name, row)))
                {
                    continue;
                }
                FollowUse(company, name, row, 0);
                rows.Add(row);
                _touched.Add((name, row));
            }
        }

        /// <summary>
        /// What a material line takes from the device's own store: its quantity, when its store
        /// (LagerNr) is that store (StoreUpdateManager.GetDeltaQuantity).
        /// </summary>
        private double Taken(string table, JsonObject line)
        {
            return table == "Materiell" && _storeNumber != 0 && DataStore.Int(line["LagerNr"]) == _storeNumber ? DataStore.Number(line["Antall"]) : 0;
        }

        /// <summary>
        /// The server's own store follows the device's use of it as it follows a store movement:
        /// a new or changed material line lowers it by what the line takes more than before.
        /// </summary>
        private void FollowUse(JsonObject company, string table, JsonObject line, double before)
        {
            var taken = Taken(table, line) - before;
            if (taken != 0)
            {
                UpdateStore(company, "SyncLagerEndring", new[] { new JsonObject { ["VareNummer"] = DataStore.Text(line["Varenummer"]), ["FR_Grossist"] = DataStore.Int(line["FR_Grossist"]),
                    ["Beskrivelse"] = DataStore.Text(line["Beskrivelse"]), ["Enhet"] = DataStore.Text(line["Enhet"]), ["FR_Lager"] = _storeNumber, ["Beholdning"] = -taken } });
            }
        }

        /// <summary>
        /// A row's values as they go on the wire, by column.
        /// </summary>
        private Dictionary<short, object> Values(string table, JsonObject row)
        {
            return _store.ToRecord(table, row).Props.ToDictionary(p => p.FieldId, p => p.Value is byte[] bytes ? Convert.ToBase64String(bytes) : p.Value);
        }

        /// <summary>
        /// Whether the device sent the row with all its values, by the rules it sends rows by
        /// (DatabaseHelper.GetFields): unchanged checklists, locked material and hours lines,
        /// unchanged appointments and quotes and cancelled orders go as a few columns only.
        /// </summary>
        private static bool SentWhole(string table, JsonObject row)
        {
            switch (table)
            {
                case "Ordre":
                    return DataStore.Int(row["Tilstand"]) != 31 && DataStore.Int(row["Tilstand"]) != 32;
                case "SluttReg":
                    return DataStore.Int(row["Endret"]) != 0;
                case "Materiell":
                case "TidAnnet":
                    return DataStore.Int(row["Locked"]) == 0;
                case "Appointment":
                    return DataStore.Int(row["ChangeFlag"]) > 0;
                case "QuoteOrder":
                    return DataStore.Int(row["Changed"]) != 0;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Stores the order tables the device sends. Rows with negative keys are new: each gets the
        /// next server key, rows referring to it are pointed at it, and the device is told of the
        /// change through change-key special records before it gets the rows back. The rows as the
        /// device gets them are kept as the employee's "received" (table, key, row), so that the
        /// next sync tells the device's changes from the office's. The file of each new or changed
        /// Document row (RecordChanged) is asked for and kept as a File row, for "Get" on another
        /// device; the server's row goes back unchanged-marked (RecordChanged 0).
        /// </summary>
        private void ExchangeOrderTables(JsonObject company, JsonObject employee)
        {
            Wire.Write(_stream, Command.GetOrdreDatabases, new byte[0]);
            var tables = Wire.ReadPack(Expect(Command.GetOrdreDatabases));

            foreach (var table in tables)
            {
                var name = _store.TableName(table.Name.StartsWith("ehm") ? table.Name.Substring(3) : table.Name);
                if (name != null && _store.Key(name) != null && table.Records.Count > 0)
                {
                    Merge(company, name, table.Records, employee["received"]?[name] as JsonObject);
                }
            }
            foreach (var (_, document) in _touched.Where(t => t.Table == "Document" && DataStore.Int(t.Row["RecordChanged"]) != 0).ToList())
            {
                if (!string.IsNullOrEmpty(DataStore.Text(document["FilePath"])))
                {
                    KeepFile(company, DataStore.Text(document["FilePath"]));
                }
                document["RecordChanged"] = 0;
            }

            foreach (var (table, row) in _touched)
            {
                foreach (var column in _store.Columns(table).Where(c => !c.IsKey && c.Type == FieldTypes.Int))
                {
                    var parent = ReferencedTable(table, column.Name);
                    var value = DataStore.Int(row[column.Name]);
                    if (parent != null && value < 0 && _newKeys.TryGetValue(parent, out var keys) && keys.TryGetValue(value, out var serverKey))
                    {
                        row[column.Name] = serverKey;
                    }
                }
            }
            foreach (var pair in _newKeys)
            {
                Log($"{pair.Key}: new keys {string.Join(", ", pair.Value.Select(k => k.Key + " -> " + k.Value))}");
            }

            Wire.Write(_stream, Command.OrdreDatabasesReceived, new byte[0]);

            if (OrderTables.Any(n => _newKeys.ContainsKey(n) && _store.Key(n).Ordinal == 0))
            {
                var keyTables = new List<WireTable>();
                foreach (var name in OrderTables.Where(n => _newKeys.ContainsKey(n) && _store.Key(n).Ordinal == 0))
                {
                    var table = new WireTable { Name = "ehm" + name };
                    foreach (var pair in _newKeys[name])
                    {
                        var special = new WireRecord();
                        special.Props.Add(new WireProp { Type = FieldTypes.Int, FieldId = 0, Value = pair.Key });
                        special.Props.Add(new WireProp { Type = FieldTypes.Int, FieldId = Wire.SpecialRecordChangeKey, Value = pair.Value });
                        table.SpecialRecords.Add(special);
                    }
                    keyTables.Add(table);
                }
                Wire.Write(_stream, Command.PutOrdreDatabases, Wire.WritePack(keyTables));
            }

            var finished = new HashSet<int>((DataStore.Rows(company, "Ordre", false) ?? new JsonArray()).OfType<JsonObject>()
                .Where(o => FinishedOrderStates.Contains(DataStore.Int(o["Tilstand"]))).Select(o => DataStore.Int(o["IdOrdre"])));
            var pack = new List<WireTable>();
            var received = new JsonObject();
            foreach (var name in OrderTables)
            {
                var rows = DataStore.Rows(company, name, false);
                if (rows == null || _store.Key(name) == null)
                {
                    continue;
                }
                var table = new WireTable { Name = "ehm" + name, ReplaceRecords = true };
                var got = new JsonObject();
                foreach (var row in rows.OfType<JsonObject>().Where(r => !BelongsTo(name, r, finished)))
                {
                    table.Records.Add(_store.ToRecord(name, row));
                    got[DataStore.Text(row[_store.Key(name).Name]) ?? string.Empty] = row.DeepClone();
                }
                pack.Add(table);
                received[name] = got;
            }
            employee["received"] = received;
            Wire.Write(_stream, Command.PutOrdreDatabases, Wire.WritePack(pack));
        }

        /// <summary>
        /// The company's other tables replace the device's copy; the server's files (File) go
        /// as the client stores them (CeDeleteFile, then CeCreateFile), but for the contents that
        /// wait for the device to ask (a Document row's file, an equipment's picture: Requests.cs
        /// SendDocument).
        /// </summary>
        private void SendCompanyTables(JsonObject company)
        {
            if (!(company["tables"] is JsonObject tables))
            {
                return;
            }
            foreach (var name in _received.Where(SendQueues.Contains))
            {
                Wire.Write(_stream, Command.DeleteDatabase, Wire.Concat("ehm" + name, name));
            }
            foreach (var pair in _logged)
            {
                var status = _store.Columns(pair.Key).First(c => c.Name == "Status");
                var sent = new WireTable { Name = "ehm" + pair.Key };
                sent.Records.AddRange(pair.Value.Select(id => new WireRecord { Id = id, Props = { new WireProp { Type = status.Type, FieldId = status.Ordinal, Value = 1 } } }));
                Wire.Write(_stream, Command.DbPutDatabase, Wire.WriteTable(sent));
            }
            if (_sendStore && DataStore.Rows(company, "EgetLager", false) == null)
            {
                DataStore.Rows(company, "EgetLager", true);
            }
            foreach (var pair in tables)
            {
                var name = _store.TableName(pair.Key);
                if (name == null || name == "Settings" || name == "File" || OrderTables.Contains(name, StringComparer.OrdinalIgnoreCase) || SendQueues.Contains(name) || DeviceLogs.Contains(name) || (name == "EgetLager" && !_sendStore) || !(pair.Value is JsonArray rows))
                {
                    if (name == null)
                    {
                        Log("unknown table " + pair.Key + " not sent");
                    }
                    continue;
                }
                if (name == "Prisliste")
                {
                    // The client never rewrites the price list (TableHeader.Read): it is emptied
                    // first, and sent only when the device has none or asks to replace it.
                    if (DataStore.Int(_device["FinnesPriser"]) != 0 && (DataStore.Int(_device["ErstattPris"]) & ReplacePrices) == 0 && DataStore.Int(_device["TabellerRAS"]) == 0)
                    {
                        continue;
                    }
                    Wire.Write(_stream, Command.DeleteDatabase, Wire.Concat("ehm" + name, name));
                }
                var table = new WireTable { Name = "ehm" + name, Rewrite = true };
                foreach (var row in rows.OfType<JsonObject>())
                {
                    var record = _store.ToRecord(name, name == "Installation" ? WithPicture(company, row) : row);
                    record.Id = 0;
                    table.Records.Add(record);
                }
                Wire.Write(_stream, Command.DbPutDatabase, Wire.WriteTable(table));
            }
            var held = Table(company, "Document").Select(d => DataStore.Text(d["FilePath"])).Concat(Table(company, "Installation").Select(i => DataStore.Text(i["PictureFilePath"])));
            foreach (var file in Table(company, "File").Where(f => !held.Contains(DataStore.Text(f["FilePath"]), StringComparer.OrdinalIgnoreCase)))
            {
                var path = DataStore.Text(file["FilePath"]);
                Wire.Write(_stream, Command.DeleteFile, Wire.CBytes(path));
                SendFile(path, StoredFile(company, path) ?? new byte[0], DateTime.TryParse(DataStore.Text(file["LastWriteTime"]), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var time) ? time : DateTime.UtcNow);
            }
        }

        /// <summary>
        /// An equipment row as the device gets it: a picture the server holds is on the server
        /// (PictureExistsOnServer), and waits there for "Get" (no PictureFilePath) unless the
        /// device has the file (CeGetDirectoryContent of its folder).
        /// </summary>
        private JsonObject WithPicture(JsonObject company, JsonObject installation)
        {
            var path = DataStore.Text(installation["PictureFilePath"]);
            if (string.IsNullOrEmpty(path))
            {
                return installation;
            }
            var row = (JsonObject)installation.DeepClone();
            if (StoredFile(company, path) != null)
            {
                row["PictureExistsOnServer"] = 1;
            }
            var split = path.LastIndexOf('\\');
            Wire.Write(_stream, Command.GetDirectoryContent, Wire.CBytes(path.Substring(0, Math.Max(split, 0)) + "\\*.*"));
            var found = Expect(Command.GetDirectoryContent);
            if (!Enumerable.Range(0, found.Length / FindDataSize).Any(i => Encoding.Unicode.GetString(found, i * FindDataSize + FindDataName, FindDataSize - FindDataName).TrimEnd('\0') == path.Substring(split + 1)))
            {
                row["PictureFilePath"] = string.Empty;
            }
            return row;
        }

        private bool BelongsTo(string table, JsonObject row, HashSet<int> orders)
        {
            if (table == "Ordre")
            {
                return orders.Contains(DataStore.Int(row["IdOrdre"]));
            }
            return _store.Columns(table).Where(c => !c.IsKey).Any(c => ReferencedTable(table, c.Name) == "Ordre" && orders.Contains(DataStore.Int(row[c.Name])));
        }

        /// <summary>
        /// The table a column points at: FR_&lt;Table&gt;, the order references Ordrenummer,
        /// IdOrdre and FR_Order in the order's child tables, and a material line's related
        /// (wastage) and replaced line.
        /// </summary>
        private string ReferencedTable(string table, string column)
        {
            if (string.Equals(table, "Materiell", StringComparison.OrdinalIgnoreCase) && (column.Equals("FR_RelatedMaterial", StringComparison.OrdinalIgnoreCase) || column.Equals("InnstalledReplaceID", StringComparison.OrdinalIgnoreCase)))
            {
                return "Materiell";
            }
            if (!string.Equals(table, "Ordre", StringComparison.OrdinalIgnoreCase)
                && (column.Equals("Ordrenummer", StringComparison.OrdinalIgnoreCase) || column.Equals("IdOrdre", StringComparison.OrdinalIgnoreCase) || column.Equals("FR_Order", StringComparison.OrdinalIgnoreCase)))
            {
                return "Ordre";
            }
            var head = _store.TableNames.FirstOrDefault(t => t.Length < table.Length && table.StartsWith(t, StringComparison.OrdinalIgnoreCase) && string.Equals(_store.Key(t)?.Name, column, StringComparison.OrdinalIgnoreCase));
            if (head != null)
            {
                return head;
            }
            if (column.StartsWith("FR_", StringComparison.OrdinalIgnoreCase))
            {
                var parent = _store.TableName(column.Substring(3));
                return string.Equals(parent, table, StringComparison.OrdinalIgnoreCase) ? null : parent;
            }
            return null;
        }

        private void Log(string text)
        {
            Console.WriteLine($"[{_name}] {text}");
        }
    }

    /// <summary>
    /// The client's opening message: fixed fields, then five offsets to the strings (password,
    /// OEM info, employee GUID, installation GUID, IMEI).
    /// </summary>
    public class InitialMessage
    {
        public InitialMessage(byte[] data)
        {
            ConnectionType = BitConverter.ToInt32(data, 4);
            InstallasjonIdFileTime = BitConverter.ToInt64(data, 8);
            IdKl = BitConverter.ToInt32(data, 36);
            Password = Wire.CString(data, BitConverter.ToInt32(data, 40));
            AnsattGuid = Wire.CString(data, BitConverter.ToInt32(data, 48));
            InstallasjonsGuid = Wire.CString(data, BitConverter.ToInt32(data, 52));
        }

        public int ConnectionType { get; }
        public long InstallasjonIdFileTime { get; }
        public int IdKl { get; }
        public string Password { get; }
        public string AnsattGuid { get; }
        public string InstallasjonsGuid { get; }
    }
}
