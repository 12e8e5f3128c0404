/*
 * End-to-end tests that start the app through the host, drive it with typed commands, and then
 * read the report files it writes into the emulated device's data folder. Each test seeds server
 * tables or device SQL, then walks the menus with TapMenu, OpenOrder and Index, which read row
 * positions out of the page dump instead of assuming them. A test waits for ReportUrlWebViewSource
 * before calling HtmlShowingItsXml, which checks that the HTML holds every value of the matching
 * XML. PdfText flattens a mailed or uploaded PDF so its text can be searched. ServerQuote polls
 * and edits the server's JSON data file while the app runs, so a test can wait for the server to
 * reach a quote state.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using NorbeVio.Tests.Droid;
using UglyToad.PdfPig;
using Xunit;

namespace NorbeVio.Tests.EndToEnd
{
    /// <summary>
    /// The reports from the start command, one test a report kind or a few together: each report's XML turned by its
    /// built-in xslt into HTML that shows the XML's values (order and hours summary, service, checklist, multiple-devices,
    /// circuit list, timers, purchase order and quote reports), and Email on a report handing the PDF of that HTML to the
    /// mail request.
    /// </summary>
    public class ReportTests
    {
        /// <summary>
        /// Each report kind writes a pair of files into this folder, name_report.xml and
        /// name_report.html, and the helpers build both paths from the same name; for example
        /// "timers" gives timers_report.xml and timers_report.html.
        /// </summary>
        private static string Reports(SyncedDevice device) =>
            Path.Combine(device.Data, "sdcard", "Android", "data", "com.norvidex.handyman", "files", "reports");

        /// <summary>Every value the report's XML carries outside its settings and labels stands in its HTML, but those the user hid.</summary>
        private static string HtmlShowingItsXml(SyncedDevice device, string report, Func<string, bool> hidden = null)
        {
            // Both files are read as they stand on disk at the moment of the call, so callers
            // first wait for ReportUrlWebViewSource on the page.
            var xml = XDocument.Load(Path.Combine(Reports(device), report + "_report.xml"));
            // HTML entities are decoded so that a value such as "A & B", stored as &amp; in the
            // HTML, compares equal to the XML text.
            var html = WebUtility.HtmlDecode(File.ReadAllText(Path.Combine(Reports(device), report + "_report.html")));
            // Only elements named Settings or Labels are left out of the walk; their child
            // elements are still visited. Each other element gives its attribute values, minus
            // those whose local name the hidden predicate accepts, plus its own text when it has
            // no child elements. An element with children gives "" instead, so its joined child
            // text is never checked as one value. Values are trimmed and blanks skipped. For
            // example, <Line Price="2450">Demontering</Line> checked with name =>
            // name.Contains("Price") only checks "Demontering".
            foreach (var value in xml.Root.Descendants().Where(e => e.Name != "Settings" && e.Name != "Labels")
                         .SelectMany(e => e.Attributes().Where(a => hidden == null || !hidden(a.Name.LocalName)).Select(a => a.Value).Append(e.HasElements ? "" : e.Value)).Select(v => v.Trim()).Where(v => v != ""))
            {
                // This is a plain substring search, so a short value such as "0" also matches
                // inside any longer number in the page.
                Assert.Contains(value, html);
            }
            // The decoded HTML is returned so the test can make its own extra checks on it.
            return html;
        }

        private static string PdfText(string path)
        {
            using (var pdf = PdfDocument.Open(path))
            {
                // Words are joined by single spaces within a page, and pages are joined the same
                // way. A phrase such as "Sikringsskap 24 moduler" is therefore found whenever its
                // words come out in order, whatever spacing or line breaks the PDF has.
                return string.Join(" ", pdf.GetPages().Select(p => string.Join(" ", p.GetWords().Select(w => w.Text))));
            }
        }

        [Fact]
        public void OrderAndHoursSummariesShowTheOrdersLinesAndEmailHandsTheirPdfToTheMail()
        {
            // The seed adds a fourth cost element, Kjoring with unit 3. The hours part of this
            // test picks it as SalaryCodes[3], and its amount of 42 is what the totals must show
            // as Km.
            using (var device = new SyncedDevice(tables: t => ((JsonArray)t["LonnsArt"]).Add(JsonNode.Parse(@"{ ""IdLonn"": 4, ""Beskrivelse"": ""Kjoring"", ""Enhet"": 3, ""Innstillinger"": 4 }"))))
            using (var host = device.Start())
            {
                // Settings > Order > "Show in order summary": dates and article numbers on, material price left off.
                host.WaitForPage("OrderId = 5001");
                host.Type("tap NavigationBarVM.HamburgerCommand");
                TapMenu(host, "Settings", sideMenu: true);
                host.WaitForPage("[8].NestedItems[2] MenuItemViewModel { LargeText = \"Order\"");
                host.Type("tap Items[8].NestedItems[2].ItemTappedCommand");
                host.WaitForPage("view model: SettingsOrderViewModel");
                host.Type("tap OpenShowInOrderSummary");
                // The option page is taken as open once OrderSummaryMaterialPrice shows as False.
                // The HTML checks below rely on that switch staying off.
                host.WaitForPage("OrderSummaryMaterialPrice = False");
                // Date and article number are switched on, so the article number 1234567 has to
                // show in the summary.
                host.Type("set OrderSummaryDate True");
                host.Type("set OrderSummaryArticleNumber True");
                host.Type("back");
                host.WaitForPage("view model: SettingsOrderViewModel");
                host.Type("tap NavigationBarVM.HamburgerCommand");
                TapMenu(host, "Orders", sideMenu: true);
                host.WaitForPage("OrderId = 5001");
                // Items[0] is order 5001's row. Its item menu offers the order report, and the
                // copy opened from there must show the Email button.
                host.Type("tap Items[0].ContextMenuCommand");
                TapMenu(host, "Order report");
                Assert.Contains("IsEmailButtonVisible = True", host.WaitForPage("ReportUrlWebViewSource"));
                // Attribute values whose names contain Price are skipped, matching the
                // material-price switch left off. The price 2450 must then be absent while the
                // named lines show.
                var html = HtmlShowingItsXml(device, "order_summary", name => name.Contains("Price"));
                Assert.Contains("1234567", html);
                Assert.DoesNotContain("2450", html);
                foreach (var line in new[] { "Demontering", "Montering etter arbeidstid", "Sikringsskap 24 moduler", "Automatsikring C16" })
                {
                    Assert.Contains(line, html);
                }

                host.Type("tap EmailCommand");
                // The host logs each mail request as one line with its recipient and attachments.
                // The group takes the first run of non-space characters that ends in .pdf, which
                // is the attachment's path.
                var mail = new Regex(@"\[Mail\] to .* attachments (\S+\.pdf)");
                // The host's output is polled up to 60 times at 500 ms, about 30 seconds. If no
                // mail line appears, Groups[1].Value is "" and the file-name assertion below
                // fails.
                for (var wait = 0; wait < 60 && !mail.IsMatch(host.Output); wait++)
                {
                    System.Threading.Thread.Sleep(500);
                }
                var pdf = mail.Match(host.Output).Groups[1].Value;
                // The PDF is named after the report kind and the order number, here 5001.
                Assert.Equal("Order_summary_5001.pdf", Path.GetFileName(pdf));
                var text = PdfText(pdf);
                Assert.Contains("Sikringsskap 24 moduler", text);
                Assert.Contains("Montering etter arbeidstid", text);

                // Job 50: the summary the order menu opens only shows the order.
                host.Type("back");
                host.WaitForPage("OrderId = 5001");
                // This time the order's row itself is tapped, not its item menu, which opens order
                // 5001's details.
                host.Type("tap ItemTappedCommand Items[0]");
                host.WaitForPage("IdOrdre = 5001");
                host.Type("tap OrderSummaryCommand");
                // The same summary opened from inside the order must not offer Email.
                Assert.Contains("IsEmailButtonVisible = False", host.WaitForPage("ReportUrlWebViewSource"));
                host.Type("back");
                host.WaitForPage("IdOrdre = 5001");
                host.Type("tap MenuItemTappedCommand Items[0]");
                host.WaitForPage("HoursReportCommand");
                // This adds an hours line for the Kjoring element on 7 May 2024 with amount 42.
                host.Type("tap AddNewCommand");
                host.WaitForPage("[3] Kjoring");
                host.Type("set SelectedSalaryCode SalaryCodes[3]");
                host.Type("set Date 2024-05-07");
                host.Type("set Amount 42");
                host.Type("tap SubmitCommand");
                // The form resets Amount to 0 once the line is saved. The wait on a line that
                // starts with "Amount = 0" catches that.
                host.WaitForPage("\n  Amount = 0");
                host.Type("back");
                host.WaitForPage("Cost = \"Kjoring\"");
                host.Type("tap HoursReportCommand");
                host.WaitForPage("FilterCommand");
                host.Type("tap FilterCommand");
                host.WaitForPage("SubmitCommand");
                // Periods[0] is chosen and explicit dates are typed. The range is all of May 2024,
                // which covers the 7 May line.
                host.Type("set SelectedPeriod Periods[0]");
                host.Type("set FromDate 2024-05-01");
                host.Type("set ToDate 2024-05-31");
                host.Type("tap SubmitCommand");
                host.WaitForPage("FilterCommand");
                html = HtmlShowingItsXml(device, "hours_summary");
                // The dates show day first, so 2024-05-01 appears as 01/05/2024.
                Assert.Contains("Period: 01/05/2024 - 31/05/2024", html);
                Assert.Contains("Demontering", html);
                Assert.Contains("Montering etter arbeidstid", html);
                // Single requires exactly one Totals element in the hours XML.
                var totals = XDocument.Load(Path.Combine(Reports(device), "hours_summary_report.xml")).Descendants("Totals").Single();
                // All three attributes are compared as strings. Km must be exactly "42", the
                // amount typed on the Kjoring line, and text such as "42.0" would fail the check.
                Assert.Equal(("9", "42", "0"), ((string)totals.Attribute("Hours"), (string)totals.Attribute("Km"), (string)totals.Attribute("Other")));
                Assert.True(host.Quit());
            }
        }
        /// <summary>
        /// This returns the bracketed position from a dump line. For example, `[8]
        /// MenuItemViewModel { LargeText = "Settings"` gives "8". When nothing matches, it returns
        /// "", and the command then reads Items[].
        /// </summary>
        private static string Index(string page, string largeText) =>
            Regex.Match(page, @"\[(\d+)\] MenuItemViewModel \{ LargeText = """ + largeText + "\"").Groups[1].Value;

        /// <summary>Taps the menu item (side menu, page or item menu) that shows <paramref name="largeText"/>.</summary>
        private static void TapMenu(HostProcess host, string largeText, bool sideMenu = false)
        {
            // The wait makes sure the menu holding the text has rendered before its index is read
            // from that same page.
            var index = Index(host.WaitForPage("LargeText = \"" + largeText + "\""), largeText);
            // Side-menu entries are tapped through their own ItemTappedCommand. Page and item
            // menus take the item as an argument to MenuItemTappedCommand.
            host.Type(sideMenu ? $"tap Items[{index}].ItemTappedCommand" : $"tap MenuItemTappedCommand Items[{index}]");
        }

        /// <summary>
        /// The comma after the order number keeps 5001 from matching a longer id such as 50012. The
        /// row's index in the dump becomes the argument of ItemTappedCommand.
        /// </summary>
        private static void OpenOrder(HostProcess host, int order) =>
            host.Type("tap ItemTappedCommand Items[" + Regex.Match(host.WaitForPage("OrderId = " + order), @"\[(\d+)\] OrderListItemTemplateViewModel \{[^\n]*OrderId = " + order + ",").Groups[1].Value + "]");

        /// <summary>
        /// Jobs 38, 50, 32 and 72: order 5002 as the server sends a service order on equipment 7001 with two service tasks.
        /// Its tasks' "Service report" and the report of an answered checklist show their XML's values. When the employee
        /// has since logged on from another device, the next sync shows what this device has not sent: that checklist.
        /// </summary>
        [Fact]
        public void ServiceChecklistAndMultipleDevicesReportsShowTheirTasksAndPoints()
        {
            using (var device = new SyncedDevice(tables: tables =>
            {
                // Single stops the setup if the seeded Ordre table has no order 5002 or has it
                // twice.
                var order = tables["Ordre"].AsArray().Single(o => (int)o["IdOrdre"] == 5002);
                order["OrdreType"] = 12;
                // The order is pointed at equipment 7001, which each seeded task row also names.
                order["FR_Installation"] = 7001;
                // There are two tasks on one task list. The first has result "2" and a comment.
                // The second is a measured value of 12.5 bar. Both have status 1, Print 1 and a
                // task date.
                tables["OrderTask"] = System.Text.Json.Nodes.JsonNode.Parse(@"[
                    { ""ID_OrderTask"": 61, ""FR_Ordre"": 5002, ""FR_Installation"": 7001, ""TaskListName"": ""Årlig service"", ""Position"": 1, ""TaskName"": ""Rens filter"",
                      ""DataType"": 1, ""Result"": ""2"", ""TaskStatus"": 1, ""Comment"": ""Filter byttet"", ""TaskDate"": ""2024-05-06 10:00:00"", ""Print"": 1 },
                    { ""ID_OrderTask"": 62, ""FR_Ordre"": 5002, ""FR_Installation"": 7001, ""TaskListName"": ""Årlig service"", ""Position"": 2, ""TaskName"": ""Mål trykk"",
                      ""DataType"": 6, ""MeasuringValue"": 12.5, ""MeasuringUnit"": ""bar"", ""TaskStatus"": 1, ""TaskDate"": ""2024-05-06 10:30:00"", ""Print"": 1 } ]");
            }))
            using (var host = device.Start())
            {
                OpenOrder(host, 5002);
                TapMenu(host, "Tasks");
                // The task page counts as ready once the second task's title shows.
                host.WaitForPage("Title = \"Mål trykk\"");
                host.Type("tap ServiceReportCommand");
                host.WaitForPage("ReportUrlWebViewSource");
                // The service report's files are named equipment_report, not after the command
                // that opens them.
                var html = HtmlShowingItsXml(device, "equipment");
                Assert.Contains("Varmepumpe kontor", html);
                // The task status prints as the words Carried out.
                Assert.Contains("Carried out", html);

                host.Type("back");
                host.WaitForPage("view model: CommonItemContentServiceTasksViewModel");
                host.Type("back");
                TapMenu(host, "Checklists");
                host.WaitForPage("view model: ChecklistListViewModel");
                host.Type("tap AddNewCommand");
                host.WaitForPage("Name = \"Sluttkontroll elektro\"");
                host.Type("tap ItemTappedCommand Items[0]");
                host.WaitForPage("Title = \"Kabeltype\"");
                SyncedDevice.AnswerYesAnd230(host);
                // The answers end on a picker popup, which is closed with back before the third
                // point is opened.
                host.WaitForPage("view model: ItemPickerPopupViewModel");
                host.Type("back");
                host.Type("tap ItemTappedCommand Items[2]");
                host.WaitForPage("StateViewModel.PickerItems = [2 items]");
                // The third point offers two picker items. The first one is chosen, and the green
                // check icon confirms the app took the answer.
                host.Type("set StateViewModel.SelectedItem StateViewModel.PickerItems[0]");
                host.WaitForPage("TopIcon = \"resource://NorbeVio.Resources.check_green.svg\"");
                host.Type("tap Items[0].ContextMenuCommand");
                TapMenu(host, "Report");
                host.WaitForPage("ReportUrlWebViewSource");
                html = HtmlShowingItsXml(device, "checklist");
                // These texts and units are checked on top of the XML walk, so they must show even
                // if the XML stores them elsewhere.
                foreach (var point in new[] { "Jording kontrollert", "Isolasjonsmotstand", "230", "MOhm", "Kabeltype", "PFSP" })
                {
                    Assert.Contains(point, html);
                }

                // Another device took the employee over; this one was logged out there.
                var data = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(device.ServerData));
                var employee = data["companies"][0]["employees"][0];
                // The cast reads the current device value before the next line overwrites it.
                employee["loggedOff"] = new System.Text.Json.Nodes.JsonArray((string)employee["device"]);
                employee["device"] = "another-device";
                File.WriteAllText(device.ServerData, data.ToJsonString());
                host.Type("tap NavigationBarVM.HamburgerCommand");
                host.WaitForPage("LocalSyncCommand");
                // A sync started from the side menu opens the multiple-devices report once the
                // employee has moved to the other device.
                host.Type("tap LocalSyncCommand");
                host.WaitForPage("view model: MultipleDevicesReportViewModel");
                host.WaitForPage("ReportUrlWebViewSource");
                html = HtmlShowingItsXml(device, "multiple_devices");
                Assert.Contains("<title>Multiple devices</title>", html);
                // The report must list the checklist answered above, which this device has not
                // sent.
                Assert.Contains("Sluttkontroll elektro", html);
                Assert.True(host.Quit());
            }
        }

        /// <summary>Job 48: a circuit list made on order 5001, then its "Report", shows its installation and circuit.</summary>
        [Fact]
        public void ACircuitListsReportShowsItsInstallationAndCircuits()
        {
            using (var device = new SyncedDevice())
            using (var host = device.Start())
            {
                OpenOrder(host, 5001);
                TapMenu(host, "Documents");
                host.WaitForPage("view model: DocumentsListViewModelOrder");
                host.Type("tap NavigationBarVM.ShowPageMenuCommand");
                TapMenu(host, "Add circuit list");
                host.WaitForPage("view model: DocumentCircuitMainViewModel");
                host.Type("set InstallationNo VP-7001");
                host.Type("set MeterNo 7070");
                host.Type("tap OpenCircuitsCommand");
                host.WaitForPage("AddNewCircuitCommand");
                host.Type("tap AddNewCircuitCommand");
                host.WaitForPage("view model: DocumentCircuitDetailsViewModel");
                // The commands are typed in turn without waiting between them. The list indices
                // pick picker entries by position, so a reordered picker list changes what is
                // saved.
                foreach (var line in new[] { "set Description.Value Stikkontakter kontor", "set PickerSelectedCircuitType CircuitTypeList[0]",
                             "set PickerSelectedRatedCurrent RatedCurrentList[2]", "set PickerSelectedCrossS CrossSList[2]", "set Length 12",
                             "set PickerSelectedRefInstMethod RefInstMethodList[0]", "set TerminalStripNo X1", "set DropOutCurrentELB 30", "tap OkCommand" })
                {
                    host.Type(line);
                }
                // The circuit's row shows its description once OK has saved it.
                host.WaitForPage("Description = \"Stikkontakter kontor\"");
                host.Type("back");
                host.WaitForPage("view model: DocumentCircuitMainViewModel");
                host.Type("tap OkCommand");
                host.WaitForPage("view model: DocumentDetailsViewModel");
                host.Type("tap OkCommand");
                // The documents list can hold other documents, so the circuit list's row index is
                // read from the dump.
                var list = host.WaitForPage("Type = CircuitList");
                host.Type($"tap Items[{Regex.Match(list, @"\[(\d+)\] DocumentListItemViewModel \{[^\n]*Type = CircuitList").Groups[1].Value}].ContextMenuCommand");
                // The circuit list's item menu must offer Report but no Print.
                Assert.DoesNotContain("LargeText = \"Print\"", host.WaitForPage("LargeText = \"Report\""));
                TapMenu(host, "Report");
                host.WaitForPage("ReportUrlWebViewSource");
                var html = HtmlShowingItsXml(device, "circuit_list");
                // A - Concealed is the text the report prints for the first reference installation
                // method chosen above.
                foreach (var value in new[] { "Circuit list", "Installation no", "VP-7001", "Stikkontakter kontor", "A - Concealed" })
                {
                    Assert.Contains(value, html);
                }
                Assert.True(host.Quit());
            }
        }

        /// <summary>
        /// Jobs 62 and 61: a work timer started on order 5001 shows in the timers report with its icon.
        /// </summary>
        [Fact]
        public void ARunningWorkTimerShowsInTheTimersReport()
        {
            using (var device = new SyncedDevice())
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5001");
                host.Type("tap NavigationBarVM.HamburgerCommand");
                TapMenu(host, "Timers", sideMenu: true);
                host.WaitForPage("view model: SimpleTimersViewModel");
                // WorkTimeCommand opens the start page for a work timer. The order is then chosen
                // from the order list in picker mode, which OpenOrder drives like the normal list.
                host.Type("tap WorkTimeCommand");
                host.WaitForPage("view model: SimpleTimersStartStopViewModel");
                host.Type("tap SelectOrderCommand");
                host.WaitForPage("IsPickerMode = True");
                OpenOrder(host, 5001);
                host.WaitForPage("SelectedOrderName = \"5001 - Hansen Bygg AS\"");
                // SalaryCodes[0] is the cost element whose name, Normaltid, the report must show.
                host.Type("set SelectedSalaryCode SalaryCodes[0]");
                host.Type("tap DoActionCommand");
                host.WaitForPage("IdOrdre = 5001");
                host.Type("back");
                host.WaitForPage("view model: SimpleTimersViewModel");
                host.Type("tap ViewTimeReportCommand");
                host.WaitForPage("ReportUrlWebViewSource");
                var html = HtmlShowingItsXml(device, "timers");
                Assert.Contains("<title>Today</title>", html);
                // The running work timer's line carries the work icon as an img element with class
                // icon.
                Assert.Contains("<img class=\"icon\" src=\"work_icon.png\">", html);
                Assert.Contains("Normaltid", html);
                Assert.Contains("Hansen Bygg AS", html);

                Assert.True(host.Quit());
            }
        }

        /// <summary>
        /// Jobs 61 and 62: a continuous-timer day on order 5001 that travelled from three minutes ago, worked from two minutes
        /// ago and travels again now shows the stopped travel and work timers in the day's totals and in the timers report,
        /// each with its duration.
        /// </summary>
        [Fact]
        public void StoppedTravelAndWorkTimersShowWithTheirDurations()
        {
            // The seed adds a Reisetid cost element with unit 0. The travel steps below pick it as
            // SalaryCodes[0].
            using (var device = new SyncedDevice(SyncedDevice.AllModulesButTimers | 0x10,
                       t => ((JsonArray)t["LonnsArt"]).Add(JsonNode.Parse(@"{ ""IdLonn"": 4, ""Beskrivelse"": ""Reisetid"", ""Enhet"": 0, ""Innstillinger"": 68 }"))))
            {
                // Resync writes the timer settings to the server and syncs once, ending on the
                // day-not-started page. The next start then opens there.
                SlipJobTests.Resync(device, company =>
                {
                    company["settings"]["TMSSettings"] = 3;
                    company["settings"]["TMSDefaultSalCodeWork"] = 1;
                }, "view model: DayNotStartedViewModel");
                using (var host = device.Start())
                {
                    host.WaitForPage("view model: DayNotStartedViewModel");
                    host.Type("tap StartDayCommand");
                    host.WaitForPage("DoActionText = \"Start Day\"");
                    // Times are typed to the minute, which drops the seconds. At 10:15:40 the day
                    // starts at 10:12 and, below, the work timer starts at 10:13. The first travel
                    // therefore spans about a minute, and the work runs until the second travel
                    // starts now.
                    host.Type("set StartStopDateTime.Value " + DateTime.Now.AddMinutes(-3).ToString("yyyy-MM-dd HH:mm"));
                    // NextActionsList[0] starts the day in travel mode, as the wait for Mode =
                    // Travel confirms.
                    host.Type("set SelectedNextAction NextActionsList[0]");
                    host.Type("tap DoActionCommand");
                    host.WaitForPage("Mode = Travel");
                    host.Type("tap SelectOrderCommand");
                    OpenOrder(host, 5001);
                    host.WaitForPage("[0] Reisetid");
                    host.Type("set SelectedSalaryCode SalaryCodes[0]");
                    host.Type("tap StartTimerCommand");
                    host.WaitForPage("view model: TimersViewModel");
                    host.Type("tap WorkTimeCommand");
                    host.WaitForPage("[0] Normaltid");
                    host.Type("set SelectedSalaryCode SalaryCodes[0]");
                    host.Type("set ActualDateTime.Value " + DateTime.Now.AddMinutes(-2).ToString("yyyy-MM-dd HH:mm"));
                    host.Type("tap StartTimerCommand");
                    host.WaitForPage("view model: TimersViewModel");
                    host.Type("tap TravelTimeCommand");
                    host.WaitForPage("[0] Reisetid");
                    host.Type("set SelectedSalaryCode SalaryCodes[0]");
                    host.Type("tap StartTimerCommand");
                    var page = host.WaitForPage("view model: TimersViewModel");
                    // A total of 00:00 here would mean the stopped work timer was not counted.
                    Assert.DoesNotContain("SumWorkTime = \"00:00\"", page);
                    host.Type("tap ViewTimeReportCommand");
                    host.WaitForPage("ReportUrlWebViewSource");
                    HtmlShowingItsXml(device, "timers");
                    var lines = XDocument.Load(Path.Combine(Reports(device), "timers_report.xml")).Descendants("TimeRegistration").ToList();
                    // The registrations come in the order they happened: the day start, then the
                    // two travels with the work between them.
                    Assert.Equal(new[] { "START_DAY", "TRAVEL", "WORK", "TRAVEL" }, lines.Select(l => (string)l.Attribute("Type")));
                    // Skip(1).Take(2) picks the first travel and the work, the two timers already
                    // stopped. Their Time attribute must not hold a zero duration.
                    Assert.All(lines.Skip(1).Take(2), l => Assert.DoesNotContain("(00:00)", (string)l.Attribute("Time")));
                    Assert.True(host.Quit());
                }
            }
        }

        /// <summary>
        /// Job 54: purchase order 301 (the supplier of example-supplier.sql) sent to the supplier "By phone" opens its
        /// report, which shows the order, the supplier's store and each line.
        /// </summary>
        [Fact]
        public void APurchaseOrderSentByPhoneShowsItsLinesInItsReport()
        {
            using (var device = new SyncedDevice())
            {
                // Lines that start with -- are dropped, and every other line runs as its own
                // statement. Each statement in the file must therefore fit on one line.
                foreach (var statement in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "web-services-supplier.sql")).Where(l => !l.StartsWith("--")))
                {
                    device.Sql(statement);
                }
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5001");
                    host.Type("tap NavigationBarVM.HamburgerCommand");
                    TapMenu(host, "Materials and store", sideMenu: true);
                    host.WaitForPage("LargeText = \"Order\"");
                    // The side-menu index of Materials and store is read from the dump. Its second
                    // nested entry opens the purchase orders.
                    host.Type("tap Items[" + Index(host.WaitForPage("Materials and store"), "Materials and store") + "].NestedItems[1].ItemTappedCommand");
                    host.WaitForPage("Name = \"Sikringsskap 5001\"");
                    host.Type("tap Items[0].ContextMenuCommand");
                    TapMenu(host, "Send");
                    host.WaitForPage("view model: PurchaseOrderSendGeneralViewModel");
                    // Position 1 in both lists is taken. The next wait checks by name that the
                    // method is By phone.
                    host.Type("set SelectedSendToItem SendToItems[1]");
                    host.Type("set SelectedSendingMethod SendingMethods[1]");
                    host.WaitForPage("SelectedSendingMethod.DisplayName = \"By phone\"");
                    host.Type("tap NextCommand");
                    host.WaitForPage("view model: PurchaseOrderSendDeliveryViewModel");
                    host.Type("tap SendCommand");
                    host.WaitForPage("view model: PurchaseOrderReportViewModel");
                    host.WaitForPage("ReportUrlWebViewSource");
                    // The host quits before the report files are read from the device's data
                    // folder.
                    Assert.True(host.Quit());
                }
                var xml = XDocument.Load(Path.Combine(Reports(device), "purchase_order_report.xml"));
                var html = WebUtility.HtmlDecode(File.ReadAllText(Path.Combine(Reports(device), "purchase_order_report.html")));
                // Single fails if the XML holds no element named order, or more than one, in any
                // namespace.
                var order = xml.Descendants().Single(e => e.Name.LocalName == "order");
                // Every leaf under the order is checked except those inside BestillingVare lines.
                // Of each line, only article number, description, quantity and unit are checked,
                // so the other fields of a line are not required in the HTML.
                foreach (var value in order.Descendants().Where(e => !e.HasElements && e.Parent.Name.LocalName != "BestillingVare").Select(e => e.Value)
                             .Concat(order.Descendants().Where(e => e.Name.LocalName == "BestillingVare")
                                 .SelectMany(line => line.Elements().Where(e => new[] { "VareNummer", "Beskrivelse", "Antall", "Enhet" }.Contains(e.Name.LocalName)).Select(e => e.Value))))
                {
                    Assert.Contains(value, html);
                }
                // The supplier's store name and a line's description must also show in the HTML.
                Assert.Contains("Oslo sentrum", html);
                Assert.Contains("Stikkontakt 2-veis jordet", html);
            }
        }

        /// <summary>
        /// Job 19: Accept on a quote whose price (hours and material at the prices a sync brings) passes the company's
        /// limit sends it for approval: the quote report's PDF goes to the server with the quote, marked pending. Once the
        /// office accepts the amount, the customer's signature accepts the quote and the signed quote reaches the server. A
        /// miscellaneous line keeps its typed price.
        /// </summary>
        [Fact]
        public void QuoteOverThePriceLimitGoesForApprovalAndTheSignedQuoteUploads()
        {
            // A miscellaneous line: no price-list article, a typed price.
            using (var device = new SyncedDevice(tables: t => t["QuoteOrderMaterial"].AsArray().Add(System.Text.Json.Nodes.JsonNode.Parse(@"{ ""ID_QuoteOrderMaterial"": 2, ""FR_QuoteOrder"": 8001, ""Description"": ""Tilkobling komfyr"", ""Quantity"": 1.0, ""Unit"": ""STK"", ""Price"": 1500.0 }"))))
            {
                // The company's quote settings, set on the device by the test's own call as the licence is.
                device.Sql("UPDATE Settings SET QuoteCreateAllowed = 1, QuotePriceLimit = 1000");
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5001");
                    host.Type("tap NavigationBarVM.HamburgerCommand");
                    // The Quotes entry's position in the side menu is read from the dump, not
                    // assumed.
                    host.Type($"tap Items[{Index(host.WaitForPage("LargeText = \"Quotes\""), "Quotes")}].ItemTappedCommand");
                    host.WaitForPage("Nytt kjøkken");
                    host.Type("tap Items[0].ContextMenuCommand");
                    host.Type($"tap MenuItemTappedCommand Items[{Index(host.WaitForPage("LargeText = \"Accept\""), "Accept")}]");
                    // Accept raises three alerts in order: costs that differ from the quote, a
                    // fixed price of 0, and a cost over the limit. Each one is answered, and the
                    // quote then goes for approval.
                    host.WaitForPage("The costs do not match the quote");
                    host.Type("answer Yes");
                    host.WaitForPage("Fixed price is 0");
                    host.Type("answer Yes");
                    host.WaitForPage("Cost will exceed maximum");
                    host.Type("answer OK");

                    string report = null;
                    // The server file is polled up to 120 times at 500 ms, about a minute, until
                    // quote 8001 has AmountLimitExceededStatus 1. Its QuoteReport text is then
                    // taken. If that never happens, report stays null and FromBase64String throws,
                    // which fails the test.
                    for (var wait = 0; wait < 120 && report == null; wait++)
                    {
                        System.Threading.Thread.Sleep(500);
                        // This lambda only reads the quote, so ServerQuote sees no change and
                        // never rewrites the file during the poll.
                        ServerQuote(device, quote => report = (int?)quote["AmountLimitExceededStatus"] == 1 ? (string)quote["QuoteReport"] : null);
                    }
                    // QuoteReport holds the PDF as base64. It is written into the device's folder
                    // so PdfPig can open it.
                    var pdf = Path.Combine(device.Folder, "quote.pdf");
                    File.WriteAllBytes(pdf, Convert.FromBase64String(report));
                    var text = PdfText(pdf);
                    Assert.Contains("Automatsikring C16", text);
                    Assert.Contains("Montering", text);
                    // The miscellaneous line, which has no price-list article, must print along
                    // with the other lines.
                    Assert.Contains("Tilkobling komfyr", text);

                    // The office accepts the amount; a sync brings that to the device.
                    ServerQuote(device, quote => quote["AmountLimitExceededStatus"] = 2);
                    host.Type("tap NavigationBarVM.HamburgerCommand");
                    host.WaitForPage("LocalSyncCommand");
                    host.Type("tap LocalSyncCommand");
                    // The loop waits up to about a minute for the device's own QuoteOrder row to
                    // hold status 2. It ends quietly if that never happens, and the second run
                    // below depends on that status.
                    for (var wait = 0; wait < 120 && device.Scalar<int>("SELECT AmountLimitExceededStatus FROM QuoteOrder WHERE ID_QuoteOrder = 8001") != 2; wait++)
                    {
                        System.Threading.Thread.Sleep(500);
                    }
                    Assert.True(host.Quit());
                }

                // Job 18: the customer signs the accepted quote, and the signed quote goes to the server.
                device.Sql("UPDATE Settings SET QuoteCreateAllowed = 1, QuotePriceLimit = 1000, MobileQuoteCustomerSignatureRequired = 1");
                // The second run starts after the settings change written while the app was
                // stopped. It adds the signature requirement to the same quote settings.
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5001");
                    host.Type("tap NavigationBarVM.HamburgerCommand");
                    host.Type($"tap Items[{Index(host.WaitForPage("LargeText = \"Quotes\""), "Quotes")}].ItemTappedCommand");
                    host.WaitForPage("Nytt kjøkken");
                    host.Type("tap Items[0].ContextMenuCommand");
                    host.Type($"tap MenuItemTappedCommand Items[{Index(host.WaitForPage("LargeText = \"Accept\""), "Accept")}]");
                    // With the amount accepted, Accept now opens its own page instead of the
                    // alerts.
                    host.WaitForPage("AcceptCommand");
                    host.Type("tap AcceptCommand");
                    host.WaitForPage("SignatureViewModel");
                    // The stroke is given as x,y points. A name alone would leave the form
                    // invalid.
                    host.Type("sign 10,10 40,60 80,20 120,70");
                    host.Type("set EnteredCustomerName Per Olsen");
                    host.Type("tap OkCommand");
                    System.Text.Json.Nodes.JsonNode signed = null;
                    // The loop polls for quote status 1 with a CustomerSignature present. If that
                    // does not show within about a minute, signed stays null and the name lookup
                    // below throws.
                    for (var wait = 0; wait < 120 && signed == null; wait++)
                    {
                        System.Threading.Thread.Sleep(500);
                        ServerQuote(device, quote => signed = (int?)quote["Status"] == 1 && (string)quote["CustomerSignature"] != null ? quote : null);
                    }
                    // The customer name typed before OK must reach the server beside the
                    // signature.
                    Assert.Equal("Per Olsen", (string)signed["CustomerSignatureName"]);
                    Assert.True(host.Quit());
                }
            }
        }

        /// <summary>Quote 8001 in the server's data file, changed by <paramref name="change"/> and written back when it changed it.</summary>
        private static void ServerQuote(SyncedDevice device, Action<System.Text.Json.Nodes.JsonNode> change)
        {
            try
            {
                // The read can catch the file while the server is rewriting it. Parsing then
                // throws JsonException, which is swallowed, so a polling caller simply tries again
                // on its next round.
                var data = System.Text.Json.Nodes.JsonNode.Parse(File.ReadAllText(device.ServerData));
                // The text before the change is kept so the file is written only when the lambda
                // actually altered the quote.
                var before = data.ToJsonString();
                // Single throws InvalidOperationException if quote 8001 is missing or duplicated,
                // and only JsonException is caught below.
                change(data["companies"][0]["tables"]["QuoteOrder"].AsArray().Single(q => (int)q["ID_QuoteOrder"] == 8001));
                if (data.ToJsonString() != before)
                {
                    File.WriteAllText(device.ServerData, data.ToJsonString());
                }
            }
            catch (System.Text.Json.JsonException)
            {
                // the server is rewriting its data file
            }
        }
    }
}
