/*
 * Runs AndroidHost.dll under dotnet as a separate process, writes command lines to its standard
 * input and collects its standard output. Output lines arrive on a background event and are
 * appended to one buffer, and every read and write of that buffer is under a lock on it.
 * WaitForPage types "page" repeatedly and looks only at output printed after each request. Quit
 * types "quit" and waits for exit, and Dispose kills the process if it is still running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

namespace NorbeVio.Tests.Droid
{
    /// <summary>
    /// The start command as a user runs it (dotnet AndroidHost.dll --data DIR [intent]) in its own process, driven by typed lines.
    /// </summary>
    public sealed class HostProcess : IDisposable
    {
        private readonly Process _process;
        /// <summary>
        /// Shared between the output event thread and the test thread, so it is touched only under
        /// a lock on itself.
        /// </summary>
        private readonly StringBuilder _output = new StringBuilder();

        public HostProcess(string dataFolder, params string[] intent)
        {
            // ArgumentList passes each argument separately, so a data folder path with spaces
            // needs no quoting. Intent words are appended after --data and its folder.
            var start = new ProcessStartInfo("dotnet")
            {
                ArgumentList = { Path.Combine(AppContext.BaseDirectory, "AndroidHost.dll"), "--data", dataFolder },
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            foreach (var word in intent)
            {
                start.ArgumentList.Add(word);
            }
            _process = Process.Start(start);
            // The handler is attached before BeginOutputReadLine so no early line is missed. At
            // end of stream e.Data is null, and AppendLine(null) adds just a line break.
            _process.OutputDataReceived += (_, e) =>
            {
                lock (_output) _output.AppendLine(e.Data);
            };
            _process.BeginOutputReadLine();
        }

        public string Output
        {
            get { lock (_output) return _output.ToString(); }
        }

        public void Type(string line) => _process.StandardInput.WriteLine(line);

        /// <summary>Types `page` until what it prints contains <paramref name="text"/>; returns that print.</summary>
        public string WaitForPage(string text, int seconds = 120)
        {
            // With the default 120 seconds and a 500 ms pause per try, this makes at most about
            // 240 page requests.
            var end = DateTime.UtcNow.AddSeconds(seconds);
            string page;
            do
            {
                int before;
                // The current length is recorded before typing, so only what this "page" request
                // prints is searched.
                lock (_output) before = _output.Length;
                Type("page");
                Thread.Sleep(500);
                lock (_output) page = _output.ToString(before, _output.Length - before);
                if (page.Contains(text))
                {
                    return page;
                }
            }
            while (DateTime.UtcNow < end && !_process.HasExited);
            // Assert.Fail throws, so the return below never runs. The failure message includes the
            // last page and all output.
            Assert.Fail("no page showed \"" + text + "\"; last:\n" + page + "\nall output:\n" + Output);
            return null;
        }

        public bool Quit()
        {
            Type("quit");
            // Waits up to 30 seconds and returns false if the host has not exited by then.
            return _process.WaitForExit(30000);
        }

        public void Dispose()
        {
            if (!_process.HasExited)
            {
                // Kill(true) ends the whole process tree, not just the dotnet process.
                _process.Kill(true);
            }
            _process.Dispose();
        }
    }
}
