// Stands in for the company sync server the app's Sync part (007_NorbeVioSync) connects to:
// listens on 127.0.0.1 (--port, default 1300) and keeps its data in one JSON file (--data FILE).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace SyncServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var port = 1300;
            string data = null;
            // Arguments are read in pairs, so an unknown flag skips its value too and a trailing
            // flag without a value is ignored.
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port")
                {
                    // A non-numeric port makes int.Parse throw instead of printing the usage
                    // message; port 0 lets the system pick a free port, which the listening line
                    // prints.
                    port = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--data")
                {
                    data = args[i + 1];
                }
            }
            if (data == null || !File.Exists(data))
            {
                Console.Error.WriteLine("usage: SyncServer [--port N] --data FILE   (FILE: an existing JSON data file, see example-data.json)");
                return 2;
            }

            var store = new DataStore(data);
            // Loading once here makes a bad data file fail before listening; each session reloads
            // it under the store lock.
            store.Load();
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine($"listening on 127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}, data {Path.GetFullPath(data)}");
            while (true)
            {
                var client = listener.AcceptTcpClient();
                // Each connection runs on the thread pool and shares the one store, which sessions
                // lock themselves; the loop never ends, so Main only returns on bad arguments.
                Task.Run(() => new SyncSession(client, store).Run());
            }
        }
    }
}
