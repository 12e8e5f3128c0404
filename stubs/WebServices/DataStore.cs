// The stand-in web servers' data: one JSON file its operator writes (see example-data.json and the README)
// and the servers update.
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace WebServices
{
    public class DataStore
    {
        private readonly string _path;

        public DataStore(string path)
        {
            _path = path;
        }

        public JsonObject Root { get; private set; }

        /// <summary>
        /// Reads the data file again before each call, so each call sees what the operator last wrote.
        /// </summary>
        public void Load()
        {
            Root = JsonNode.Parse(File.ReadAllText(_path)) as JsonObject ?? new JsonObject();
        }

        public void Save()
        {
            File.WriteAllText(_path, Root.ToJsonString(new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }

        public JsonObject Section(string name)
        {
            if (!(Root[name] is JsonObject section))
            {
                Root[name] = section = new JsonObject();
            }
            return section;
        }

        public static JsonArray List(JsonObject parent, string name)
        {
            if (!(parent[name] is JsonArray list))
            {
                parent[name] = list = new JsonArray();
            }
            return list;
        }
    }
}
