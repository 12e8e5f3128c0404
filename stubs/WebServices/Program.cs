// Stands in for the outside web servers the app calls: the maps web API (geocoding, reverse geocoding,
// route distance), the travel-log API and the supplier web services (REST stock query, SOAP services).
// Listens on 127.0.0.1 (--port, default 1310; 0 picks a free port) and answers from one JSON data file
// (--data FILE), which it rewrites when a call changes it. With --tls-port N (0 picks a free port) it serves the same
// calls over TLS too, for the https-only supplier services, with a self-signed certificate for 127.0.0.1 and localhost
// it makes at each start and writes as PEM to --cert FILE (default: the data file's name with .pem), the file a
// client trusts by SSL_CERT_FILE.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;

namespace WebServices
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var port = 1310;
            var tlsPort = -1;
            string data = null;
            string cert = null;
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
                else if (args[i] == "--tls-port")
                {
                    tlsPort = int.Parse(args[i + 1]);
                }
                else if (args[i] == "--cert")
                {
                    cert = args[i + 1];
                }
            }
            if (data == null || !File.Exists(data))
            {
                Console.Error.WriteLine("usage: WebServices [--port N] [--tls-port N [--cert FILE]] --data FILE   (FILE: an existing JSON data file, see example-data.json)");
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
            var tls = string.Empty;
            if (tlsPort >= 0)
            {
                cert = Path.GetFullPath(cert ?? Path.ChangeExtension(data, ".pem"));
                var tlsListener = new TcpListener(IPAddress.Loopback, tlsPort);
                tlsListener.Start();
                tls = $"; https on 127.0.0.1:{((IPEndPoint)tlsListener.LocalEndpoint).Port}, certificate {cert}";
                Task.Run(() => Relay(tlsListener, Certificate(cert), port));
            }
            Console.WriteLine($"listening on 127.0.0.1:{port}, data {Path.GetFullPath(data)}{tls}");
            while (true)
            {
                var context = listener.GetContext();
                Task.Run(() => Answer(context, store));
            }
        }

        /// <summary>
        /// A self-signed certificate for 127.0.0.1 and localhost, its PEM written to the given file.
        /// </summary>
        private static X509Certificate2 Certificate(string pem)
        {
            var request = new CertificateRequest("CN=127.0.0.1", ECDsa.Create(ECCurve.NamedCurves.nistP256), HashAlgorithmName.SHA256);
            var names = new SubjectAlternativeNameBuilder();
            names.AddIpAddress(IPAddress.Loopback);
            names.AddDnsName("localhost");
            request.CertificateExtensions.Add(names.Build());
            var certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddYears(1));
            File.WriteAllText(pem, certificate.ExportCertificatePem());
            return certificate;
        }

        /// <summary>
        /// Each TLS connection is decrypted and passed on to the plain listener, so both ports answer the same calls.
        /// </summary>
        private static async Task Relay(TcpListener tlsListener, X509Certificate2 certificate, int port)
        {
            while (true)
            {
                var client = await tlsListener.AcceptTcpClientAsync();
                _ = Task.Run(async () =>
                {
                    using (client)
                    using (var plain = new TcpClient("127.0.0.1", port))
                    using (var tls = new SslStream(client.GetStream()))
                    {
                        try
                        {
                            await tls.AuthenticateAsServerAsync(certificate);
                            await Task.WhenAny(tls.CopyToAsync(plain.GetStream()), plain.GetStream().CopyToAsync(tls));
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine("tls: " + e.Message);
                        }
                    }
                });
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
