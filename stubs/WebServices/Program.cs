// Stands in for the outside web servers the app calls: the maps web API (geocoding, reverse geocoding,
// route distance), the travel-log API and the supplier web services (REST stock query, SOAP services).
// Listens on 127.0.0.1 (--port, default 1310; 0 picks a free port) and answers from one JSON data file
// (--data FILE), which it rewrites when a call changes it.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace WebServices
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var port = 1310;
            string data = null;
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port")
                {
                    port = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--data")
                {
                    data = args[i + 1];
                }
            }
            if (data == null || !File.Exists(data))
            {
                Console.Error.WriteLine("usage: WebServices [--port N] --data FILE   (FILE: an existing JSON data file, see example-data.json)");
                return 2;
            }
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }

            var store = new DataStore(data);
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            Console.WriteLine($"listening on 127.0.0.1:{port}, data {Path.GetFullPath(data)}");
            while (true)
            {
                var context = listener.GetContext();
                Task.Run(() => Answer(context, store));
            }
        }

        private static void Answer(HttpListenerContext context, DataStore store)
        {
            var request = context.Request;
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            Reply reply;
            try
            {
                lock (store)
                {
                    store.Load();
                    var path = request.Url.AbsolutePath;
                    reply = path.StartsWith("/maps/api/") ? Maps.Answer(store, path.Substring("/maps/api/".Length), request.QueryString)
                        : path.StartsWith("/v1.9/") ? TravelLog.Answer(store, request, body)
                        : Suppliers.Answer(store, request, body);
                    if (reply.Changed)
                    {
                        store.Save();
                    }
                }
            }
            catch (Exception e)
            {
                reply = new Reply(500, "text/plain", e.Message);
            }
            Console.WriteLine($"{request.HttpMethod} {request.Url.PathAndQuery} -> {reply.Status}");
            var bytes = Encoding.UTF8.GetBytes(reply.Body ?? string.Empty);
            context.Response.StatusCode = reply.Status;
            context.Response.ContentType = reply.ContentType + "; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    public class Reply
    {
        public Reply(int status, string contentType, string body, bool changed = false)
        {
            Status = status;
            ContentType = contentType;
            Body = body;
            Changed = changed;
        }

        public int Status { get; }
        public string ContentType { get; }
        public string Body { get; }
        public bool Changed { get; }

        public static Reply Json(System.Text.Json.Nodes.JsonNode node, int status = 200, bool changed = false) =>
            new Reply(status, "application/json", node?.ToJsonString() ?? "null", changed);
    }
}
