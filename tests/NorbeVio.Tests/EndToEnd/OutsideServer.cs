using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;

namespace NorbeVio.Tests.EndToEnd
{
    /// <summary>
    /// A replacement for an outside server, started on a free port of 127.0.0.1 as the README starts it: the web-services
    /// stand-in on a copy of its example data, or Debian's FTP (python3-pyftpdlib) or SMTP (python3-aiosmtpd) server.
    /// Environment values set through <see cref="Point"/> reach the host processes started afterwards, and are cleared again.
    /// </summary>
    public sealed class OutsideServer : IDisposable
    {
        private readonly Process _process;
        private readonly System.Collections.Generic.List<string> _variables = new System.Collections.Generic.List<string>();

        private OutsideServer(ProcessStartInfo start, int port)
        {
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            start.UseShellExecute = false;
            _process = Process.Start(start);
            if (port == 0)
            {
                var started = _process.StandardOutput.ReadLine() ?? "";
                port = int.Parse(Regex.Match(started, @"127\.0\.0\.1:(\d+)").Groups[1].Value);
                TlsPort = int.Parse("0" + Regex.Match(started, @"https on 127\.0\.0\.1:(\d+)").Groups[1].Value);
            }
            _ = _process.StandardOutput.ReadToEndAsync();
            _ = _process.StandardError.ReadToEndAsync();
            Port = port;
            for (var tries = 0; !Answers(port) && tries < 100; tries++)
            {
                Thread.Sleep(100);
            }
        }

        public int Port { get; }

        /// <summary>The web-services stand-in's TLS port; its certificate is the data file's name with .pem.</summary>
        public int TlsPort { get; }

        /// <summary>The data file the web-services stand-in reads and rewrites.</summary>
        public string Data { get; private set; }

        public static OutsideServer WebServices(string folder)
        {
            var data = Path.Combine(folder, "web-services.json");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "web-services-data.json"), data);
            return new OutsideServer(new ProcessStartInfo("dotnet")
            {
                ArgumentList = { Path.Combine(AppContext.BaseDirectory, "WebServices.dll"), "--port", "0", "--tls-port", "0", "--data", data }
            }, 0) { Data = data };
        }

        public static OutsideServer Ftp(string folder, string user, string password)
        {
            Directory.CreateDirectory(folder);
            var port = FreePort();
            return new OutsideServer(new ProcessStartInfo("/usr/bin/python3")
            {
                ArgumentList = { "-m", "pyftpdlib", "-i", "127.0.0.1", "-p", port.ToString(), "-w", "-d", folder, "-u", user, "-P", password }
            }, port);
        }

        public static OutsideServer Smtp(string mailFolder)
        {
            var port = FreePort();
            return new OutsideServer(new ProcessStartInfo("/usr/bin/python3")
            {
                ArgumentList = { "-m", "aiosmtpd", "-n", "-l", "127.0.0.1:" + port, "-c", "aiosmtpd.handlers.Mailbox", mailFolder }
            }, port);
        }

        /// <summary>Sets an environment value for the host processes this test starts.</summary>
        public OutsideServer Point(string variable, string value)
        {
            Environment.SetEnvironmentVariable(variable, value);
            _variables.Add(variable);
            return this;
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static bool Answers(int port)
        {
            try
            {
                using (new TcpClient("127.0.0.1", port))
                {
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        public void Dispose()
        {
            foreach (var variable in _variables)
            {
                Environment.SetEnvironmentVariable(variable, null);
            }
            if (!_process.HasExited)
            {
                _process.Kill();
            }
            _process.Dispose();
        }
    }
}
