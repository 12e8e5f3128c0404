using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using NorbeVio.Tests.Droid;
using SQLite;
using Xunit;

namespace NorbeVio.Tests.EndToEnd
{
    /// <summary>
    /// A device as a job test finds it: the sync server stand-in running on a copy of example-data.json, a fresh install
    /// synced against it from the start command (as FirstSyncTests does), and then licensed by the test's own call on the
    /// app's database. <see cref="Start"/> runs the start command again on that device.
    /// </summary>
    public sealed class SyncedDevice : IDisposable
    {
        /// <summary>Store, map, service, several employees' hours, circuit list and travel log; no continuous timers.</summary>
        public const int AllModulesButTimers = 0x1 | 0x4 | 0x20 | 0x40 | 0x80 | 0x100;

        private readonly Process _server;
        private readonly int _lisensInfo;

        /// <param name="tables">Changes the server's tables (company 0 of the copy) before the server starts.</param>
        public SyncedDevice(int lisensInfo = AllModulesButTimers, Action<JsonObject> tables = null)
        {
            Folder = Path.Combine(Path.GetTempPath(), "norbevio-job-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            ServerData = Path.Combine(Folder, "server.json");
            File.Copy(Path.Combine(AppContext.BaseDirectory, "example-data.json"), ServerData);
            if (tables != null)
            {
                var data = JsonNode.Parse(File.ReadAllText(ServerData));
                tables((JsonObject)data["companies"][0]["tables"]);
                File.WriteAllText(ServerData, data.ToJsonString());
            }
            _server = Process.Start(new ProcessStartInfo("dotnet")
            {
                ArgumentList = { Path.Combine(AppContext.BaseDirectory, "SyncServer.dll"), "--port", "0", "--data", ServerData },
                RedirectStandardOutput = true,
                UseShellExecute = false,
            });
            Port = int.Parse(Regex.Match(_server.StandardOutput.ReadLine() ?? "", @"127\.0\.0\.1:(\d+)").Groups[1].Value);
            _ = _server.StandardOutput.ReadToEndAsync();

            Data = Path.Combine(Folder, "device");
            _lisensInfo = lisensInfo;
            Install(false);
        }

        /// <summary>Another device of the same employee: a fresh install in its own data folder against this device's server,
        /// synced (the employee is on this device, which the first sync asks about) and licensed.</summary>
        public SyncedDevice SecondDevice() => new SyncedDevice(this);

        private SyncedDevice(SyncedDevice first)
        {
            Folder = first.Folder;
            ServerData = first.ServerData;
            Port = first.Port;
            Data = Path.Combine(Folder, "device2");
            _lisensInfo = first._lisensInfo;
            Install(true);
        }

        /// <summary>A fresh install on the data folder, synced from the start command and licensed; <paramref name="again"/>: the
        /// employee is on the device installed before, which the first sync asks about.</summary>
        private void Install(bool again)
        {
            using (var host = new HostProcess(Data, "view", $"handyman://settings?syncaddress=127.0.0.1&port={Port}"))
            {
                host.WaitForPage("UpgradeFinished = True");
                host.Type("tap RightButtonCommand");
                host.WaitForPage("[0] Norbe Elektro AS");
                host.Type("tap OkCommand");
                host.WaitForPage("[0] Ola Nordmann");
                host.Type("set Password ola123");
                host.Type("tap OkCommand");
                if (again)
                {
                    var page = host.WaitForPage("Ola Nordmann is logged on from another device.");
                    Assert.Contains("If you continue, the other device will be logged out.", page);
                    host.Type("tap MessagePanelOkCommand");
                }
                host.WaitForPage("OrderId = 5002");
                host.Quit();
            }
            Sql("UPDATE Settings SET IdKl = ?, LisensInfo = ?", 1, _lisensInfo);
        }

        /// <summary>The app removed and installed again: a fresh install synced and licensed as the first.</summary>
        public void Reinstall()
        {
            Directory.Delete(Data, true);
            Install(true);
        }

        public string Folder { get; }

        /// <summary>The device's data folder (the start command's --data).</summary>
        public string Data { get; }

        /// <summary>The sync server stand-in's data file; it is rewritten after each sync.</summary>
        public string ServerData { get; }

        public int Port { get; }

        public string Database => Path.Combine(Data, "databases", "Handyman.sqlite");

        /// <summary>The start command on this device, with the intent given (main by default).</summary>
        public HostProcess Start(params string[] intent) => new HostProcess(Data, intent);

        /// <summary>The test's own call on the app's database.</summary>
        public int Sql(string sql, params object[] args)
        {
            using (var database = new SQLiteConnection(Database))
            {
                return database.Execute(sql, args);
            }
        }

        public T Scalar<T>(string sql, params object[] args)
        {
            using (var database = new SQLiteConnection(Database))
            {
                return database.ExecuteScalar<T>(sql, args);
            }
        }

        /// <summary>On the continuous-timer start page: starts the day, then a work timer on order 5001.</summary>
        public static void StartDayWorkingOn5001(HostProcess host)
        {
            host.WaitForPage("view model: DayNotStartedViewModel");
            host.Type("tap StartDayCommand");
            host.WaitForPage("DoActionText = \"Start Day\"");
            host.Type("set SelectedNextAction NextActionsList[0]");
            host.Type("tap DoActionCommand");
            host.WaitForPage("view model: StartTimerViewModel");
            host.Type("tap SelectOrderCommand");
            host.WaitForPage("IsPickerMode = True");
            host.Type("tap ItemTappedCommand Items[0]");
            host.WaitForPage("SelectedOrderName = \"5001 - Hansen Bygg AS\"");
            host.Type("set SelectedSalaryCode SalaryCodes[0]");
            host.Type("tap StartTimerCommand");
            host.WaitForPage("view model: TimersViewModel");
        }

        /// <summary>On the order list: opens order 5001's checklists and adds the checklist of that template ("Sluttkontroll elektro").</summary>
        public static void AddChecklistOn5001(HostProcess host, string template = "Sluttkontroll elektro")
        {
            host.WaitForPage("OrderId = 5002");
            host.Type("tap ItemTappedCommand Items[0]");
            host.WaitForPage("[2] MenuItemViewModel { LargeText = \"Checklists\"");
            host.Type("tap MenuItemTappedCommand Items[2]");
            host.WaitForPage("view model: ChecklistListViewModel");
            host.Type("tap AddNewCommand");
            var label = "Name = \"" + template + "\"";
            host.Type("tap ItemTappedCommand Items" + Regex.Match(host.WaitForPage(label), @"(\[\d+\]) ChecklistAddItemTemplateViewModel \{ Id = \d+, " + Regex.Escape(label)).Groups[1].Value);
        }

        /// <summary>On a checklist's content: answers its first point Yes and its second (a value) 230.</summary>
        public static void AnswerYesAnd230(HostProcess host)
        {
            host.Type("tap Items[0].ChangeStateCommand");
            host.WaitForPage("Description = \"Yes\"");
            host.Type("tap Items[1].ChangeStateCommand");
            host.WaitForPage("view model: ValuePickerViewModel");
            host.Type("set ValueString 230");
            host.Type("tap SetCommand");
        }

        public void Dispose()
        {
            if (_server == null)
            {
                return;
            }
            if (!_server.HasExited)
            {
                _server.Kill();
            }
            _server.Dispose();
        }
    }
}
