/*
 * End-to-end jobs on a SyncedDevice. The upgrade test marks the device database with an older
 * SQLite user_version, starts the host, expects a successful upgrade through to an order page, and
 * checks the new version and the row counts. The migration test builds an old-client copy of the
 * database without the columns in AddedColumns, adds an unsent receipt line, and writes a
 * Settings.xml with the device's port. It then sends a migration intent and checks that the
 * receipt line moved into the device database.
 */
using System.IO;
using System.Linq;
using SQLite;
using Xunit;

namespace NorbeVio.Tests.EndToEnd
{
    /// <summary>Job 81: an app update upgrades a database of an older version over its own rows. Job 80: data of the old client moves in.</summary>
    public class DatabaseUpgradeJobTests
    {
        [Fact]
        public void ADatabaseMarked20800UpgradesTo20900AndKeepsItsRows()
        {
            using (var device = new SyncedDevice())
            {
                // Counted before the upgrade so the count can be compared afterwards.
                var orders = device.Scalar<int>("SELECT COUNT(*) FROM Ordre");
                // user_version is the SQLite header field the test uses as the schema version, and
                // setting it marks the database as older.
                device.Sql("PRAGMA user_version = 20800");

                using (var host = device.Start())
                {
                    Assert.Contains("IsUpgradeSucceeded = True", host.WaitForPage("UpgradeFinished = True"));
                    host.Type("tap RightButtonCommand");
                    // Reaching an order page shows the app got past the upgrade and opened the
                    // data.
                    host.WaitForPage("OrderId = 5002");
                    host.Quit();
                }

                Assert.Equal(20900, device.Scalar<int>("PRAGMA user_version"));
                Assert.Equal(orders, device.Scalar<int>("SELECT COUNT(*) FROM Ordre"));
                // The upgrade must leave exactly one Settings row.
                Assert.Equal(1, device.Scalar<int>("SELECT COUNT(*) FROM Settings"));
            }
        }

        /// <summary>The columns the migration adds to each table of the old client (MigrateFromOldClientViewModel.UpdateDatabase).</summary>
        private const string AddedColumns = "SettingsLocal SettingsLocalId GlobalID|Settings Multidevice ChecklistSignedReadonly AllowPDAToEditMainOrderCategory " +
            "AllowPDAToEditExtraOrderCategory1 AllowPDAToEditExtraOrderCategory2 MaterialUpdateStockFromPlannedQuantity EditEquipmentRules " +
            "CreateOrdersOnSiteEquipmentOnContractOnly RequireStoreForNotUsedMaterials StoreAdjustmentsRequiresFromToStore ArticleNumberMustBeFromPriceListOrMisc " +
            "DefaultSecondaryCustomerLocked|Timeliste FR_RejectedBy RejectReason ID_Timeliste|Ansatte NormOfWeekHours NormOfWeekHoursFixedValue|" +
            "Kategori NewOrder AddChecklistOnlyIfDefinedOnInstallation|Favorittvare IdFavorittvare|EgetLager ID_EgetLager|Lagerendring ID_Lagerendring|" +
            "SyncLagerendring FR_FromStore|Prisliste VarenummerUpper Varenummer2Upper BeskrivelseUpper|PakkseddelVare ID_PakkseddelVare|Pakke VisIPrisliste IdBaksystem|" +
            "File Size|BestillingVare IdBestillingVare|SyncMottakVare ID_SyncMottakVare|Avdeling AvdelingTelefon AvdelingEPostAdresse|QuickListItem Info|" +
            "Ordre ActualFinishDate|Ordre_syncbackup ActualFinishDate|Materiell FR_DeltaStore ErpPicked|Materiell_syncbackup FR_DeltaStore ErpPicked|" +
            "Appointment ActualStartDate ActualEndDate|OrderInstallation Deleted|Installation ItemType LastCommentDateServer HasNewLocalComments|" +
            "OrderTask Result DataType InputRequired InfoRequired Print DontPrintNotRelevant ActivateSubitemValue ListSelectionRequired IsInteger IncludeTime " +
            "MinValue MaxValue ListItems Subitem DependencyID TaskListPosition|ChecklistDefault IgnoreAddChecklistOnlyIfDefinedOnInstallation";

        [Fact]
        public void Job80_TheOldClientsDataWithAReceiptLineMovesIn()
        {
            using (var device = new SyncedDevice())
            {
                // The old client's database: this schema without the columns the migration adds, and a receipt line not yet sent.
                var old = Path.Combine(device.Folder, "old.sqlite");
                File.Copy(device.Database, old);
                using (var database = new SQLiteConnection(old))
                {
                    // Views are dropped before the tables they may read are rebuilt.
                    foreach (var view in database.QueryScalars<string>("SELECT name FROM sqlite_master WHERE type = 'view'"))
                    {
                        database.Execute($"DROP VIEW \"{view}\"");
                    }
                    foreach (var table in AddedColumns.Split('|'))
                    {
                        var names = table.Split(' ');
                        // Keeps every column of the table except the listed ones, each quoted. For
                        // example, "Ansatte NormOfWeekHours NormOfWeekHoursFixedValue" keeps all
                        // Ansatte columns but those two.
                        var kept = string.Join(", ", database.GetTableInfo(names[0]).Select(c => '"' + c.Name + '"').Except(names.Skip(1).Select(n => '"' + n + '"')));
                        // CREATE TABLE AS SELECT copies the rows and kept columns but not keys or
                        // constraints. The copy then replaces the original by drop and rename.
                        database.Execute($"CREATE TABLE \"Old{names[0]}\" AS SELECT {kept} FROM \"{names[0]}\"");
                        database.Execute($"DROP TABLE \"{names[0]}\"");
                        database.Execute($"ALTER TABLE \"Old{names[0]}\" RENAME TO \"{names[0]}\"");
                    }
                    // OriginalVareNummer differs from VareNummer, so the final check shows that
                    // this column in particular moved.
                    database.Execute("INSERT INTO SyncMottakVare (IdBestilling, VareNummer, Antall, OriginalVareNummer) VALUES (301, '1012010', 2, '1012010X')");
                }
                var settings = Path.Combine(device.Folder, "Settings.xml");
                // Points the old client's settings at the local sync server on the device's port.
                File.WriteAllText(settings, $"<Settings><KEY_CONNECTION_IP>127.0.0.1</KEY_CONNECTION_IP><KEY_CONNECTION_PORT>{device.Port}</KEY_CONNECTION_PORT></Settings>");

                using (var host = device.Start())
                {
                    // The intent is sent only once an order page is showing.
                    host.WaitForPage("OrderId = 5002");
                    host.Type($"intent main MigrationData=true HandymanDatabase={old} Settings={settings}");
                    // Waits for the result text that starts with "Data migration" and requires it
                    // to report success.
                    Assert.Contains("FinishedWithSuccess = True", host.WaitForPage("ResultText = \"Data migration"));
                    host.Quit();
                }

                // The receipt line keyed by IdBestilling 301 must carry the old OriginalVareNummer
                // in the device database.
                Assert.Equal("1012010X", device.Scalar<string>("SELECT OriginalVareNummer FROM SyncMottakVare WHERE IdBestilling = 301"));
            }
        }
    }
}
