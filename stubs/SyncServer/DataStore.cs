// Stands in for the company sync server's database: one JSON data file its operator writes
// (companies, their employees with passwords, Settings values, and the rows of each synced table
// keyed by table name and column name) and the server updates. tables.json gives each synced
// table's columns in the order the client numbers them on the wire, with their wire types.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SyncServer
{
    public class Column
    {
        public string Name { get; set; }
        public short Type { get; set; }
        public short Ordinal { get; set; }
        public bool IsKey { get; set; }
    }

    public class DataStore
    {
        private readonly string _path;
        private readonly Dictionary<string, List<Column>> _tables = new Dictionary<string, List<Column>>(StringComparer.OrdinalIgnoreCase);

        public DataStore(string path)
        {
            _path = path;
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("SyncServer.tables.json"))
            {
                var schema = JsonNode.Parse(stream).AsObject();
                foreach (var table in schema)
                {
                    var columns = table.Value.AsArray().Select((c, i) =>
                    {
                        var parts = c.GetValue<string>().Split(':');
                        return new Column { Name = parts[0], Type = short.Parse(parts[1]), Ordinal = (short)i, IsKey = parts.Length > 2 };
                    }).ToList();
                    _tables[table.Key] = columns;
                }
            }
        }

        public JsonObject Root { get; private set; }

        /// <summary>
        /// Reads the data file again, so each session sees what the operator last wrote.
        /// </summary>
        public void Load()
        {
            Root = JsonNode.Parse(File.ReadAllText(_path)) as JsonObject ?? new JsonObject();
        }

        public List<JsonObject> Companies => Objects(Root, "companies");

        public List<Column> Columns(string table)
        {
            return _tables.TryGetValue(table, out var columns) ? columns : null;
        }

        /// <summary>
        /// The table's primary key column, or null for a table without one.
        /// </summary>
        public Column Key(string table)
        {
            return Columns(table)?.FirstOrDefault(c => c.IsKey);
        }

        public IEnumerable<string> TableNames => _tables.Keys;

        public string TableName(string table)
        {
            return _tables.Keys.FirstOrDefault(k => string.Equals(k, table, StringComparison.OrdinalIgnoreCase));
        }

        public static List<JsonObject> Objects(JsonObject parent, string name)
        {
            return (parent[name] as JsonArray)?.OfType<JsonObject>().ToList() ?? new List<JsonObject>();
        }

        public static JsonArray Rows(JsonObject company, string table, bool create)
        {
            var tables = company["tables"] as JsonObject;
            if (tables == null)
            {
                if (!create)
                {
                    return null;
                }
                company["tables"] = tables = new JsonObject();
            }
            var key = tables.Select(t => t.Key).FirstOrDefault(k => string.Equals(k, table, StringComparison.OrdinalIgnoreCase));
            if (key != null)
            {
                return tables[key] as JsonArray;
            }
            if (!create)
            {
                return null;
            }
            var rows = new JsonArray();
            tables[table] = rows;
            return rows;
        }

        public static string Text(JsonNode node)
        {
            return node is JsonValue value ? value.ToString() : null;
        }

        public static int Int(JsonNode node)
        {
            if (node is JsonValue value)
            {
                if (value.TryGetValue<int>(out var n))
                {
                    return n;
                }
                if (value.TryGetValue<bool>(out var b))
                {
                    return b ? 1 : 0;
                }
                if (value.TryGetValue<double>(out var d))
                {
                    return (int)d;
                }
                if (int.TryParse(value.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var i))
                {
                    return i;
                }
            }
            return 0;
        }

        /// <summary>
        /// The row's columns that the table knows, as wire properties. Number and text columns the
        /// row does not hold go as 0 and "", so the device's row holds no NULL there; dates and
        /// blobs the row does not hold, and values that do not fit their column's type, are left
        /// out.
        /// </summary>
        public WireRecord ToRecord(string table, JsonObject row)
        {
            var columns = Columns(table);
            var record = new WireRecord();
            foreach (var column in columns)
            {
                var node = row.FirstOrDefault(p => string.Equals(p.Key, column.Name, StringComparison.OrdinalIgnoreCase)).Value;
                var value = ToWire(column.Type, node) ?? Empty(column.Type, node);
                if (value != null)
                {
                    record.Props.Add(new WireProp { Type = column.Type, FieldId = column.Ordinal, Value = value });
                }
            }
            record.Id = columns[0].Type == FieldTypes.Int ? Int(row[columns[0].Name]) : 0;
            return record;
        }

        public JsonObject FromRecord(string table, WireRecord record)
        {
            var columns = Columns(table);
            var row = new JsonObject();
            foreach (var prop in record.Props.OrderBy(p => p.FieldId))
            {
                if (prop.FieldId < 0 || prop.FieldId >= columns.Count)
                {
                    continue;
                }
                var name = columns[prop.FieldId].Name;
                row[name] = Node(prop.Value);
            }
            return row;
        }

        public static double Number(JsonNode node)
        {
            return node is JsonValue value && double.TryParse(value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;
        }

        /// <summary>
        /// A cleared value of the type: 0, false or "" (dates and blobs: none).
        /// </summary>
        public static JsonNode Zero(short type)
        {
            var value = Empty(type, null);
            return value == null ? null : Node(value);
        }

        public static JsonNode Node(object value)
        {
            switch (value)
            {
                case int i:
                    return JsonValue.Create(i);
                case bool b:
                    return JsonValue.Create(b);
                case double d:
                    return JsonValue.Create(d);
                case byte[] bytes:
                    return JsonValue.Create(Convert.ToBase64String(bytes));
                default:
                    return JsonValue.Create(value?.ToString());
            }
        }

        private static object Empty(short type, JsonNode node)
        {
            if (node != null)
            {
                return null;
            }
            switch (type)
            {
                case FieldTypes.Int:
                    return 0;
                case FieldTypes.Bool:
                    return false;
                case FieldTypes.Double:
                    return 0.0;
                case FieldTypes.String:
                    return string.Empty;
                default:
                    return null;
            }
        }

        private static object ToWire(short type, JsonNode node)
        {
            if (!(node is JsonValue value))
            {
                return null;
            }
            var text = value.ToString();
            switch (type)
            {
                case FieldTypes.Int:
                    return Int(node);
                case FieldTypes.Bool:
                    return Int(node) != 0 || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
                case FieldTypes.Double:
                    return value.TryGetValue<double>(out var d) ? d : double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : (object)null;
                case FieldTypes.FileTime:
                    if (DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var date) && date.Year >= 1601)
                    {
                        return date.ToFileTimeUtc();
                    }
                    return null;
                case FieldTypes.String:
                    return text;
                case FieldTypes.Blob:
                    try
                    {
                        return Convert.FromBase64String(text);
                    }
                    catch (FormatException)
                    {
                        return null;
                    }
                default:
                    return null;
            }
        }

        public void Save()
        {
            var options = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
            var temp = _path + ".tmp";
            File.WriteAllText(temp, Root.ToJsonString(options));
            File.Move(temp, _path, true);
        }
    }
}
