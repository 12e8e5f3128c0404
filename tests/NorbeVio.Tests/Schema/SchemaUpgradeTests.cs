/*
 * Builds the schema from an empty SQLite file by running every upgrade script, then checks that
 * the result matches the data layer's models. Upgrade is the shared first step: it resets the
 * file, confirms version 0, then reads the script queries and executes them in that order. The
 * first test compares versions, inserts one default row into each model mapped to a table of its
 * own name, selects every mapped column of every model, and checks that each field-length
 * validation rule names an existing column. The second test writes an order and its linked rows
 * through the raw connection, then reads them back through repositories resolved from a Unity
 * container filled by the Dal's registration.
 */
using NorbeVio.Bll.Managers;
using NorbeVio.Dal;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository;
using SQLite;
using System;
using System.Linq;
using Unity;
using Xunit;

namespace NorbeVio.Tests.Schema
{
    [Collection(TestDatabase.Collection)]
    public class SchemaUpgradeTests
    {
        /// <summary>
        /// Type names resolved under NorbeVio.Dal.Models with throwOnError set, so a name with no
        /// matching class fails the test. Models whose mapped table name differs from the type name
        /// are only queried below, never filled.
        /// </summary>
        private static readonly string[] ModelNames =
        {
            "Ansatte", "Appointment", "Avdeling", "Beskrivelse", "Bestilling", "BestillingVare", "ChecklistDefault", "Contract",
            "Document", "EgetLager", "EmployeeSalaryCode", "EquipmentComment", "EquipmentCommentLastSync", "EquipmentType",
            "EquipmentTypeMaterial", "Favorittvare", "File", "Grossist", "GrossistFTP", "GrossistLager", "GrossistProsjekt",
            "Holiday", "Hovedlager", "IncomeCategory", "Installation", "InstallationContract", "InstallationSLA", "Kategori",
            "Kunde", "KundeOppd", "Lager", "LagerKategori", "Lagerendring", "LocalAppointment", "LocalNotification", "LonnsArt",
            "Materiell", "MateriellInstalled", "MateriellKategori", "Mottak", "OfflineDocument", "OrderContact", "OrderEvent",
            "OrderExtraFolder", "OrderInstallation", "OrderTask", "Ordre", "Pakke", "PakkeVare", "Pakkseddel", "PakkseddelVare",
            "Plukkliste", "Plukkvare", "PrisOppd", "Prisliste", "QuickList", "QuickListItem", "QuoteOrder",
            "QuoteOrderHoursAndCosts", "QuoteOrderMaterial", "QuoteOrderTermsOfPayment", "ServerDeletes", "Settings",
            "SettingsLocal", "SignedHours", "SluttReg", "Sluttkontroll", "SluttkontrollType", "SyncBestilling",
            "SyncBestillingVare", "SyncLagerEndring", "SyncLagerStatus", "SyncMottak", "SyncMottakVare", "TekstType",
            "Terminologi", "TidAnnet", "Timeliste", "Timer", "TimerEvent", "TxtHva", "TxtHvor", "TxtOppgave", "Varegruppe",
            "VaregruppeType", "PurchaseOrderShoppingCart", "StockSettings", "VAnsatte", "VAppointmentsForCalendarUpdate",
            "VBaseCategory", "VCategoryReplacementCause", "VChecklist", "VChecklistList", "VChecklistType",
            "VChecklistTypeWithInactiveFlag", "VCustomerList", "VCustomerListNoEquipments", "VDescriptionList", "VDocumentList",
            "VEquipmentCommentList", "VFinishOrder", "VGrossistFtpReceiveList", "VGrossistWebServiceList", "VHoursAndCostsList",
            "VInstallationList", "VInstalledMaterialList", "VLager", "VLonnsArt", "VMaterialList",
            "VMaterialSearchDepartmentStore", "VMaterialSearchFavourite", "VMaterialSearchOrder", "VMaterialSearchOwnStore",
            "VMaterialSearchPackage", "VMaterialSearchPackagePicker", "VMaterialSearchPicklist", "VMaterialSearchPicklistPicker",
            "VMaterialSearchPriceList", "VOrderChecklistList", "VOrderContacts", "VOrderList", "VOrderLock",
            "VOrderServiceTaskList", "VOwnStore", "VOwnStoreCreatePurchaseOrder", "VPurchaseOrderItemsList",
            "VPurchaseOrderItemsListStore", "VPurchaseOrderList_Finished", "VPurchaseOrderList_NotSent",
            "VPurchaseOrderList_Receive", "VQuickList", "VQuickListItem", "VQuoteList", "VQuoteOrderMaterial",
            "VQuoteReportHoursAndCosts", "VQuoteReportInstallation", "VReceptionPackingListItem", "VReceptionPurchaseOrderItems",
            "VReportChecklist", "VReportChecklistItem", "VReportDescription", "VReportEquipment", "VReportHoursAndCosts",
            "VReportHoursSummary", "VReportInstallation", "VReportMaterial", "VReportOrderContact", "VReportOrderSummary",
            "VReportPicture", "VReportQuoteSummary", "VReportTimeRegistration", "VSalaryCodeView", "VSignLater",
            "VTMSAvailableTimers", "VTMSRunningTimer", "VTMSSettings", "VTMSTimerDayDurations", "VTaskList"
        };

        private static void Upgrade()
        {
            // StartEmpty leaves a zero-length file, so the stored version must read 0. Any other
            // value means the reset did not take effect and the upgrade would not start from
            // scratch.
            TestDatabase.StartEmpty();
            Assert.Equal(0, DatabaseUpgradeRepository.GetDatabaseVersion());

            var manager = new DatabaseUpgradeManager();
            // The progress callbacks do nothing and the out value is dropped; only the query list
            // is used.
            var queries = manager.ReadQueriesFromScriptFiles(_ => { }, 0.2, out _);
            manager.ExecuteQueries(queries, _ => { }, 0.8);
        }

        [Fact]
        public void UpgradeFromEmptyDatabaseMapsEveryModel()
        {
            Upgrade();

            // After a full upgrade the stored version must equal the application version, and the
            // manager must no longer ask for an upgrade.
            Assert.Equal(DatabaseUpgradeRepository.GetApplicationVersion(), DatabaseUpgradeRepository.GetDatabaseVersion());
            Assert.False(DatabaseUpgradeManager.DatabaseUpgradeRequired());

            using (var controller = new Controller())
            {
                var connection = controller.Context;
                // The scripts themselves must seed exactly one Settings row.
                Assert.Equal(1, connection.ExecuteScalar<int>("SELECT COUNT(*) FROM Settings"));
                // ExecuteScalar returns 0 when SettingsLocal has no row, so this passes only if
                // the scripts seed a row with a negative GlobalID.
                Assert.True(connection.ExecuteScalar<int>("SELECT GlobalID FROM SettingsLocal") < 0);

                var modelTypes = ModelNames.Select(name => typeof(Ordre).Assembly.GetType("NorbeVio.Dal.Models." + name, true)).ToList();
                // Settings and SettingsLocal are skipped because the scripts already seeded them,
                // and a second Settings row would break the single-row check above. Each default
                // instance must be accepted by its table, so a NOT NULL column without a default
                // fails here.
                foreach (var type in modelTypes.Where(type => connection.GetMapping(type).TableName == type.Name && type.Name != nameof(Settings) && type.Name != nameof(SettingsLocal)))
                {
                    connection.Insert(Activator.CreateInstance(type), type);
                }

                foreach (var type in modelTypes)
                {
                    var mapping = connection.GetMapping(type);
                    // Every mapped column is named and quoted, so a column missing from the table
                    // or view makes the query throw. This checks all models, including those that
                    // were not filled.
                    var columns = string.Join(", ", mapping.Columns.Select(column => "\"" + column.Name + "\""));
                    var rows = connection.Query(mapping, $"SELECT {columns} FROM \"{mapping.TableName}\" LIMIT 1");
                    // Only models that were filled above must return a row; the others may be
                    // empty.
                    if (mapping.TableName == type.Name)
                    {
                        Assert.Single(rows);
                    }
                }

                // Every field-length rule must point at a real column, matched case-insensitively,
                // in the table it names.
                foreach (var rule in DatabaseValidationRules.FieldLengthValidationRules)
                {
                    var columns = connection.GetTableInfo(rule.DatabaseTableName);
                    Assert.Contains(columns, column => string.Equals(column.Name, rule.DatabaseFieldName, StringComparison.OrdinalIgnoreCase));
                }
            }
        }

        /// <summary>
        /// Linked rows share employee 7, salary code 3, wholesaler 2 and the order key, so the list
        /// views can join them back together.
        /// </summary>
        [Fact]
        public void OrderWithHoursAndMaterialsReadsBackThroughListViews()
        {
            Upgrade();

            // The order key that the hours, material and purchase rows all reference.
            const int orderId = -5;
            using (var controller = new Controller())
            {
                var connection = controller.Context;
                connection.Insert(new Ansatte { IdAns = 7, Navn = "Kari Nordmann", IdBaksystem = "KN" });
                connection.Insert(new LonnsArt { IdLonn = 3, Beskrivelse = "Normal hours", IdBaksystem = "100", Enhet = 0 });
                connection.Insert(new Grossist { ID_Grossist = 2, Navn = "Elektro AS", IdBaksystem = "EL" });
                connection.Insert(new Ordre { IdOrdre = orderId, Ordrenummer = "1001", KundeNavn = "Hansen", Tilstand = NorbeVio.Dal.Enums.OrderStatus.OrderStatusNewNoNumber, IdAns = 7 });
                // The hours row stores 2.5 hours on the order, linked to employee 7 and salary
                // code 3.
                connection.Insert(new TidAnnet { IdTid = -1, Ordrenummer = orderId, IdAns = 7, IdLonn = 3, Dato = "2024-05-02", Antall = 2.5, LokalID = "L1" });
                connection.Insert(new Materiell { IdMatr = -1, OrdreNummer = orderId, IdAns = 7, VareNummer = "1234567", FR_Grossist = 2, Beskrivelse = "Cable", Antall = 4, Pris = 12.5 });
                // One purchase row on the order is what makes PurchaseCount equal 1.
                connection.Insert(new Bestilling { IdBestilling = -1, IdOrdre = orderId });
            }

            // The controller above is already disposed, so the repositories read the rows through
            // their own connection from this container.
            var container = new UnityContainer();
            new DataAccessRegistration().InitializeModule(container);

            var orderList = container.Resolve<IOrderListViewRepository>();
            var order = orderList.FindById(orderId);
            Assert.Equal("1001", order.Ordrenummer);
            Assert.Equal("Hansen", order.KundeNavn);
            Assert.Equal(1, order.PurchaseCount);
            // GetOrders is compared with 1, the single order inserted here.
            Assert.Equal(1, orderList.GetOrders());

            var hours = Assert.Single(container.Resolve<IHoursAndCostsListViewRepository>().GetHoursAndCostsList(orderId));
            Assert.Equal(2.5, hours.Antall);
            Assert.Equal("Kari Nordmann", hours.Navn);
            Assert.Equal("Normal hours", hours.Beskrivelse);
            // LonnsartId comes from the salary code's IdBaksystem ("100"), not from its key 3.
            Assert.Equal("100", hours.LonnsartId);

            var material = Assert.Single(container.Resolve<IMaterialListViewRepository>().Get(x => x.Ordrenummer == orderId));
            Assert.Equal("Cable", material.Beskrivelse);
            // TotalPrice is Antall times Pris: 4 × 12.5 = 50.
            Assert.Equal(50, material.TotalPrice);
            Assert.Equal("Elektro AS", material.GrossistNavn);
            Assert.Equal("Kari Nordmann", material.EmployeeName);
        }
    }
}
