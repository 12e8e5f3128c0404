/*
 * Sets up a synced device whose server data plans order 5001 in the calendar and holds one office
 * appointment. The test then drives My tasks to add a task, sync, move it and sync again, reading
 * the task from the server's data file after each sync. At the end it checks the device database
 * and the calendars file the app writes. A second start, after the office appointment is removed
 * from the data file, checks that one more sync takes it off the device and that it does not
 * return to the server.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using NorbeVio.Tests.Droid;
using Xunit;

namespace NorbeVio.Tests.EndToEnd
{
    /// <summary>Jobs 76 and 72: a task added in My tasks reaches the server's data file at the next sync under a server key; moved,
    /// it reaches it again and stays on the device. The device calendar holds it where it was moved, and the office's own
    /// appointment the sync brought, until the office deletes it.</summary>
    public class MyTasksSyncJobTests
    {
        /// <summary>
        /// Runs a local sync from the side menu and returns once the order list with order 5002 is
        /// back.
        /// </summary>
        private static void Sync(HostProcess host)
        {
            host.Type("tap NavigationBarVM.HamburgerCommand");
            host.WaitForPage("view model: MainMenuViewModel");
            host.Type("tap LocalSyncCommand");
            host.WaitForPage("OrderId = 5002");
        }

        /// <summary>
        /// Side-menu item 2 is My tasks. Its label is awaited first, so the tap lands on an open
        /// menu.
        /// </summary>
        private static void OpenMyTasks(HostProcess host)
        {
            host.Type("tap NavigationBarVM.HamburgerCommand");
            host.WaitForPage("LargeText = \"My tasks\"");
            host.Type("tap Items[2].ItemTappedCommand");
            host.WaitForPage("view model: MyTasksListViewModel");
        }

        /// <summary>
        /// Exactly one server appointment may carry the test task's subject, so a move that added a
        /// row instead of changing one fails here.
        /// </summary>
        private static JsonNode ServerTask(SyncedDevice device) => Assert.Single(JsonNode.Parse(File.ReadAllText(device.ServerData))["companies"][0]["tables"]["Appointment"].AsArray(), a => (string)a["Subject"] == "Befaring Hansen");

        [Fact]
        public void AnAddedAndAMovedTaskReachTheServerAndStay()
        {
            // The office plans order 5001 in the calendar and gives purchase-order rights; the resource planner licence (a
            // Rettigheter bit the company's rights leave as the device has it) by the test's own call.
            using (var device = new SyncedDevice(tables: t =>
            {
                t["Ordre"][0]["ShowIncalendar"] = 1;
                t.Parent["settings"]["Rettigheter"] = 16;
                // Office appointment 9001 is on 17 December with FR_Ordre 0. It must reach the
                // device calendar and later leave the device.
                t["Appointment"] = JsonNode.Parse(@"[ { ""ID_Appointment"": 9001, ""FR_Ansatt"": 101, ""FR_Ordre"": 0, ""Subject"": ""Kontormøte"", ""StartDate"": ""2026-12-17 08:00:00"", ""FinishDate"": ""2026-12-17 09:00:00"" } ]");
            }))
            {
                // Sets the 65536 bit in the device's own Settings and leaves the other bits as
                // they are.
                device.Sql("UPDATE Settings SET Rettigheter = Rettigheter | 65536");
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5002");
                    OpenMyTasks(host);
                    host.Type("tap AddItemCommand");
                    host.WaitForPage("view model: MyTaskFormViewModel");
                    host.Type("set Subject Befaring Hansen");
                    host.Type("set StartDate 2026-12-15 08:00");
                    host.Type("set FinishDate 2026-12-15 10:00");
                    host.Type("tap SelectOrderCommand");
                    host.WaitForPage("OrderId = 5001");
                    host.Type("tap ItemTappedCommand Items[0]");
                    host.WaitForPage("SelectedOrderName = \"5001 - Hansen Bygg AS\"");
                    host.Type("tap OkCommand");
                    host.WaitForPage("SubjectAndLocation = \"Befaring Hansen\"");
                    Sync(host);

                    var task = ServerTask(device);
                    Assert.Equal(("Befaring Hansen", 5001, "2026-12-15 08:00:00"), ((string)task["Subject"], (int)task["FR_Ordre"], (string)task["StartDate"]));
                    var id = (int)task["ID_Appointment"];
                    // The new task gets a positive key on the server, and the move must keep that
                    // same key.
                    Assert.True(id > 0);

                    OpenMyTasks(host);
                    var tasks = host.WaitForPage("SubjectAndLocation = \"Befaring Hansen\"");
                    // The task's position is read from the page, so the tap hits it wherever the
                    // list sorts it.
                    host.Type($"tap ItemTappedCommand Items[{Regex.Match(tasks, @"\[(\d+)\] [^\n]*SubjectAndLocation = ""Befaring Hansen""").Groups[1].Value}]");
                    host.WaitForPage("Subject = \"Befaring Hansen\"");
                    // Finish is set before start so the finish stays after the start at each step.
                    // 10:00 on 15 December becomes 12:00 on 16 December, then the start moves from
                    // 08:00 on the 15th to 09:00 on the 16th.
                    host.Type("set FinishDate 2026-12-16 12:00");
                    host.Type("set StartDate 2026-12-16 09:00");
                    host.Type("tap OkCommand");
                    host.WaitForPage("FormatterDateRange");
                    Sync(host);
                    var calendar = Path.Combine(device.Data, "calendars.json");
                    // Polls the calendars file up to 100 times, 200 ms apart (about 20 seconds),
                    // until it holds the moved start. The host is quit either way, and the asserts
                    // below fail if the start never came.
                    for (var i = 0; i < 100 && !(File.Exists(calendar) && File.ReadAllText(calendar).Contains("2026-12-16T09:00:00")); i++)
                    {
                        System.Threading.Thread.Sleep(200);
                    }
                    host.Quit();
                    // Events from every calendar are merged, so the checks do not depend on which
                    // calendar holds them.
                    var events = JsonNode.Parse(File.ReadAllText(calendar))["Events"].AsObject().SelectMany(c => c.Value.AsArray()).ToList();
                    // The task's event is matched by a name that starts with its subject, and it
                    // must start at the moved time.
                    Assert.Equal("2026-12-16T09:00:00", (string)Assert.Single(events, e => ((string)e["Name"]).StartsWith("Befaring Hansen"))["Start"]);
                    Assert.Equal("2026-12-17T08:00:00", (string)Assert.Single(events, e => (string)e["Name"] == "Kontormøte")["Start"]);

                    task = ServerTask(device);
                    Assert.Equal((id, "2026-12-16 09:00:00", "2026-12-16 12:00:00"), ((int)task["ID_Appointment"], (string)task["StartDate"], (string)task["FinishDate"]));
                    // The device row must keep the moved start with ChangeFlag 0; both are read in
                    // one query as one joined text.
                    Assert.Equal("2026-12-16 09:00:00|0", device.Scalar<string>("SELECT StartDate || '|' || ChangeFlag FROM Appointment WHERE ID_Appointment = ?", id));
                }

                // The office deletes its appointment: the next sync takes it off the device, and it stays off the server.
                var data = JsonNode.Parse(File.ReadAllText(device.ServerData));
                var appointments = data["companies"][0]["tables"]["Appointment"].AsArray();
                // Removes the office appointment from the server data file while no host runs.
                appointments.Remove(appointments.Single(a => (string)a["Subject"] == "Kontormøte"));
                File.WriteAllText(device.ServerData, data.ToJsonString());
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5002");
                    OpenMyTasks(host);
                    Sync(host);
                    OpenMyTasks(host);
                    Assert.DoesNotContain("MyTaskId = 9001", host.WaitForPage("SubjectAndLocation = \"Befaring Hansen\""));
                    Assert.True(host.Quit());
                }
                // After the sync the appointment is gone from the device database and has not come
                // back into the server data file.
                Assert.Equal(0, device.Scalar<int>("SELECT COUNT(*) FROM Appointment WHERE ID_Appointment = 9001"));
                Assert.DoesNotContain(JsonNode.Parse(File.ReadAllText(device.ServerData))["companies"][0]["tables"]["Appointment"].AsArray(), a => (int)a["ID_Appointment"] == 9001);
            }
        }
    }
}
