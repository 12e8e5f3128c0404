// Stands in for the company sync server's handling of one device connection, the server side of
// the session that 007_NorbeVioSync/src/SyncClient.cs answers: registration (company, employee,
// password), the Settings row, the order tables both ways with server keys for new rows, the
// company's other tables, and the final message. It grants no licence: the Settings row it sends
// keeps the device's own IdKl and LisensInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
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

        private const string CompanyListMarker = "--T-";
        private const string InvalidPasswordMessage = "3";

        private readonly TcpClient _client;
        private readonly DataStore _store;
        private readonly string _name;
        private NetworkStream _stream;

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
                            ExchangeOrderTables(company);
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

            if (company["settings"] is JsonObject settings)
            {
                foreach (var setting in settings.Where(s => !LicenceFields.Contains(s.Key, StringComparer.OrdinalIgnoreCase)))
                {
                    row[setting.Key] = setting.Value?.DeepClone();
                }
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

            var record = _store.ToRecord("Settings", row);
            record.Id = 0;
            var table = new WireTable { Name = "ehmSettings", Rewrite = true };
            table.Records.Add(record);
            Wire.Write(_stream, Command.DbPutDatabase, Wire.WriteTable(table));
        }

        /// <summary>
        /// Stores the order tables the device sends. Rows with negative keys are new: each gets the
        /// next server key, rows referring to it are pointed at it, and the device is told of the
        /// change through change-key special records before it gets the rows back.
        /// </summary>
        private void ExchangeOrderTables(JsonObject company)
        {
            Wire.Write(_stream, Command.GetOrdreDatabases, new byte[0]);
            var tables = Wire.ReadPack(Expect(Command.GetOrdreDatabases));

            var newKeys = new Dictionary<string, Dictionary<int, int>>(StringComparer.OrdinalIgnoreCase);
            var touched = new List<(string Table, JsonObject Row)>();
            foreach (var table in tables)
            {
                var name = _store.TableName(table.Name.StartsWith("ehm") ? table.Name.Substring(3) : table.Name);
                var key = name == null ? null : _store.Key(name);
                if (key == null || table.Records.Count == 0)
                {
                    continue;
                }
                var rows = DataStore.Rows(company, name, true);
                foreach (var record in table.Records)
                {
                    var row = _store.FromRecord(name, record);
                    var id = row[key.Name] != null ? DataStore.Int(row[key.Name]) : key.Ordinal == 0 && record.Id == Wire.DefaultCeoidReplacement ? -1 : key.Ordinal == 0 ? record.Id : 0;
                    if (id < 0)
                    {
                        var serverKey = rows.OfType<JsonObject>().Select(r => DataStore.Int(r[key.Name])).DefaultIfEmpty(0).Max() + 1;
                        if (!newKeys.ContainsKey(name))
                        {
                            newKeys[name] = new Dictionary<int, int>();
                        }
                        newKeys[name][id] = serverKey;
                        row[key.Name] = serverKey;
                        if (name == "Ordre" && string.IsNullOrEmpty(DataStore.Text(row["Ordrenummer"])))
                        {
                            row["Ordrenummer"] = serverKey.ToString();
                        }
                        rows.Add(row);
                        touched.Add((name, row));
                    }
                    else if (id > 0)
                    {
                        var stored = rows.OfType<JsonObject>().FirstOrDefault(r => DataStore.Int(r[key.Name]) == id);
                        if (stored == null)
                        {
                            row[key.Name] = id;
                            rows.Add(row);
                            stored = row;
                        }
                        else
                        {
                            foreach (var field in row.ToList())
                            {
                                stored[field.Key] = field.Value?.DeepClone();
                            }
                        }
                        touched.Add((name, stored));
                    }
                }
            }

            foreach (var (table, row) in touched)
            {
                foreach (var column in _store.Columns(table).Where(c => !c.IsKey && c.Type == FieldTypes.Int))
                {
                    var parent = ReferencedTable(table, column.Name);
                    var value = DataStore.Int(row[column.Name]);
                    if (parent != null && value < 0 && newKeys.TryGetValue(parent, out var keys) && keys.TryGetValue(value, out var serverKey))
                    {
                        row[column.Name] = serverKey;
                    }
                }
            }
            foreach (var pair in newKeys)
            {
                Log($"{pair.Key}: new keys {string.Join(", ", pair.Value.Select(k => k.Key + " -> " + k.Value))}");
            }

            Wire.Write(_stream, Command.OrdreDatabasesReceived, new byte[0]);

            if (newKeys.Keys.Any(n => _store.Key(n).Ordinal == 0))
            {
                var keyTables = new List<WireTable>();
                foreach (var name in OrderTables.Where(n => newKeys.ContainsKey(n) && _store.Key(n).Ordinal == 0))
                {
                    var table = new WireTable { Name = "ehm" + name };
                    foreach (var pair in newKeys[name])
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
            foreach (var name in OrderTables)
            {
                var rows = DataStore.Rows(company, name, false);
                if (rows == null || _store.Key(name) == null)
                {
                    continue;
                }
                var table = new WireTable { Name = "ehm" + name, ReplaceRecords = true };
                foreach (var row in rows.OfType<JsonObject>().Where(r => !BelongsTo(name, r, finished)))
                {
                    table.Records.Add(_store.ToRecord(name, row));
                }
                pack.Add(table);
            }
            Wire.Write(_stream, Command.PutOrdreDatabases, Wire.WritePack(pack));
        }

        /// <summary>
        /// The company's other tables replace the device's copy.
        /// </summary>
        private void SendCompanyTables(JsonObject company)
        {
            if (!(company["tables"] is JsonObject tables))
            {
                return;
            }
            foreach (var pair in tables)
            {
                var name = _store.TableName(pair.Key);
                if (name == null || name == "Settings" || OrderTables.Contains(name, StringComparer.OrdinalIgnoreCase) || !(pair.Value is JsonArray rows))
                {
                    if (name == null)
                    {
                        Log("unknown table " + pair.Key + " not sent");
                    }
                    continue;
                }
                var table = new WireTable { Name = "ehm" + name, Rewrite = true };
                foreach (var row in rows.OfType<JsonObject>())
                {
                    var record = _store.ToRecord(name, row);
                    record.Id = 0;
                    table.Records.Add(record);
                }
                Wire.Write(_stream, Command.DbPutDatabase, Wire.WriteTable(table));
            }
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
        /// The table a column points at: FR_&lt;Table&gt;, and the order references Ordrenummer,
        /// IdOrdre and FR_Order in the order's child tables.
        /// </summary>
        private string ReferencedTable(string table, string column)
        {
            if (!string.Equals(table, "Ordre", StringComparison.OrdinalIgnoreCase)
                && (column.Equals("Ordrenummer", StringComparison.OrdinalIgnoreCase) || column.Equals("IdOrdre", StringComparison.OrdinalIgnoreCase) || column.Equals("FR_Order", StringComparison.OrdinalIgnoreCase)))
            {
                return "Ordre";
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
