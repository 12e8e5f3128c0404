/*
 * Drives the app host through jobs in which the device waits on the sync server's answer to a
 * request: order lookup, free orders, office search, mail, equipment history, documents, office
 * changes, timers, forced logout and store requests. Helpers find menu items by their text in the
 * dumped page. Office edits the server's JSON data file between runs, and
 * TakeFotoSkapOn5001AndSync makes and syncs one photo document. Several tests poll the host
 * output, settings.json or the server file in a bounded loop, because the effect they check comes
 * from background work and shows on no page. Every test disposes its device and host through using
 * blocks.
 */
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace NorbeVio.Tests.EndToEnd
{
    /// <summary>
    /// Jobs that wait on the sync server's answer to a request (stubs/SyncServer/Requests.cs), typed into the host on a
    /// device synced against the stand-in.
    /// </summary>
    public class SyncRequestJobTests
    {
        /// <summary>Opens the side menu and taps the item with that text; returns the item's path.</summary>
        private static string OpenSideMenuItem(Droid.HostProcess host, string text)
        {
            // Opens the side menu and waits for the main menu dump so that Index reads the menu
            // that is actually shown.
            host.Type("tap NavigationBarVM.HamburgerCommand");
            var page = host.WaitForPage("view model: MainMenuViewModel");
            // Index matches a prefix of the item's text. If no item matches, it returns an empty
            // string, and the typed path becomes "Items[]".
            var item = "Items[" + Index(page, text) + "]";
            host.Type($"tap {item}.ItemTappedCommand");
            return item;
        }

        /// <summary>The index of the item whose text starts so.</summary>
        private static string Index(string page, string text) => Regex.Match(page, @"\[(\d+)\] MenuItemViewModel \{ LargeText = """ + text).Groups[1].Value;

        /// <summary>Taps the item with that text in the open menu popup.</summary>
        private static void TapMenuItem(Droid.HostProcess host, string text)
        {
            // Waits until the popup's item with the exact text is dumped before reading its index
            // from that same page.
            var page = host.WaitForPage("MenuItemViewModel { LargeText = \"" + text + "\"");
            // Popup items are tapped through the page's MenuItemTappedCommand with the item as its
            // argument, not through a command on the item.
            host.Type($"tap MenuItemTappedCommand Items[{Index(page, text)}]");
        }

        /// <summary>Job 4.</summary>
        [Fact]
        public void KnownOrderNumberOpensTheOrderOrSaysItIsUnknown()
        {
            using (var device = new SyncedDevice())
            using (var host = device.Start())
            {
                // Each test waits for the order list's order 5002 as the sign that the start and
                // the first sync are done.
                host.WaitForPage("OrderId = 5002");
                host.Type("tap AddWithKnownNumberCommand");
                host.WaitForPage("KnownOrderNumberViewModel");
                // 9999 is not on the server, so the lookup ends in the not-found error, and back
                // returns to the same entry page.
                host.Type("set OrderNumberText.Value 9999");
                host.Type("tap VerifyCommand");
                host.WaitForPage("ErrorText = \"The order was not found.\"");
                host.Type("back");
                host.WaitForPage("view model: KnownOrderNumberViewModel");
                // 5003 is known to the server, so the lookup shows its title. The action button
                // then adds it and selects it in the order list.
                host.Type("set OrderNumberText.Value 5003");
                host.Type("tap VerifyCommand");
                host.WaitForPage("OrderTitle = \"5003 - Oslo Kommune Skoler\"");
                host.Type("tap ActionButtonCommand");
                host.WaitForPage("view model: OrderListViewModel");
                var page = host.WaitForPage("SelectedItem.OrderId = 5003");
                Assert.Contains("view model: OrderListViewModel", page);
                Assert.True(host.Quit(), host.Output);
                // The order added by number is stored with IdAns 101.
                Assert.Equal(101, device.Scalar<int>("SELECT IdAns FROM Ordre WHERE IdOrdre = 5003"));
            }
        }

        /// <summary>Job 9.</summary>
        [Fact]
        public void ActivatedFreeOrderBecomesTheUsers()
        {
            using (var device = new SyncedDevice())
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                // Switching to the second order group shows the free order 5003.
                host.Type("tap OrdersListGroupVMs[1].CheckIt");
                host.WaitForPage("OrderId = 5003");
                host.Type("tap Items[0].ContextMenuCommand");
                TapMenuItem(host, "Activate free order");
                // After activation the list has three orders, with the activated one selected.
                var page = host.WaitForPage("Items = [3 items]");
                Assert.Contains("SelectedItem.OrderId = 5003", page);
                Assert.True(host.Quit(), host.Output);
                // Activation clears the free flag and stores IdAns 101 on the order.
                Assert.Equal(0, device.Scalar<int>("SELECT Ledig FROM Ordre WHERE IdOrdre = 5003"));
                Assert.Equal(101, device.Scalar<int>("SELECT IdAns FROM Ordre WHERE IdOrdre = 5003"));
            }
        }

        /// <summary>Job 41.</summary>
        [Fact]
        public void SearchInTheOfficeListsMatchingCustomers()
        {
            using (var device = new SyncedDevice())
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                OpenSideMenuItem(host, "Customers");
                host.WaitForPage("view model: CustomerListViewModel");
                host.Type("tap SearchActivatedCommand");
                // The search text is lowercase, while the customers' names are capitalised, so the
                // office search must match regardless of case.
                host.Type("set SearchBarVM.SearchText olsen");
                host.Type("tap SearchBarVM.SearchInTheOfficeCommand");
                var page = host.WaitForPage("view model: CustomerPickerViewModel");
                Assert.Contains("CustomerNumberAndName = \"1002 - Per Olsen\"", page);
                Assert.Contains("CustomerNumberAndName = \"1004 - Olsen Rør AS\"", page);
                // Exactly two customers match, and the picker lists both.
                Assert.Contains("Items = [2 items]", page);
                Assert.True(host.Quit(), host.Output);
            }
        }

        /// <summary>
        /// Job 42: Send email on a customer that has its own address and a contact with another asks which addresses; the
        /// picker comes with both selected, and confirming it as it comes hands the mail to both.
        /// </summary>
        [Fact]
        public void EmailToACustomerAndItsContactGoesToBothPreselectedAddresses()
        {
            using (var device = new SyncedDevice(tables: tables =>
            {
                // Customer 1001 gets its own mail address in the server data before the device
                // syncs.
                var customer = tables["Kunde"].AsArray().Single(k => (int)k["KundeNummer"] == 1001);
                customer["ePostAdresse"] = "post@hansenbygg.no";
                // The contacts field holds Base64 of Latin-1 text with one contact whose
                // tab-separated fields include a second, different mail address.
                customer["Contacts"] = System.Convert.ToBase64String(System.Text.Encoding.Latin1.GetBytes("1\rKari Hansen\t64860000\t\tkari@hansenbygg.no"));
            }))
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                OpenSideMenuItem(host, "Customers");
                var list = host.WaitForPage("CustomerId = 1001,");
                // [^\n]* keeps the match on one dump line, and the comma after 1001 keeps a longer
                // id such as 10010 from matching.
                host.Type("tap Items[" + Regex.Match(list, @"\[(\d+)\] CustomerListItemTemplateViewModel \{[^\n]*CustomerId = 1001,").Groups[1].Value + "].ContextMenuCommand");
                TapMenuItem(host, "Send email");
                host.WaitForPage("Title = \"Select email address\"");
                // SelectCommand confirms the picker as it opened, with both addresses selected.
                host.Type("tap SelectCommand");
                var mail = new Regex(@"\[Mail\] to (\S*)");
                // The mail hand-off shows only in the host output, so the output is polled up to
                // 60 times at 500 ms, about 30 seconds in all.
                for (var wait = 0; wait < 60 && !mail.IsMatch(host.Output); wait++)
                {
                    Thread.Sleep(500);
                }
                // The recipients come as one ';'-separated list: the customer's own address first,
                // then the contact's.
                Assert.Equal(new[] { "post@hansenbygg.no", "kari@hansenbygg.no" }, mail.Match(host.Output).Groups[1].Value.Split(';'));
                Assert.True(host.Quit(), host.Output);
            }
        }

        /// <summary>Job 39: the equipment's past orders and checklists (with their reports) and documents (a document's content fetched on tapping it).</summary>
        [Fact]
        public void EquipmentHistoryListsItsOrders()
        {
            using (var device = new SyncedDevice())
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                OpenSideMenuItem(host, "Equipment");
                // The equipment list must show installation 7001 before its menu is opened.
                host.WaitForPage("InstallationId = 7001");
                host.Type("tap Items[0].ContextMenuCommand");
                TapMenuItem(host, "Equipment history");
                // Equipment history opens a further popup, and Orders in it lists the equipment's
                // past orders in history mode.
                TapMenuItem(host, "Orders");
                var page = host.WaitForPage("IsHistoryMode = True");
                Assert.Contains("OrderId = 4901, Message = \"Service varmepumpe\"", page);
                host.Type("tap Items[0].ContextMenuCommand");
                TapMenuItem(host, "Order report");
                // The report is shown from a generated file, so its content is checked in the
                // app's reports folder on the device's storage.
                host.WaitForPage("ReportSource = NorbeVio.Controls.ReportUrlWebViewSource");
                Assert.Contains("Service og filterbytte", File.ReadAllText(Path.Combine(device.Data, "sdcard/Android/data/com.norvidex.handyman/files/reports/order_summary_report.html")));
                host.Type("back");
                host.WaitForPage("IsHistoryMode = True");
                host.Type("back");
                host.WaitForPage("view model: InstallationListViewModel");
                host.Type("tap Items[0].ContextMenuCommand");
                TapMenuItem(host, "Equipment history");
                TapMenuItem(host, "Checklists");
                page = host.WaitForPage("view model: ChecklistListViewModel");
                Assert.Contains("Id = 601, TypeId = 301, ChecklistName = \"Kontroll varmepumpe\"", page);
                host.Type("tap Items[0].ContextMenuCommand");
                TapMenuItem(host, "Report");
                host.WaitForPage("view model: ChecklistReportViewModel");
                host.WaitForPage("ReportSource = NorbeVio.Controls.ReportUrlWebViewSource");
                // (?s) lets .* cross line breaks, so the measurement's name and its value of 550
                // may sit in different parts of the report.
                Assert.Matches("(?s)Isolasjonsmotstand.*550", File.ReadAllText(Path.Combine(device.Data, "sdcard/Android/data/com.norvidex.handyman/files/reports/checklist_report.html")));
                host.Type("back");
                host.WaitForPage("view model: ChecklistListViewModel");
                host.Type("back");
                host.WaitForPage("view model: InstallationListViewModel");
                host.Type("tap Items[0].ContextMenuCommand");
                TapMenuItem(host, "Equipment history");
                TapMenuItem(host, "Documents");
                // Document 9002 is listed with a size of 0 bytes before its content is fetched.
                host.WaitForPage("Id = 9002, Name = \"Kursfortegnelse kontor\", FileSizeText = \"0 bytes\"");
                host.Type("tap ItemTappedCommand Items[0]");
                // Tapping the document fetches it and opens it as locked, which shows the message.
                host.WaitForPage("Message = \"The document is locked and can't be changed.\"");
                Assert.True(host.Quit(), host.Output);
            }
        }

        /// <summary>The list item's path of the document with that id.</summary>
        private static string Document(string page, int id) => "Items[" + Regex.Match(page, @"\[(\d+)\] DocumentListItemViewModel \{[^\n]* Id = " + id + ",").Groups[1].Value + "]";

        /// <summary>
        /// Job 47 "Get", "Add Excel document", an edited new Word document, Print on a picture and a checklist document opened
        /// read-only from its details, and job 48: order 5001's documents; a picture and a circuit list made on it are fetched
        /// ("Get", "Import circuit list") on the employee's reinstalled device; photos named as the synced one, taken after
        /// later syncs and on the employee's second device, are each fetched with their own bytes.
        /// </summary>
        [Fact]
        public void DocumentIsFetchedAndCircuitListImported()
        {
            using (var device = new SyncedDevice(tables: tables =>
            {
                tables["Document"].AsArray().Add(JsonNode.Parse(@"{ ""IdDocument"": 9003, ""FR_Ordre"": 5001, ""Name"": ""Sluttkontroll"", ""FilePath"": ""\\Documents\\5001\\sluttkontroll.pdf"", ""DocType"": 21, ""DocDate"": ""2024-05-03 08:30:00"", ""FR_Ansatt"": 101 }"));
                tables["File"].AsArray().Add(JsonNode.Parse(@"{ ""FilePath"": ""\\Documents\\5001\\sluttkontroll.pdf"", ""Content"": ""JVBERi0xLjQgU2x1dHRrb250cm9sbCA1MDAx"", ""LastWriteTime"": ""2024-05-03 08:30:00"", ""Size"": 27 }"));
            }))
            using (var host = DeviceEditsSyncJobTests.StartWithCamera(device))
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap ItemTappedCommand Items[0]");
                TapMenuItem(host, "Documents");
                // Finds the list path of picture 9001 on the page that shows it.
                var picture = Document(host.WaitForPage("Name = \"Bilde sikringsskap\""), 9001);
                host.Type($"tap {picture}.ContextMenuCommand");
                TapMenuItem(host, "Get");
                host.WaitForPage("view model: DocumentPictureContentViewModel");
                host.Type("back");
                // After Get, the picture's list entry shows the fetched size of 74 bytes.
                host.WaitForPage("FileSizeText = \"74 bytes\"");
                // The app's external files folder on the device. Documents opened for editing
                // appear here.
                var files = Path.Combine(device.Data, "sdcard/Android/data/com.norvidex.handyman/files");
                host.Type("tap NavigationBarVM.ShowPageMenuCommand");
                TapMenuItem(host, "Add Excel document");
                host.WaitForPage("Import the edited file?");
                // The Excel file is created in the files folder before the import question.
                // Cancelling both the question and the details page leaves it out of the list.
                Assert.True(File.Exists(Path.Combine(files, "Excel 3.xlsx")));
                host.Type("answer Cancel");
                host.Type("tap CancelCommand");
                host.WaitForPage("view model: DocumentsListViewModelOrder");
                host.Type("tap NavigationBarVM.ShowPageMenuCommand");
                TapMenuItem(host, "Add Word document");
                host.WaitForPage("Import the edited file?");
                // The file is edited on disk before OK, so the import reads "edited" and not the
                // new file's first content.
                File.WriteAllText(Path.Combine(files, "Word 3.docx"), "edited");
                host.Type("answer OK");
                // The six bytes of "edited" show as 0.01 KB: 6 / 1024 ≈ 0.006, rounded to two
                // places.
                host.WaitForPage("FileSizeText = \"Size: 0.01 KB\"");
                host.Type("tap OkCommand");
                // Re-reads picture 9001's path from the list that now also holds the Word
                // document, whose paths may have shifted.
                picture = Document(host.WaitForPage("Name = \"Word 3\""), 9001);
                // The imported content is read back as text from the file row whose path ends in
                // the document's name.
                Assert.Equal("edited", device.Scalar<string>("SELECT CAST(Content AS TEXT) FROM File WHERE FilePath LIKE '%Word 3.docx'"));
                host.Type($"tap {picture}.ContextMenuCommand");
                // A picture's menu offers Print but no Report.
                Assert.DoesNotContain("LargeText = \"Report\"", host.WaitForPage("LargeText = \"Print\""));
                host.Type("back");

                var checklist = Document(host.WaitForPage("Name = \"Sluttkontroll\""), 9003);
                host.Type($"tap {checklist}.ContextMenuCommand");
                TapMenuItem(host, "Get");
                // Get on the checklist's PDF also asks about importing, and Cancel keeps the
                // fetched file unchanged at 27 bytes.
                host.WaitForPage("Import the edited file?");
                host.Type("answer Cancel");
                host.WaitForPage("FileSizeText = \"27 bytes\"");
                host.Type($"tap {checklist}.ContextMenuCommand");
                TapMenuItem(host, "Edit properties");
                host.WaitForPage("view model: DocumentDetailsViewModel");
                // Counts the activity starts already in the output, so the loop below can tell
                // when a new one is added.
                var opened = Regex.Matches(host.Output, "start activity").Count;
                host.Type("tap ViewDocumentCommand");
                // Polls up to 60 times at 500 ms until the output has one more "start activity"
                // than before the tap.
                for (var wait = 0; wait < 60 && Regex.Matches(host.Output, "start activity").Count == opened; wait++)
                {
                    Thread.Sleep(500);
                }
                // Only the text from the last activity start on is searched, so an earlier start
                // cannot satisfy the check.
                Assert.Contains("Sluttkontroll.pdf", host.Output.Substring(host.Output.LastIndexOf("start activity")));
                // Viewing from the details page opens the document read-only, so no import
                // question follows.
                Assert.DoesNotContain("Import the edited file?", host.WaitForPage("view model: DocumentDetailsViewModel"));
                host.Type("back");
                host.WaitForPage("view model: DocumentsListViewModelOrder");
                host.Type("tap NavigationBarVM.ShowPageMenuCommand");
                TapMenuItem(host, "Import circuit list");
                // The circuit list offered for import comes from the equipment's earlier order
                // 4901.
                host.WaitForPage("DocumentName = \"Kursfortegnelse kontor\", Date = \"2023-10-12 14:00\", OrderName = \"4901 - Hansen Bygg AS\"");
                host.Type("tap ItemTappedCommand Items[0]");
                host.WaitForPage("view model: DocumentCircuitMainViewModel");
                host.Type("tap OpenCircuitsCommand");
                var page = host.WaitForPage("view model: DocumentCircuitsListViewModel");
                // The imported list holds the circuit with its protection type and cable values.
                Assert.Contains("Description = \"Varmepumpe\", ProtectionType = \"Automatsikring\", CableProperties = \"3x1,5 mm2, 10 A\"", page);

                // The imported circuit list, saved on 5001, and a gallery picture reach the employee's second device.
                host.Type("back");
                host.WaitForPage("view model: DocumentCircuitMainViewModel");
                host.Type("tap OkCommand");
                host.WaitForPage("view model: DocumentDetailsViewModel");
                host.Type("set DocumentName.Value Kurser 5001");
                host.Type("tap OkCommand");
                host.WaitForPage("Name = \"Kurser 5001\"");
                host.Type("tap NavigationBarVM.ShowPageMenuCommand");
                TapMenuItem(host, "Add picture from gallery");
                host.WaitForPage("view model: DocumentPictureContentViewModel");
                host.Type("tap OkCommand");
                host.WaitForPage("view model: DocumentDetailsViewModel");
                host.Type("set DocumentName.Value Foto skap");
                host.Type("tap OkCommand");
                host.WaitForPage("Name = \"Foto skap\"");
                // The sync sends the circuit list and the gallery picture, named "Foto skap", to
                // the server.
                DeviceEditsSyncJobTests.SyncFromTheSideMenu(host);

                // Photos named as the synced one, each the first new document after a sync (so twice the same
                // temporary id) and one from the employee's second device, keep their own files on the devices and the server.
                var photos = new[] { 0, 1, 2, 3 }.Select(n => DeviceEditsSyncJobTests.Photo.Concat(Enumerable.Repeat((byte)n, n)).ToArray()).ToArray();
                // The photos are the shared test bytes, each followed by n copies of the byte n.
                // Photo 0 is the base, and photo 2 is the base plus two bytes of value 2, so each
                // photo has its own length and content.
                TakeFotoSkapOn5001AndSync(host, device, photos[1]);
                TakeFotoSkapOn5001AndSync(host, device, photos[2]);
                Assert.True(host.Quit(), host.Output);
                // OFFSET picks the i-th "Foto skap" document in IdDocument order and reads its
                // file content.
                const string fotoSkap = "SELECT Content FROM File WHERE FilePath = (SELECT FilePath FROM Document WHERE Name = 'Foto skap' ORDER BY IdDocument LIMIT 1 OFFSET ?)";
                // On the first device, the first three "Foto skap" documents by id hold photos 0,
                // 1 and 2 in that order.
                Assert.Equal(photos.Take(3), new[] { 0, 1, 2 }.Select(i => device.Scalar<byte[]>(fotoSkap, i)));
                // A second device for the same employee, which takes the fourth photo.
                var second = device.SecondDevice();
                using (var other = DeviceEditsSyncJobTests.StartWithCamera(second))
                {
                    TakeFotoSkapOn5001AndSync(other, second, photos[3]);
                    Assert.True(other.Quit(), other.Output);
                }
                // The second device's fourth "Foto skap" holds photo 3, so the same name and
                // temporary id did not merge it with the others.
                Assert.Equal(photos[3], second.Scalar<byte[]>(fotoSkap, 3));

                // Reinstalling empties the app's files, so each photo below has to be fetched from
                // the server again.
                device.Reinstall();
                using (var again = device.Start())
                {
                    again.WaitForPage("OrderId = 5002");
                    again.Type("tap ItemTappedCommand Items[0]");
                    TapMenuItem(again, "Documents");
                    // Loops over all four photos. Each is found by its id, fetched with Get, and
                    // then checked by its listed size and its stored bytes.
                    for (var i = 0; i < photos.Length; i++)
                    {
                        // Uses the id from the reinstalled database for the i-th "Foto skap", so
                        // the item path follows the same id order as the query.
                        var photo = Document(again.WaitForPage("Name = \"Foto skap\""), device.Scalar<int>("SELECT IdDocument FROM Document WHERE Name = 'Foto skap' ORDER BY IdDocument LIMIT 1 OFFSET ?", i));
                        again.Type($"tap {photo}.ContextMenuCommand");
                        TapMenuItem(again, "Get");
                        again.WaitForPage("view model: DocumentPictureContentViewModel");
                        again.Type("back");
                        // The listed size equals that photo's own length, for example base length
                        // + 3 for photo 3.
                        again.WaitForPage($"FileSizeText = \"{photos[i].Length} bytes\"");
                        Assert.Equal(photos[i], device.Scalar<byte[]>(fotoSkap, i));
                    }
                    again.Type("tap NavigationBarVM.ShowPageMenuCommand");
                    TapMenuItem(again, "Import circuit list");
                    // The circuit list saved on 5001 before the reinstall is offered for import
                    // again.
                    again.WaitForPage("DocumentName = \"Kurser 5001\"");
                    Assert.True(again.Quit(), again.Output);
                }
            }
        }

        /// <summary>On the order list: a photo of those bytes taken on order 5001 and named "Foto skap", then a sync.</summary>
        private static void TakeFotoSkapOn5001AndSync(Droid.HostProcess host, SyncedDevice device, byte[] photo)
        {
            // Writes the photo's bytes to photo.jpg in the device folder before
            // TakePictureCommand, so the picture taken after holds these bytes.
            File.WriteAllBytes(Path.Combine(device.Folder, "photo.jpg"), photo);
            host.WaitForPage("OrderId = 5002");
            host.Type("tap ItemTappedCommand Items[0]");
            TapMenuItem(host, "Documents");
            host.WaitForPage("view model: DocumentsListViewModelOrder");
            host.Type("tap TakePictureCommand");
            host.WaitForPage("view model: DocumentPictureContentViewModel");
            host.Type("tap OkCommand");
            host.WaitForPage("view model: DocumentDetailsViewModel");
            host.Type("set DocumentName.Value Foto skap");
            host.Type("tap OkCommand");
            // Id -1 marks the new, unsent document, and the wait also confirms its name before the
            // sync.
            host.WaitForPage("Id = -1, Name = \"Foto skap\"");
            // The sync sends the photo and assigns it a server id, after which the next new
            // document can reuse -1.
            DeviceEditsSyncJobTests.SyncFromTheSideMenu(host);
        }

        /// <summary>Jobs 49 and 71: the office's department document and report template reach the device at the sync; the
        /// document opens from the side menu's "Documents", and "delete custom templates" removes the template.</summary>
        [Fact]
        public void TheOfficesDocumentOpensAndItsTemplateIsDeleted()
        {
            using (var device = new SyncedDevice(tables: tables =>
            {
                tables["File"].AsArray().Add(new JsonObject { ["FilePath"] = @"\My Documents\Handyman\Rutiner.txt", ["Content"] = "UnV0aW5lciBmb3Igc2VydmljZQ==", ["LastWriteTime"] = "2024-04-02 09:00:00" });
                // A file under the templates path, which makes custom reports available in the
                // settings.
                tables["File"].AsArray().Add(new JsonObject { ["FilePath"] = @"\Program Files\velreTia\Handyman\Documents\Templates\Firma.css", ["Content"] = "Ym9keSB7IGNvbG9yOiBuYXZ5OyB9" });
            }))
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                OpenSideMenuItem(host, "Documents");
                host.WaitForPage("Name = \"Rutiner.txt\", DateAsDateTime = 02/04/2024 09:00:00");
                host.Type("tap ItemTappedCommand Items[0]");
                host.WaitForPage("SelectedItem.Name = \"Rutiner.txt\"");
                var settings = OpenSideMenuItem(host, "Settings");
                // Item 11 under Settings is the page that has the custom report flag and its
                // delete command.
                host.Type($"tap {settings}.NestedItems[11].ItemTappedCommand");
                host.WaitForPage("CustomReportsAvailable = True");
                host.Type("tap DeleteCustomReportsCommand");
                host.WaitForPage("Delete the files?");
                host.Type("answer OK");
                host.WaitForPage("CustomReportsAvailable = False");
                Assert.True(host.Quit(), host.Output);
                // The output records that the document was opened as plain text from the files
                // folder.
                Assert.Contains("files/Rutiner.txt, type=text/plain", host.Output);
                // The document's file on the device's storage holds the expected text.
                Assert.Equal("Rutiner for service", File.ReadAllText(Path.Combine(device.Data, "sdcard/Android/data/com.norvidex.handyman/files/Rutiner.txt")));
                // Deleting custom templates also removes their file rows from the device database.
                Assert.Equal(0, device.Scalar<int>("SELECT COUNT(*) FROM File WHERE FilePath LIKE '%Templates%'"));
            }
        }

        /// <summary>The office changes the server's data file while the device is not syncing.</summary>
        private static void Office(SyncedDevice device, System.Action<JsonObject> change)
        {
            // Reads the whole server file and passes only the first company's object to the
            // change, then writes the file back with the change applied.
            var data = JsonNode.Parse(File.ReadAllText(device.ServerData));
            change((JsonObject)data["companies"][0]);
            File.WriteAllText(device.ServerData, data.ToJsonString());
        }

        /// <summary>Job 35: the equipment's notes fetch what the office wrote since the last sync.</summary>
        [Fact]
        public void EquipmentNotesFetchTheOfficesNewNote()
        {
            using (var device = new SyncedDevice(tables: tables =>
            {
                // The equipment's last comment date equals comment 1's date, so the device holds
                // the notes up to then.
                tables["Installation"][0]["LastCommentDateServer"] = "2024-05-01 10:00:00";
                tables["EquipmentComment"] = JsonNode.Parse(@"[ { ""ID_EquipmentComment"": 1, ""FR_Installation"": 7001, ""FR_Ansatte"": 102, ""CommentMessage"": ""Filter byttet"", ""CreationDate"": ""2024-05-01T10:00:00"" } ]");
            }))
            {
                // The office adds note 2 with a later date to the server only, after the device's
                // setup sync and before the host starts.
                Office(device, company => company["tables"]["EquipmentComment"].AsArray().Add(JsonNode.Parse(@"{ ""ID_EquipmentComment"": 2, ""FR_Installation"": 7001, ""FR_Ansatte"": 102, ""CommentMessage"": ""Lekkasje"", ""CreationDate"": ""2024-06-01T10:00:00"" }")));
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5002");
                    OpenSideMenuItem(host, "Equipment");
                    host.WaitForPage("InstallationId = 7001");
                    host.Type("tap ItemTappedCommand Items[0]");
                    host.WaitForPage("view model: InstallationDetailsViewModel");
                    host.Type("tap InstallationTabs[1].CheckIt");
                    // The fetched note is listed second, after the note already on the device.
                    var notes = host.WaitForPage("[1] EquipmentCommentListItemViewModel { Key = 2 }");
                    Assert.Contains("ItemNameSingular = \"comment\"", notes);
                    Assert.True(host.Quit(), host.Output);
                }
                // The fetched note is also stored in the device database.
                Assert.Equal("Lekkasje", device.Scalar<string>("SELECT CommentMessage FROM EquipmentComment WHERE ID_EquipmentComment = 2"));
            }
        }

        /// <summary>Job 77: "Refresh" on the events brings the office's change of an event.</summary>
        [Fact]
        public void EventRefreshBringsTheOfficesChange()
        {
            using (var device = new SyncedDevice(tables: tables => tables["OrderEvent"] = JsonNode.Parse(
                @"[ { ""ID_OrderEvent"": 2, ""FR_Order"": 5001, ""EventType"": 1, ""SpecificEventTime"": ""2030-06-01 10:00:00"", ""EventName"": ""Service"" } ]")))
            {
                // The event changes on the server only, so the list still shows Upcoming until
                // Refresh asks the server.
                Office(device, company => company["tables"]["OrderEvent"][0]["Status"] = 1);
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5002");
                    OpenSideMenuItem(host, "Events");
                    host.WaitForPage("[0] EventItemViewModel { State = Upcoming");
                    host.Type("tap RefreshCommand");
                    host.WaitForPage("[0] EventItemViewModel { State = Done");
                    Assert.True(host.Quit(), host.Output);
                }
            }
        }

        /// <summary>Job 61: starting a continuous timer sends its event to the server at once (TMSTimerChanged).</summary>
        [Fact]
        public void StartedTimerReachesTheServer()
        {
            // The module flags passed to the device decide which modules it has. The timer test
            // depends on them.
            using (var device = new SyncedDevice(SyncedDevice.AllModulesButTimers | 0x10))
            {
                Office(device, company =>
                {
                    company["settings"]["TMSSettings"] = 1;
                    company["settings"]["TMSDefaultSalCodeWork"] = 1;
                });
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5002");
                    host.Type("tap NavigationBarVM.HamburgerCommand");
                    host.Type("tap LocalSyncCommand");
                    // Starting the working day on 5001 starts the timer, and its event has to
                    // reach the server without a further sync.
                    SyncedDevice.StartDayWorkingOn5001(host);
                    JsonArray events = null;
                    // Polls the server file up to 100 times at 200 ms, about 20 seconds. The table
                    // may be missing at first, and ?. with ?? false keeps the loop going until an
                    // event for 5001 appears.
                    for (var i = 0; i < 100 && !(events?.Any(e => (int?)e["FR_Order"] == 5001) ?? false); i++)
                    {
                        Thread.Sleep(200);
                        events = JsonNode.Parse(File.ReadAllText(device.ServerData))["companies"][0]["tables"]["TimerEvent"]?.AsArray();
                    }
                    Assert.Contains(events, e => (int?)e["FR_Order"] == 5001);
                    Assert.True(host.Quit(), host.Output);
                }
            }
        }

        /// <summary>
        /// Jobs 75 and 72: another device took the employee over; the start's check finds the device forcefully logged
        /// out, the next list says so, and logging on again shows the multiple-devices report, whose "discard changes"
        /// keeps none of the device's unsent rows.
        /// </summary>
        [Fact]
        public void ForcedLogoutIsToldAndLoggingOnAgainDiscardsTheDevicesChanges()
        {
            // The lambda gets the tables object, so its parent is the company, whose settings hold
            // the auto-sync value.
            using (var device = new SyncedDevice(tables: tables => ((JsonObject)tables.Parent)["settings"]["AutoSyncInnstillinger"] = 64))
            {
                // Reads this device's installation id before the office hands the employee to
                // another device and marks this id as logged off.
                var guid = device.Scalar<string>("SELECT InstallasjonsGUID FROM Settings");
                Office(device, company =>
                {
                    company["employees"][0]["device"] = "other-device";
                    company["employees"][0]["loggedOff"] = new JsonArray(JsonValue.Create(guid));
                });
                // A time row with a negative id is an unsent change on the device, which the
                // discard must drop.
                device.Sql("INSERT INTO TidAnnet (IdTid, Ordrenummer, IdAns, IdLonn, Dato, Antall, Info) VALUES (-1, 5001, 101, 1, '2024-05-07 00:00:00', 2, 'Ekstra time')");
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5002");
                    var settings = Path.Combine(device.Data, "settings.json");
                    // The start's check records the forced logout in settings.json. The file is
                    // polled up to 150 times at 200 ms, about 30 seconds.
                    for (var i = 0; i < 150 && !File.ReadAllText(settings).Contains("\"IsForcefullyLoggedOut\": \"True\""); i++)
                    {
                        Thread.Sleep(200);
                    }
                    OpenSideMenuItem(host, "Orders");
                    // Opening Orders after the check shows the forced-logout notice first.
                    host.WaitForPage("view model: MultipleDevicesLoggedOutViewModel");
                    host.Type("tap OKCommand");
                    host.Type("tap NavigationBarVM.HamburgerCommand");
                    host.WaitForPage("IsForcefullyLoggedOut = True");
                    host.Type("tap LocalSyncCommand");
                    host.WaitForPage("view model: MultipleDevicesReportViewModel");
                    // Yes on the multiple-devices report discards the device's unsent changes
                    // before logging on again.
                    host.Type("tap YesCommand");
                    host.WaitForPage("view model: OrderListViewModel");
                    Assert.True(host.Quit(), host.Output);
                }
                // No negative-id time rows remain on the device.
                Assert.Equal(0, device.Scalar<int>("SELECT COUNT(*) FROM TidAnnet WHERE IdTid < 0"));
                var company = JsonNode.Parse(File.ReadAllText(device.ServerData))["companies"][0];
                // The discarded row never reached the server.
                Assert.DoesNotContain(company["tables"]["TidAnnet"].AsArray(), t => (string)t["Info"] == "Ekstra time");
                // The server's employee is bound to this device's installation id again.
                Assert.Equal(guid, (string)company["employees"][0]["device"]);
            }
        }

        /// <summary>Job 75: after a failed sync the order list offers the sync again; Retry syncs, and the list comes back without the popup.</summary>
        [Fact]
        public void RetryOnTheSyncPostponePopupSyncsAndClosesIt()
        {
            using (var device = new SyncedDevice())
            {
                var settings = Path.Combine(device.Data, "settings.json");
                // The last sync failed, longer ago than the wait before the popup (no failure time kept).
                var values = JsonNode.Parse(File.ReadAllText(settings)).AsObject();
                // A failed last sync with no failure time counts as older than the wait before the
                // popup, so the popup shows at start.
                values["SyncFailed"] = "True";
                values.Remove("LastFailedSyncDateTime");
                File.WriteAllText(settings, values.ToJsonString());
                using (var host = device.Start())
                {
                    host.WaitForPage("view model: SyncPostponeViewModel");
                    host.Type("tap RetryCommand");
                    // Polls settings.json up to 150 times at 200 ms until the retried sync has
                    // recorded success.
                    for (var i = 0; i < 150 && !File.ReadAllText(settings).Contains("\"SyncFailed\": \"False\""); i++)
                    {
                        Thread.Sleep(200);
                    }
                    host.WaitForPage("view model: OrderListViewModel");
                    Assert.True(host.Quit(), host.Output);
                }
            }
        }

        /// <summary>Job 31.</summary>
        [Fact]
        public void ArticleRequestListsTheStoresHoldingIt()
        {
            using (var device = new SyncedDevice())
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                OpenSideMenuItem(host, "Material");
                var page = host.WaitForPage("LargeText = \"Find article\"");
                // Captures the sub-item's path, such as "[2].NestedItems[0]", from the unfolded
                // menu, then taps Find article through it.
                host.Type($"tap Items{Regex.Match(page, @"(\[\d+\]\.NestedItems\[\d+\]) MenuItemViewModel \{ LargeText = ""Find article""").Groups[1].Value}.ItemTappedCommand");
                host.WaitForPage("view model: MaterialSearchViewModel");
                host.Type("set SelectedSearchSource.ListContentVM.SearchBarVM.SearchText 1012010");
                host.Type("tap SelectedSearchSource.ListContentVM.SearchBarVM.SearchCommand");
                host.Type("tap SelectedSearchSource.ListContentVM.Items[0].ContextMenuCommand");
                TapMenuItem(host, "Article request");
                host.WaitForPage("view model: ArticleRequestDetailsViewModel");
                host.Type("tap CheckCommand");
                page = host.WaitForPage("view model: ArticleListViewModel");
                // The request's check lists each store that holds the article with its stock,
                // including another employee's van.
                Assert.Contains("StoreName = \"Hovedlager Oslo\", StockLevel = \"Stock: 40\"", page);
                Assert.Contains("Owner = \"Kari Berg\", StoreName = \"Servicebil 2\", StockLevel = \"Stock: 6\"", page);
                Assert.True(host.Quit(), host.Output);
            }
        }

        /// <summary>Job 58: "Request" on an own-store item lists the stores that hold it.</summary>
        [Fact]
        public void StoreItemRequestListsTheStoresHoldingIt()
        {
            using (var device = new SyncedDevice())
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                OpenSideMenuItem(host, "Material");
                var page = host.WaitForPage("LargeText = \"Stock control\"");
                host.Type($"tap Items{Regex.Match(page, @"(\[\d+\]\.NestedItems\[\d+\]) MenuItemViewModel \{ LargeText = ""Stock control""").Groups[1].Value}.ItemTappedCommand");
                host.WaitForPage("[0] StoreItemViewModel { AricleNumber = \"1012010\"");
                host.Type("tap Items[0].ContextMenuCommand");
                TapMenuItem(host, "Request");
                host.WaitForPage("view model: StoreItemRequestDetailsViewModel");
                host.Type("tap CheckCommand");
                page = host.WaitForPage("view model: StoreItemRequestListViewModel");
                // Only the other store holding the item is asserted, with its owner and stock.
                Assert.Contains("Name = \"Servicebil 2\", Owner = \"Kari Berg\", StocklevelText = \"Stock: 6\"", page);
                Assert.True(host.Quit(), host.Output);
            }
        }

        /// <summary>Job 18: "Update entries" on a quote without prices, where the company allows quotes.</summary>
        [Fact]
        public void UpdateEntriesFillsTheQuotesPrices()
        {
            using (var device = new SyncedDevice())
            {
                // Quote creation is enabled in the device settings before the start, so the
                // quote's menu offers Accept.
                device.Sql("UPDATE Settings SET QuoteCreateAllowed = 1");
                using (var host = device.Start())
                {
                    host.WaitForPage("OrderId = 5002");
                    OpenSideMenuItem(host, "Quotes");
                    host.WaitForPage("QuoteId = \"8001 - Nytt kjøkken\"");
                    host.Type("tap Items[0].ContextMenuCommand");
                    TapMenuItem(host, "Accept");
                    // The quote has no prices, so its costs differ, and the app asks whether to
                    // update anyway.
                    host.WaitForPage("alert: \"\" \"The costs do not match the quote. Update anyway?\"");
                    host.Type("answer Yes");
                    host.WaitForPage("Fixed price is 0");
                    Assert.True(host.Quit(), host.Output);
                }
                // Yes fills the material's price from the server, 129.
                Assert.Equal(129.0, device.Scalar<double>("SELECT Price FROM QuoteOrderMaterial WHERE FR_QuoteOrder = 8001"));
                // Every hours-and-costs row of the quote is marked as price-synced.
                Assert.Equal(0, device.Scalar<int>("SELECT COUNT(*) FROM QuoteOrderHoursAndCosts WHERE FR_QuoteOrder = 8001 AND PricesSynced = 0"));
            }
        }

        /// <summary>Job 74.</summary>
        [Fact]
        public void LogOutLeavesTheDeviceLoggedOut()
        {
            using (var device = new SyncedDevice())
            using (var host = device.Start())
            {
                host.WaitForPage("OrderId = 5002");
                host.Type("tap NavigationBarVM.HamburgerCommand");
                // Before log-out, the side menu shows the device as the active one.
                host.WaitForPage("MultiDevice = DeviceActive");
                host.Type("tap LocalLogOutCommand");
                host.WaitForPage("view model: AboutViewModel");
                host.Type("tap NavigationBarVM.HamburgerCommand");
                // After log-out and the About page, the side menu shows the device as logged out.
                host.WaitForPage("MultiDevice = DeviceLoggedOut");
                Assert.True(host.Quit(), host.Output);
            }
        }
    }
}
