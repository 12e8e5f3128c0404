/*
 * Tests for the tables the device sends besides orders, built on helpers shared with the
 * constructor in the other part of the class. SyncOkAsync runs a two-way sync and fails with the
 * client's error text. Device runs SQL on the device database, Server reads one table from the
 * sync server's JSON data file, and EditServer rewrites that file between syncs. Each test seeds
 * the server, syncs, changes device rows, syncs again, checks the server file and the device, then
 * syncs once more to show the device keeps its data.
 */
using NorbeVio.Dal.Core;
using NorbeVio.Sync;
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Xunit;
using File = System.IO.File;

namespace NorbeVio.Tests.Sync
{
    /// <summary>
    /// The tables the device sends up besides the order tables, one group a test: what it changed reaches the server's
    /// data file and is still on the device after the next sync.
    /// </summary>
    public partial class SyncClientTests
    {
        /// <summary>
        /// Uses the password seeded for the only employee in the server data; any result other than
        /// Success fails with the client's formatted error text.
        /// </summary>
        private async Task SyncOkAsync()
        {
            var result = await SyncAsync("ola123");
            Assert.True(result.GetSyncResultCode() == SyncResultEnum.Success, result.GetFormattedErrorText());
        }

        /// <summary>
        /// Each call opens and disposes its own Controller, so no connection stays open across the
        /// next sync.
        /// </summary>
        private static void Device(string sql, params object[] args)
        {
            using (var controller = new Controller())
            {
                controller.Context.Execute(sql, args);
            }
        }

        private static T Device<T>(string sql, params object[] args)
        {
            using (var controller = new Controller())
            {
                return controller.Context.ExecuteScalar<T>(sql, args);
            }
        }

        /// <summary>
        /// Reads the file anew on each call, so the result reflects what the server wrote during
        /// the last sync; the table sits under companies[0].tables.
        /// </summary>
        private JsonArray Server(string table) => (JsonArray)JsonNode.Parse(File.ReadAllText(_dataFile))["companies"][0]["tables"][table];

        /// <summary>
        /// Parses the whole file, lets the caller change the first company's object in place, then
        /// writes the whole document back.
        /// </summary>
        private void EditServer(Action<JsonObject> edit)
        {
            var root = JsonNode.Parse(File.ReadAllText(_dataFile));
            edit(root["companies"][0].AsObject());
            File.WriteAllText(_dataFile, root.ToJsonString());
        }

        [Fact]
        public async Task SendQueuesReachTheServerAndAreEmptiedOnTheDevice()
        {
            // Gives the server store number 7 and two own-store items with stock levels 10 and 5,
            // which the first sync brings down.
            EditServer(company =>
            {
                company["settings"]["LagerNr"] = 7;
                company["tables"]["EgetLager"] = JsonNode.Parse(@"[ { ""ID_EgetLager"": 1, ""VareNummer"": ""1012010"", ""Beholdning"": 10.0 }, { ""ID_EgetLager"": 2, ""VareNummer"": ""1405210"", ""Beholdning"": 5.0 } ]");
            });
            await SyncOkAsync();
            // A plain purchase row with a negative key that sits in no send queue; the last
            // asserts check it survives the syncs with its name.
            Device("INSERT INTO Bestilling (IdBestilling, Navn, Sendt, SendeMetode) VALUES (-2, 'Van stock', 1, 4)");
            // A queued purchase with one line, both under key -3. The server must give it a
            // positive key and move the line to that key too.
            Device("INSERT INTO SyncBestilling (IdBestilling, Navn, Sendt, Sendemetode, IdOrdre) VALUES (-3, 'Van stock', 1, 4, 5001)");
            Device("INSERT INTO SyncBestillingVare (IdBestilling, VareNummer, Antall, LinjeNummer) VALUES (-3, '1012010', 4, 1)");
            Device("INSERT INTO SyncMottak (IdBestilling, Navn, UnikID) VALUES (-5, 'Delivery', 'U1')");
            Device("INSERT INTO SyncMottakVare (IdBestilling, VareNummer, Antall, Mottatt) VALUES (-5, '1012010', 4, 1)");
            // The first item drops from 10 to 8 on the device, and a change of -2 is queued for
            // store 7.
            Device("UPDATE EgetLager SET Beholdning = 8 WHERE VareNummer = '1012010'");
            Device("INSERT INTO SyncLagerEndring (Type, VareNummer, Beholdning, FR_Lager) VALUES (0, '1012010', -2, 7)");
            // A status row that sets the second item's level to 3.
            Device("INSERT INTO SyncLagerStatus (VareNummer, Beholdning) VALUES ('1405210', 3)");

            await SyncOkAsync();

            var order = Assert.Single(Server("SyncBestilling"));
            Assert.True((int)order["IdBestilling"] > 0);
            Assert.Equal(5001, (int)order["IdOrdre"]);
            Assert.Equal((int)order["IdBestilling"], (int)Assert.Single(Server("SyncBestillingVare"))["IdBestilling"]);
            Assert.Equal("U1", (string)Assert.Single(Server("SyncMottak"))["UnikID"]);
            Assert.Single(Server("SyncMottakVare"));
            Assert.Equal(-2.0, (double)Assert.Single(Server("SyncLagerEndring"))["Beholdning"]);
            Assert.Single(Server("SyncLagerStatus"));
            // Server stock ends at 8 for the first item, which matches both the device value and
            // 10 minus the queued 2, and at 3 for the second item, the status level rather than
            // its old 5.
            Assert.Equal(new[] { 8.0, 3.0 }, Server("EgetLager").Select(r => (double)r["Beholdning"]).ToArray());
            // After the sync every send queue on the device must be empty.
            foreach (var queue in new[] { "SyncBestilling", "SyncBestillingVare", "SyncMottak", "SyncMottakVare", "SyncLagerEndring", "SyncLagerStatus" })
            {
                Assert.Equal(0, Device<int>("SELECT COUNT(*) FROM " + queue));
            }

            // A third sync must not send the purchase again, and must not overwrite the device's
            // own purchase or its stock of 8.
            await SyncOkAsync();
            Assert.Single(Server("SyncBestilling"));
            Assert.Equal("Van stock", Device<string>("SELECT Navn FROM Bestilling WHERE IdBestilling = -2"));
            Assert.Equal(8.0, Device<double>("SELECT Beholdning FROM EgetLager WHERE VareNummer = '1012010'"));
        }

        [Fact]
        public async Task NewQuicklistGetsServerKeysAndStays()
        {
            await SyncOkAsync();
            // A new list and item with negative keys; the item points at the list's temporary key
            // -10.
            Device("INSERT INTO QuickList (ID_QuickList, Name) VALUES (-10, 'Service visit')");
            Device("INSERT INTO QuickListItem (ID_QuickListItem, FR_QuickList, FR_Lonnsart, Quantity) VALUES (-11, -10, 1, 1.5)");
            // Sets the flag that has the quick lists sent on the next sync.
            Device("UPDATE Settings SET QuicklistChanged = 1");

            await SyncOkAsync();

            var list = Assert.Single(Server("QuickList"));
            Assert.Equal("Service visit", (string)list["Name"]);
            // On the server, the item's FR_QuickList must equal the key the server gave the list,
            // so the temporary key was remapped.
            Assert.Equal((int)list["ID_QuickList"], (int)Assert.Single(Server("QuickListItem"))["FR_QuickList"]);
            // The send flag is cleared once the lists are sent.
            Assert.Equal(0, Device<int>("SELECT QuicklistChanged FROM Settings"));
            await SyncOkAsync();
            // After the next sync the device item points at the server's list key as well.
            Assert.Equal((int)list["ID_QuickList"], Device<int>("SELECT FR_QuickList FROM QuickListItem WHERE Quantity = 1.5"));
            Assert.Equal("Service visit", Device<string>("SELECT Name FROM QuickList"));
        }

        [Fact]
        public async Task TasksAddedMovedAndDeletedInMyTasksReachTheServer()
        {
            // Two server appointments for employee 101; the first is kept and changed, the second
            // is removed from the device.
            EditServer(company => company["tables"]["Appointment"] = JsonNode.Parse(@"[ { ""ID_Appointment"": 1, ""FR_Ansatt"": 101, ""Subject"": ""Kept"", ""StartDate"": ""2024-05-06 08:00:00"" }, { ""ID_Appointment"": 2, ""FR_Ansatt"": 101, ""Subject"": ""Dropped"" } ]"));
            await SyncOkAsync();
            // The test sets ChangeFlag 3 on a new row with a negative key, 1 on an edited row and
            // 2 on a row to drop. The asserts below show the result on the server: the new row
            // gets a key above 2, the edit arrives, and the dropped row disappears.
            Device("INSERT INTO Appointment (ID_Appointment, FR_Ansatt, Subject, ChangeFlag, FR_Ordre) VALUES (-20, 101, 'Order materials', 3, 5001)");
            Device("UPDATE Appointment SET StartDate = '2024-05-07 09:00:00', ChangeFlag = 1 WHERE ID_Appointment = 1");
            Device("UPDATE Appointment SET ChangeFlag = 2 WHERE ID_Appointment = 2");

            await SyncOkAsync();

            var tasks = Server("Appointment");
            Assert.Equal(new[] { "Kept", "Order materials" }, tasks.Select(t => (string)t["Subject"]).ToArray());
            Assert.Equal("2024-05-07 09:00:00", (string)tasks[0]["StartDate"]);
            Assert.True((int)tasks[1]["ID_Appointment"] > 2);
            await SyncOkAsync();
            // Reads the two device subjects ordered by key, one row per offset 0 and 1.
            Assert.Equal(new[] { "Kept", "Order materials" }, Enumerable.Range(0, 2).Select(i => Device<string>("SELECT Subject FROM Appointment ORDER BY ID_Appointment LIMIT 1 OFFSET ?", i)).ToArray());
            // No temporary keys and no change flags may remain on the device.
            Assert.Equal(0, Device<int>("SELECT COUNT(*) FROM Appointment WHERE ID_Appointment < 0 OR ChangeFlag <> 0"));
        }

        [Fact]
        public async Task EquipmentEditsAndCommentsReachTheServer()
        {
            EditServer(company =>
            {
                // Turns on the server setting for equipment edits and seeds one installation that
                // has a comment.
                company["settings"]["AllowEditEquipment"] = 1;
                company["tables"]["Installation"] = JsonNode.Parse(@"[ { ""ID_Installation"": 300, ""InstallationName"": ""Heat pump"", ""FR_Kunde"": 1001, ""Comment"": ""Old note"" } ]");
            });
            await SyncOkAsync();
            // The comment is set to an empty string and the row is marked changed; the server must
            // store the empty value rather than keep the old note.
            Device("UPDATE Installation SET InstallationName = 'Heat pump hall', Comment = '', Changed = 1 WHERE ID_Installation = 300");
            // A new comment with a negative key; the last assert finds it on the device under the
            // key the server gave it.
            Device("INSERT INTO EquipmentComment (ID_EquipmentComment, FR_Installation, FR_Ansatte, CommentMessage, ChangeFlag) VALUES (-30, 300, 101, 'Filter changed', 1)");

            await SyncOkAsync();

            var equipment = Assert.Single(Server("Installation"));
            Assert.Equal("Heat pump hall", (string)equipment["InstallationName"]);
            Assert.Equal("", (string)equipment["Comment"]);
            var comment = Assert.Single(Server("EquipmentComment"));
            Assert.Equal(300, (int)comment["FR_Installation"]);
            await SyncOkAsync();
            Assert.Equal("Heat pump hall", Device<string>("SELECT InstallationName FROM Installation WHERE ID_Installation = 300"));
            Assert.Equal("Filter changed", Device<string>("SELECT CommentMessage FROM EquipmentComment WHERE ID_EquipmentComment = ?", (int)comment["ID_EquipmentComment"]));
        }

        [Fact]
        public async Task ClearedValuesClearOnTheServerAndTheOfficeMessageStays()
        {
            // The description starts as internal (Intern 1). The device then sets it to 0, and a
            // zero value has to reach the server.
            EditServer(company => company["tables"]["Beskrivelse"] = JsonNode.Parse(@"[ { ""IdBeskr"": 40, ""OrdreNummer"": 5001, ""Tekst"": ""Inside job"", ""Intern"": 1 } ]"));
            await SyncOkAsync();
            Device("UPDATE Beskrivelse SET Intern = 0, Tekst = 'Shown on invoice' WHERE IdBeskr = 40");
            // The device writes DeltMelding while the server changes Melding on the same order.
            // After the sync both survive: the server keeps its Melding and gains DeltMelding, and
            // the device receives Melding.
            Device("UPDATE Ordre SET DeltMelding = 'Need a ladder' WHERE IdOrdre = 5001");
            EditServer(company => company["tables"]["Ordre"][0]["Melding"] = "Customer is away on Monday");

            await SyncOkAsync();

            var description = Assert.Single(Server("Beskrivelse"));
            Assert.Equal(0, (int)description["Intern"]);
            Assert.Equal("Shown on invoice", (string)description["Tekst"]);
            var order = Server("Ordre")[0];
            Assert.Equal("Customer is away on Monday", (string)order["Melding"]);
            Assert.Equal("Need a ladder", (string)order["DeltMelding"]);
            Assert.Equal("Customer is away on Monday", Device<string>("SELECT Melding FROM Ordre WHERE IdOrdre = 5001"));
        }

        [Fact]
        public async Task PriceListReachesTheDeviceAndTheRequestFlagsClear()
        {
            EditServer(company => company["tables"]["Prisliste"] = JsonNode.Parse(@"[ { ""VareNummer"": ""1012010"", ""Beskrivelse"": ""Automatsikring C16"", ""Enhet"": ""STK"", ""Pris"": 129.0 }, { ""VareNummer"": ""ab-77"", ""VareNummer2"": ""x1"", ""Beskrivelse"": ""Kabel"", ""Pris"": 12.5 } ]"));
            await SyncOkAsync();
            Assert.Equal(2, Device<int>("SELECT COUNT(*) FROM Prisliste"));
            // The upper-case columns are filled on the device from the downloaded values: "ab-77",
            // "x1" and "Kabel" become "AB-77|X1|KABEL".
            Assert.Equal("AB-77|X1|KABEL", Device<string>("SELECT VarenummerUpper || '|' || Varenummer2Upper || '|' || BeskrivelseUpper FROM Prisliste WHERE VareNummer = 'ab-77'"));

            // Local price edits survive an ordinary sync, so the price list is not downloaded
            // again unless it is requested.
            Device("UPDATE Prisliste SET Pris = 1");
            await SyncOkAsync();
            Assert.Equal(2, Device<int>("SELECT COUNT(*) FROM Prisliste WHERE Pris = 1"));

            // The two request flags make the next sync download the server prices again, and both
            // are reset afterwards. Ordered by VareNummer, "1012010" sorts before "ab-77", so the
            // prices read 129.0 and then 12.5.
            Device("UPDATE Settings SET ErstattPris = 1, TabellerRAS = 128");
            await SyncOkAsync();

            Assert.Equal(new[] { 129.0, 12.5 }, Enumerable.Range(0, 2).Select(i => Device<double>("SELECT Pris FROM Prisliste ORDER BY VareNummer LIMIT 1 OFFSET ?", i)).ToArray());
            Assert.Equal(0, Device<int>("SELECT ErstattPris + TabellerRAS FROM Settings"));
        }

        [Fact]
        public async Task ReplaceAllStoreContentBringsTheServerStoreOnce()
        {
            EditServer(company => company["tables"]["EgetLager"] = JsonNode.Parse(@"[ { ""ID_EgetLager"": 1, ""VareNummer"": ""1012010"", ""Beholdning"": 10.0 } ]"));
            await SyncOkAsync();
            Assert.Equal(10.0, Device<double>("SELECT Beholdning FROM EgetLager"));
            // A local stock edit survives an ordinary sync.
            Device("UPDATE EgetLager SET Beholdning = 6");

            await SyncOkAsync();
            Assert.Equal(6.0, Device<double>("SELECT Beholdning FROM EgetLager"));

            // The replace flag brings the server's level of 10 back down and is then reset to 0.
            Device("UPDATE Settings SET OppdatEgetLager = 1");
            await SyncOkAsync();
            Assert.Equal(10.0, Device<double>("SELECT Beholdning FROM EgetLager"));
            Assert.Equal(0, Device<int>("SELECT OppdatEgetLager FROM Settings"));
        }
    }
}
