/*
 * Copies data from an older client's SQLite database file and settings XML file into the current
 * app, showing progress and a final result on screen. When the page initializes, a background task
 * runs UpdateDatabase and then UpdateSharedPreferences, using the two file paths from the
 * navigation data. UpdateDatabase attaches the old file, empties each current table and refills it
 * from the old one inside one transaction, and advances ProgressValue for each table. The
 * Cancellation token source is shared by the task, the per-table check and CancelCommand. Whatever
 * the outcome, both input files are deleted, progress is set to full and the cancellation source
 * is cancelled and cleared.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.XmlModels.Migration;
using NorbeVio.Core.Helpers.Xml;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Logging;
using Xamarin.Forms;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.Messaging;

namespace NorbeVio.Content.MigrateFromOldClient
{
    /// <summary>
    /// View model for the migration page; the navigation data type is the nested NavigationData,
    /// whose two paths are read through Context.
    /// </summary>
    public class MigrateFromOldClientViewModel : NavigationContentViewModel<MigrateFromOldClientViewModel.NavigationData>
    {
        /// <summary>
        /// Target for every value read from the old settings file; injected through the
        /// constructor.
        /// </summary>
        private readonly ISharedPreferences _sharedPreferences;

        /// <summary>
        /// Backing value for ProgressValue, kept in the range 0 to 1 by UpdateProgressbar.
        /// </summary>
        private double _progress;

        /// <summary>
        /// Set once the migration task has run to the end without an exception; paired with
        /// _finishedWithNoSuccess, and at most one of the two is set by the task.
        /// </summary>
        private bool _finishedWithSuccess;

        public ICommand CancelCommand { get; }

        public ICommand CloseCommand { get; }

        public double ProgressValue
        {
            get => _progress;
            set
            {
                // ProgressValueText is derived from this value, so its change is raised only when
                // SetField reports an actual change.
                if (SetField(ref _progress, value))
                {
                    OnPropertyChanged(nameof(ProgressValueText));
                }
            }
        }

        /// <summary>
        /// The fraction is scaled to percent and truncated, not rounded: 0.456 gives 45 and shows
        /// as "45%".
        /// </summary>
        public string ProgressValueText => $"{(int)(ProgressValue * 100)}%";

        public string ResultText { get => _resultText; set => SetField(ref _resultText, value); }

        private string _resultText = "";

        /// <summary>
        /// Adds increment to the progress but clamps at 1. With progress at 0.95, an increment of
        /// 0.1 would give 1.05, so the else branch sets exactly 1. An increment of 0 leaves the
        /// value unchanged.
        /// </summary>
        private void UpdateProgressbar(double increment)
        {
            // A sum of exactly 1 also takes the else branch, which stores the same value 1.
            if ((ProgressValue + increment) < 1)
            {
                ProgressValue += increment;
            }
            else
            {
                ProgressValue = 1;
            }
        }

        /// <summary>
        /// Finished and ResultTextColor both depend on this flag, so their change notifications are
        /// raised on every set, even when the value did not change.
        /// </summary>
        public bool FinishedWithSuccess
        {
            get => _finishedWithSuccess;
            set
            {
                SetField(ref _finishedWithSuccess, value);
                OnPropertyChanged(nameof(Finished));
                OnPropertyChanged(nameof(ResultTextColor));
            }
        }

        private bool _finishedWithNoSuccess;

        /// <summary>
        /// Failure counterpart of FinishedWithSuccess; it raises the same two dependent
        /// notifications, so the view sees Finished turn true on either path.
        /// </summary>
        public bool FinishedWithNoSuccess
        {
            get => _finishedWithNoSuccess;
            set
            {
                SetField(ref _finishedWithNoSuccess, value);
                OnPropertyChanged(nameof(Finished));
                OnPropertyChanged(nameof(ResultTextColor));
            }
        }

        /// <summary>
        /// True once either outcome flag is set; stays false while the migration is still running.
        /// </summary>
        public bool Finished => FinishedWithSuccess || FinishedWithNoSuccess;

        /// <summary>
        /// Reads the colour from the application resource dictionary on each access. Any state
        /// other than success, including the time before the migration finishes, resolves to the
        /// red entry.
        /// </summary>
        public Color ResultTextColor => FinishedWithSuccess ? (Color)Application.Current.Resources["BlackTextColor"] : (Color)Application.Current.Resources["RedTextColor"];

        /// <summary>
        /// Only sets up state; the migration itself starts later in OnInitializeAsync.
        /// </summary>
        public MigrateFromOldClientViewModel(MenuController menuController, ISharedPreferences sharedPreferences)
            : base(menuController)
        {
            _sharedPreferences = sharedPreferences;
            // The hamburger menu is hidden while migrating and shown again in the task's finally
            // block.
            NavigationBarVM.Title = SharedStrings.Migrate;
            NavigationBarVM.ForceHideHamburger = true;
            // Created here so the token exists before OnInitializeAsync passes it to Task.Run and
            // before CancelCommand can be invoked.
            Cancellation = new CancellationTokenSource();
            // Progress starts at 0, so this call leaves it at 0.
            UpdateProgressbar(0);

            // Cancelling only requests a stop. It takes effect at the per-table check in
            // UpdateDatabase, or earlier if Task.Run has not yet started the work, and not during
            // the settings step.
            CancelCommand = new CustomCommand(() =>
            {
                Cancellation.Cancel();
                return Task.CompletedTask;
            });
        }

        /// <summary>
        /// Shared between the background task, UpdateDatabase's loop and CancelCommand; the task's
        /// finally block sets it to null once the work is over.
        /// </summary>
        public CancellationTokenSource Cancellation { get; set; }

        /// <summary>
        /// Starts the migration without awaiting it and returns a completed task at once, so page
        /// initialization does not wait for the copy.
        /// </summary>
        protected override Task OnInitializeAsync()
        {
            // The work runs on a thread-pool thread. Properties such as ProgressValue, ResultText
            // and the outcome flags are therefore set from that thread.
            _ = Task.Run(() =>
              {
                  try
                  {
                      // Database first, then settings; if the database step throws, the settings
                      // are not touched and control goes to the catch.
                      ExecuteUploadDatabaseCommand();
                      // Set before ResultText, so the colour switches to the success resource as
                      // the text appears.
                      FinishedWithSuccess = true;
                      ResultText = SharedStrings.MigrationSuccesfull;
                      // Reached only after both steps completed; the platform service is looked up
                      // through DependencyService at this point.
                      DependencyService.Get<ILifeCycleService>().ConfirmSuccesfullMigrationToOldClient();

                      // Notifies subscribers as if a sync had finished, so other screens can react
                      // to the newly copied data.
                      Messenger.Send(new SyncFinishedMessage(), null);
                  }
                  catch (Exception ex)
                  {
                      // Any exception, including the OperationCanceledException from a cancel
                      // request, ends up here and marks the run as failed.
                      FinishedWithNoSuccess = true;
                      // The exception message is appended in brackets when it is non-empty; an
                      // empty or null message leaves just the failure text.
                      ResultText = SharedStrings.MigrationFailed + (string.IsNullOrEmpty(ex.Message) ? "" : $" [{ex.Message}]");
                  }
                  finally
                  {
                      // Logs whichever result text was set, on success or failure.
                      Logger.Info(ResultText);
                      // Both input files are removed whether or not the migration succeeded, so a
                      // failed run cannot simply be retried with the same files.
                      System.IO.File.Delete(Context.FilePathDatabase);
                      System.IO.File.Delete(Context.FilePathSettings);
                      // Passing 1 always reaches the clamp in UpdateProgressbar, so the bar ends
                      // at 100% even after a failure part way through.
                      UpdateProgressbar(1);
                      NavigationBarVM.ForceHideHamburger = false;
                      // The null-conditional call covers the source already being null, and
                      // cancelling here leaves the token in a cancelled state once the work is
                      // done.
                      Cancellation?.Cancel();
                      Cancellation = null;
                  }
              }, Cancellation.Token);
            // The boolean result is only used as an already-completed Task; it does not signal the
            // outcome of the migration.
            return Task.FromResult(false);
        }

        /// <summary>
        /// Row type for the sqlite_master query; only the name column is mapped.
        /// </summary>
        private class TableInfo
        {
            public string Name { get; set; }
        }

        /// <summary>
        /// Copies the old database into the current one, table by table, inside one transaction.
        /// Each table is first emptied, then refilled from the same-named table in the attached
        /// file. Extra trailing values are added where the current table has more columns.
        /// </summary>
        private void UpdateDatabase(string filePath)
        {
            // The controller is disposed when the using block ends, after the finally block has
            // detached the old database.
            using (var dbController = new Controller())
            {
                // The file path is passed as a bound parameter, and the old database is reachable
                // as OldAppDB for the rest of this method.
                var attachStatement = "ATTACH DATABASE ? As 'OldAppDB'";
                // Attach happens outside the try, so if it fails the detach in the finally block
                // is not attempted.
                dbController.Context.Execute(attachStatement, filePath);

                try
                {
                    // An unqualified sqlite_master lists the tables of the main, current database.
                    // The set of tables to fill is therefore taken from the current schema, and
                    // each of those names must also exist in OldAppDB, or its INSERT fails.
                    var tables = dbController.Context.Query<TableInfo>("SELECT name FROM sqlite_master WHERE type = 'table'");
                    // Spreads 90% of the bar over the tables: 30 tables give a step of 0.03 each,
                    // reaching about 0.9 after the loop. With zero tables the division yields
                    // infinity in double arithmetic, but the loop then never uses it.
                    var progressStep = (double)0.9 / tables.Count;
                    UpdateProgressbar(0);

                    // All deletes and inserts run in one transaction, and an exception thrown in
                    // the loop leaves the delegate, so later tables are not processed.
                    dbController.Context.RunInTransaction(() =>
                    {
                        foreach (var tableInfo in tables)
                        {
                            // Checked once per table before anything is deleted; a cancel request
                            // raises OperationCanceledException, which flows out through the
                            // transaction to the caller's catch.
                            Cancellation.Token.ThrowIfCancellationRequested();
                            Logger.Info(tableInfo.Name);
                            // Runs for every table, including those excluded from the copy below.
                            // Those tables end up empty after migration.
                            dbController.Context.Execute("DELETE FROM " + tableInfo.Name);
                            // Table names are compared case-insensitively. Each branch matches one
                            // table name whose current schema has columns the old one lacks.
                            if (String.Equals(tableInfo.Name, "SettingsLocal", StringComparison.OrdinalIgnoreCase))
                            {
                                // INSERT without a column list is positional: the old table's
                                // columns followed by the listed constants must match the current
                                // table's column count and order.
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT *, 0 AS SettingsLocalId, -1000 AS GlobalID FROM OldAppDB." + tableInfo.Name);
                            }
                            else if (String.Equals(tableInfo.Name, "Settings", StringComparison.OrdinalIgnoreCase))
                            {
                                // Each appended constant supplies one column that the old Settings
                                // table does not have, in the current table's column order.
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT *, 0 AS Multidevice, 0 AS ChecklistSignedReadonly, 0 AS AllowPDAToEditMainOrderCategory, 0 AS AllowPDAToEditExtraOrderCategory1, 0 AS AllowPDAToEditExtraOrderCategory2, 0 AS MaterialUpdateStockFromPlannedQuantity, 0 AS EditEquipmentRules, 0 AS CreateOrdersOnSiteEquipmentOnContractOnly, 0 AS RequireStoreForNotUsedMaterials, 0 AS StoreAdjustmentsRequiresFromToStore, 0 AS ArticleNumberMustBeFromPriceListOrMisc, 0 AS DefaultSecondaryCustomerLocked FROM OldAppDB." + tableInfo.Name);
                            }
                            else if (String.Equals(tableInfo.Name, "Timeliste", StringComparison.OrdinalIgnoreCase))
                            {
                                // Null for the last appended column leaves that value to the
                                // current schema's handling of null for that column.
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT *, 0 AS FR_RejectedBy, '' AS RejectReason, null AS ID_Timeliste FROM OldAppDB." + tableInfo.Name);
                            }
                            else if (String.Equals(tableInfo.Name, "Ansatte", StringComparison.OrdinalIgnoreCase))
                            {
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT *, 0 AS NormOfWeekHours, 0 AS NormOfWeekHoursFixedValue FROM OldAppDB." + tableInfo.Name);
                            }
                            else if (String.Equals(tableInfo.Name, "Kategori", StringComparison.OrdinalIgnoreCase))
                            {
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT *, 0 AS NewOrder, 0 AS AddChecklistOnlyIfDefinedOnInstallation FROM OldAppDB." + tableInfo.Name);
                            }
                            else if (String.Equals(tableInfo.Name, "Favorittvare", StringComparison.OrdinalIgnoreCase))
                            {
                                // As in the branches below that append only null, the old columns
                                // are copied and the single trailing column is left null.
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT *, null AS IdFavorittvare FROM OldAppDB." + tableInfo.Name);
                            }
                            else if (String.Equals(tableInfo.Name, "EgetLager", StringComparison.OrdinalIgnoreCase))
                            {
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT *, null AS ID_EgetLager FROM OldAppDB." + tableInfo.Name);
                            }
                            else if (String.Equals(tableInfo.Name, "Lagerendring", StringComparison.OrdinalIgnoreCase))
                            {
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT *, null AS ID_Lagerendring FROM OldAppDB." + tableInfo.Name);
                            }
                            else if (String.Equals(tableInfo.Name, "SyncLagerendring", StringComparison.OrdinalIgnoreCase))
                            {
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT *, 0 AS FR_FromStore FROM OldAppDB." + tableInfo.Name);
                            }
                            else if (String.Equals(tableInfo.Name, "Prisliste", StringComparison.OrdinalIgnoreCase))
                            {
                                // The three appended columns are computed from the old row's
                                // values, as upper-cased copies of the article numbers and
                                // description.
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT *, UPPER(VareNummer) AS VarenummerUpper, UPPER(VareNummer2) AS Varenummer2Upper, UPPER(Beskrivelse) AS BeskrivelseUpper FROM OldAppDB." + tableInfo.Name);
                            }
                            else if (String.Equals(tableInfo.Name, "PakkseddelVare", StringComparison.OrdinalIgnoreCase))
                            {
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT *, null AS ID_PakkseddelVare FROM OldAppDB." + tableInfo.Name);
                            }
                            else if (String.Equals(tableInfo.Name, "Pakke", StringComparison.OrdinalIgnoreCase))
                            {
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT *, 0 AS VisIPrisliste, '' AS IdBaksystem FROM OldAppDB." + tableInfo.Name);
                            }
                            else if (String.Equals(tableInfo.Name, "File", StringComparison.OrdinalIgnoreCase))
                            {
                                // Uses an explicit column list instead of *, and fills Size from
                                // the byte length of Content with SQLite's length function.
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT FilePath, Content, LastWriteTime, length(Content) AS Size, Finished, OfflineDocument_WriteTime FROM OldAppDB." + tableInfo.Name);
                            }
                            else if (String.Equals(tableInfo.Name, "BestillingVare", StringComparison.OrdinalIgnoreCase))
                            {
                                // Lists the old columns by name so their order matches the current
                                // table, and ends with a null for one trailing column.
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT IdBestilling, VareNummer, FR_Grossist, Beskrivelse,Enhet, Pris, MVASats, Antall, Mottatt, AntallBruk, Lagersted, RestAntall, BestillingsEnhet, VareNummer2, VareGruppe, KostPris, URL, LinjeNummer, AntallPakkseddel, OriginalVareNummer, ItemAlreadyOnOrder, null FROM OldAppDB." + tableInfo.Name);
                            }
                            else if (String.Equals(tableInfo.Name, "SyncMottakVare", StringComparison.OrdinalIgnoreCase))
                            {
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT *, null AS ID_SyncMottakVare FROM OldAppDB." + tableInfo.Name);
                            }
                            else if (String.Equals(tableInfo.Name, "Avdeling", StringComparison.OrdinalIgnoreCase))
                            {
                                // Old rows get empty strings for the two new contact columns.
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT *, '' AS AvdelingTelefon, '' AS AvdelingEPostAdresse FROM OldAppDB." + tableInfo.Name);
                            }
                            else if (String.Equals(tableInfo.Name, "QuickListItem", StringComparison.OrdinalIgnoreCase))
                            {
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT *, '' AS Info FROM OldAppDB." + tableInfo.Name);
                            }
                            else if (String.Equals(tableInfo.Name, "Ordre", StringComparison.OrdinalIgnoreCase))
                            {
                                // Ordre and its sync backup table get the same extra empty-string
                                // column, so their shapes stay identical.
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT *, '' AS ActualFinishDate FROM OldAppDB." + tableInfo.Name);
                            }
                            else if (String.Equals(tableInfo.Name, "Ordre_syncbackup", StringComparison.OrdinalIgnoreCase))
                            {
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT *, '' AS ActualFinishDate FROM OldAppDB." + tableInfo.Name);
                            }
                            else if (String.Equals(tableInfo.Name, "Materiell", StringComparison.OrdinalIgnoreCase))
                            {
                                // Materiell and Materiell_syncbackup get the same two extra zero
                                // columns.
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT *, 0 AS FR_DeltaStore, 0 AS ErpPicked FROM OldAppDB." + tableInfo.Name);
                            }
                            else if (String.Equals(tableInfo.Name, "Materiell_syncbackup", StringComparison.OrdinalIgnoreCase))
                            {
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT *, 0 AS FR_DeltaStore, 0 AS ErpPicked FROM OldAppDB." + tableInfo.Name);
                            }
                            else if (String.Equals(tableInfo.Name, "Appointment", StringComparison.OrdinalIgnoreCase))
                            {
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT *, '' AS ActualStartDate, '' AS ActualEndDate FROM OldAppDB." + tableInfo.Name);
                            }
                            else if (String.Equals(tableInfo.Name, "OrderInstallation", StringComparison.OrdinalIgnoreCase))
                            {
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT *, 0 AS Deleted FROM OldAppDB." + tableInfo.Name);
                            }
                            else if (String.Equals(tableInfo.Name, "Installation", StringComparison.OrdinalIgnoreCase))
                            {
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT *, 0 AS ItemType, '' AS LastCommentDateServer,0 AS LastCommentDateServer FROM OldAppDB." + tableInfo.Name);
                            }
                            else if (String.Equals(tableInfo.Name, "OrderTask", StringComparison.OrdinalIgnoreCase))
                            {
                                // The appended constants give every migrated task the same fixed
                                // defaults, including 3 for DataType and -999888 for both MinValue
                                // and MaxValue.
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT *, '' AS Result, 3 AS DataType, 1 AS InputRequired,0 AS InfoRequired, 1 AS Print, 0 AS DontPrintNotRelevant, 0 AS ActivateSubitemValue, 0 AS ListSelectionRequired, 0 AS IsInteger,0 AS IncludeTime, -999888 AS MinValue, -999888 AS MaxValue, '' AS ListItems, 0 AS Subitem, 0 AS DependencyID,0 AS TaskListPosition FROM OldAppDB." + tableInfo.Name);
                            }
                            else if (String.Equals(tableInfo.Name, "ChecklistDefault", StringComparison.OrdinalIgnoreCase))
                            {
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT *, 0 AS IgnoreAddChecklistOnlyIfDefinedOnInstallation FROM OldAppDB." + tableInfo.Name);
                            }
                            else if (!string.Equals(tableInfo.Name, "Holiday", StringComparison.OrdinalIgnoreCase) &&
                                     !string.Equals(tableInfo.Name, "LocalNotification", StringComparison.OrdinalIgnoreCase) &&
                                     !string.Equals(tableInfo.Name, "EquipmentComment", StringComparison.OrdinalIgnoreCase) &&
                                     !string.Equals(tableInfo.Name, "EquipmentCommentLastSync", StringComparison.OrdinalIgnoreCase) &&
                                     !string.Equals(tableInfo.Name, "LocalFailedSyncLockedRecords", StringComparison.OrdinalIgnoreCase) &&
                                     !string.Equals(tableInfo.Name, "LocalAppointment", StringComparison.OrdinalIgnoreCase))
                            {
                                // Tables with no special case are copied as-is, so their column
                                // lists must match between the two databases. The six tables named
                                // in the condition are only emptied, not copied.
                                dbController.Context.Execute("INSERT INTO " + tableInfo.Name + " SELECT * FROM OldAppDB." + tableInfo.Name);
                            }

                            // Progress advances once per table, copied or skipped.
                            UpdateProgressbar(progressStep);
                        }
                    });
                }
                catch (Exception e)
                {
                    // Rethrows so the failure reaches OnInitializeAsync's catch; the finally block
                    // runs first.
                    throw e;
                }
                finally
                {
                    // Detaches on both success and failure, before the controller is disposed.
                    dbController.Context.Execute("DETACH DATABASE 'OldAppDB'");
                }
            }
        }

        /// <summary>
        /// Reads the old settings XML into MigrateFromOldClientSPModel and writes each value into
        /// the current preferences. Some values are copied directly, and others are translated
        /// through switch statements. In each switch, an unmatched old value leaves the current
        /// setting as it was.
        /// </summary>
        private void UpdateSharedPreferences(string filePath)
        {
            Core.Logging.Logger.Info("Shared preferences start");
            // The whole file is read and parsed before anything is written; a read or parse
            // failure throws before any preference changes.
            var sharedPreferencesFile = XmlParser.Parse<MigrateFromOldClientSPModel>(FileHelper.GetFileContent(filePath));

            _sharedPreferences.SyncIpAddress1 = sharedPreferencesFile.KEY_CONNECTION_IP;
            _sharedPreferences.SyncPort1 = sharedPreferencesFile.KEY_CONNECTION_PORT;
            _sharedPreferences.SyncIpAddress2 = sharedPreferencesFile.KEY_ALT_ADDRESS;
            _sharedPreferences.SyncPort2 = sharedPreferencesFile.KEY_ALT_PORT;
            _sharedPreferences.SyncPassword = sharedPreferencesFile.KEY_LAST_PASSWORD;

            _sharedPreferences.TravelLogPassword = sharedPreferencesFile.KEY_GPS_TRAVEL_LOG_PASSWORD;
            _sharedPreferences.TravelLogUser = sharedPreferencesFile.KEY_GPS_TRAVEL_LOG_LOGIN;
            // The old customer id is converted to long by an explicit cast.
            _sharedPreferences.TravelLogCustomerId = (long)sharedPreferencesFile.KEY_GPS_TRAVEL_LOG_CUSTOMER_ID;
            _sharedPreferences.TravelLogShowsUsedTrips = sharedPreferencesFile.KEY_SHOW_USED_TRIPS;

            _sharedPreferences.LastUsedSalaryCodeForTravelTimer = sharedPreferencesFile.KEY_LAST_USED_TRAVEL_TIMER_SALARY_CODE_ID;
            _sharedPreferences.LastUsedSalaryCodeForWorkTimer = sharedPreferencesFile.KEY_LAST_USED_WORK_TIMER_SALARY_CODE_ID;
            _sharedPreferences.LastUsedSalaryCodeForBreakTimer = sharedPreferencesFile.KEY_LAST_USED_BREAK_TIMER_SALARY_CODE_ID;
            _sharedPreferences.LasUsedSalaryCodeForMileageTimer = sharedPreferencesFile.KEY_LAST_USED_MILEAGE_SALARY_CODE_ID;

            _sharedPreferences.LastUsedIncomeCategoryForTravelTimer = sharedPreferencesFile.KEY_LAST_USED_TRAVEL_TIMER_INCOME_CATEGORY_ID;
            _sharedPreferences.LastUsedIncomeCategoryForWorkTimer = sharedPreferencesFile.KEY_LAST_USED_WORK_TIMER_INCOME_CATEGORY_ID;
            _sharedPreferences.LastUsedIncomeCategoryForBreakTimer = sharedPreferencesFile.KEY_LAST_USED_BREAK_TIMER_INCOME_CATEGORY_ID;

            _sharedPreferences.LastUsedStoreId = sharedPreferencesFile.KEY_LAST_USED_STORE;

            // A true flag in the old file maps to Delete; false maps to None.
            _sharedPreferences.LastUsedSyncDocumentOperation = sharedPreferencesFile.KEY_LAST_USED_REMOVE_DOCUMENT_OPTION ? Dal.Enums.DocumentSyncOperation.Delete : Dal.Enums.DocumentSyncOperation.None;

            _sharedPreferences.IsSmtpDefaultCredentialsActive = sharedPreferencesFile.KEY_EMAIL_DEFAULT_CREDENTIALS;
            _sharedPreferences.SmtpPort = sharedPreferencesFile.KEY_EMAIL_PORT;
            _sharedPreferences.SmtpUserId = sharedPreferencesFile.KEY_EMAIL_USERNAME;
            _sharedPreferences.IsSslEnabled = sharedPreferencesFile.KEY_EMAIL_ENABLE_SSL;
            _sharedPreferences.SmtpAddress = sharedPreferencesFile.KEY_EMAIL_SERVER;
            // Inverted: when the old client was set to use an external mail client, built-in SMTP
            // is marked inactive.
            _sharedPreferences.IsSmtpActive = !sharedPreferencesFile.KEY_USE_EXTERNAL_CLIENT;
            _sharedPreferences.SmtpPassword = sharedPreferencesFile.KEY_EMAIL_PASSWORD;
            _sharedPreferences.SmtpMailAddress = sharedPreferencesFile.KEY_EMAIL_EMAIL;

            _sharedPreferences.LastUsedSupplierIdForPurchaseOrder = sharedPreferencesFile.KEY_SUPPLIER;
            _sharedPreferences.LastUsedSupplierStoreIdForPurchaseOrder = sharedPreferencesFile.KEY_STORE;
            _sharedPreferences.LastUsedPersonInChargeId = sharedPreferencesFile.KEY_LAST_USED_OFFICIAL_IN_CHARGE;

            _sharedPreferences.ShowDoneEvents = sharedPreferencesFile.KEY_SHOW_DONE_EVENTS;

            _sharedPreferences.ShowDismissedEvents = sharedPreferencesFile.KEY_SHOW_DISMISSED_EVENTS;

            _sharedPreferences.ReportShowOnlyDiscrepancies = sharedPreferencesFile.KEY_EQUIPMENT_REPORT_SHOW_ONLY_DISCREPANCIES;
            _sharedPreferences.ReportShowActionPlan = sharedPreferencesFile.KEY_EQUIPMENT_REPORT_SHOW_ACTION_PLAN;

            _sharedPreferences.UseDefaultStartFromPreviousStop = sharedPreferencesFile.DEFAULT_START_IS_PREVIOUS_STOP;
            _sharedPreferences.NameChecklistWithTimestamp = sharedPreferencesFile.NAME_CHECKLIST_WITH_TIMESTAMP;

            // Starts from the current grouping, with None as the fallback, so an old value outside
            // 1 to 8 keeps that setting.
            var selectedGroupingFieldId = _sharedPreferences.GetGroupingField("OrderListViewModel", GroupingFieldId.None);
            // Maps the old numeric grouping codes one to one onto GroupingFieldId values.
            switch (sharedPreferencesFile.KEY_ORDER_LIST_GROUPING)
            {
                case 1: selectedGroupingFieldId = GroupingFieldId._ErpDepartmentName; break;
                case 2: selectedGroupingFieldId = GroupingFieldId._ErpResponsibleDepartmentName; break;
                case 3: selectedGroupingFieldId = GroupingFieldId._ErpResponsibleBranchName; break;
                case 4: selectedGroupingFieldId = GroupingFieldId._ErpDepartmentId; break;
                case 5: selectedGroupingFieldId = GroupingFieldId.Status; break;
                case 6: selectedGroupingFieldId = GroupingFieldId._ErpOfficialInChargeName; break;
                case 7: selectedGroupingFieldId = GroupingFieldId._ErpResponsibleBranchId; break;
                case 8: selectedGroupingFieldId = GroupingFieldId._ErpResponsibleDepartmentId; break;
            }

            // Written back even when no case matched, which stores the value read above unchanged.
            _sharedPreferences.SetGroupingField("OrderListViewModel", selectedGroupingFieldId);

            _sharedPreferences.SetShouldCollapseGroups("OrderListViewModel", sharedPreferencesFile.KEY_COLLAPSE_ORDER_LIST_BY_DEFAULT);

            // Same pattern as the grouping: read the current option, override it for a recognised
            // old string, write it back. Matching is exact and case-sensitive.
            var selectedMaterialSearchListOption = _sharedPreferences.GetMaterialSearchListOption();
            switch (sharedPreferencesFile.KEY_SETTING_PREFIX_OrderMaterialSearchFragment)
            {
                case "ARTICLE_NO_2":
                    selectedMaterialSearchListOption = MaterialSearchListOption.Article2;
                    break;
                case "UNIT":
                    selectedMaterialSearchListOption = MaterialSearchListOption.Unit;
                    break;
                case "CATEGORY":
                    selectedMaterialSearchListOption = MaterialSearchListOption.Category;
                    break;
                case "PRICE":
                    selectedMaterialSearchListOption = MaterialSearchListOption.Price;
                    break;
                case "WHOLESALER":
                    selectedMaterialSearchListOption = MaterialSearchListOption.Wholesaler;
                    break;
            }

            _sharedPreferences.SetMaterialSearchListOption(selectedMaterialSearchListOption);

            // Same read, override and write pattern for the materials list display field, with a
            // wider set of recognised strings.
            var selectedMaterialsListOptionalContent = _sharedPreferences.GetMaterialsListOptionalField();
            switch (sharedPreferencesFile.KEY_MATERIAL_LIST_DISPLAY_MODE)
            {
                case "ARTICLE_NO_2": selectedMaterialsListOptionalContent = MaterialsListOptionalContent.AtricleNo2; break;
                case "UNIT": selectedMaterialsListOptionalContent = MaterialsListOptionalContent.Unit; break;
                case "CATEGORY": selectedMaterialsListOptionalContent = MaterialsListOptionalContent.Category; break;
                case "PRICE": selectedMaterialsListOptionalContent = MaterialsListOptionalContent.Price; break;
                case "WHOLESALER": selectedMaterialsListOptionalContent = MaterialsListOptionalContent.Wholesaler; break;
                case "DATE": selectedMaterialsListOptionalContent = MaterialsListOptionalContent.Date; break;
                case "DESCRIPTION": selectedMaterialsListOptionalContent = MaterialsListOptionalContent.Description; break;
                case "EMPLOYEE_NAME": selectedMaterialsListOptionalContent = MaterialsListOptionalContent.EmployeeName; break;
                case "EQUIPMENT": selectedMaterialsListOptionalContent = MaterialsListOptionalContent.Equipment; break;
                case "REFERENCE": selectedMaterialsListOptionalContent = MaterialsListOptionalContent.Reference; break;
                case "SERIAL_NO": selectedMaterialsListOptionalContent = MaterialsListOptionalContent.SerialNo; break;
            }

            _sharedPreferences.SetMaterialsListOptionalField(selectedMaterialsListOptionalContent);


            _sharedPreferences.LastUsedSalaryCodeForTravelLogDistance = sharedPreferencesFile.KEY_DEFAULT_SALARY_CODE_KM_ABAX;
            _sharedPreferences.LastUsedSalaryCodeForTravelLogFerry = sharedPreferencesFile.KEY_DEFAULT_SALARY_CODE_FERRY;
            _sharedPreferences.LastUsedSalaryCodeForTravelLogParking = sharedPreferencesFile.KEY_DEFAULT_SALARY_CODE_PARKING;
            _sharedPreferences.LastUsedSalaryCodeForTravelLogTollRoad = sharedPreferencesFile.KEY_DEFAULT_SALARY_CODE_TOLL_ROAD;

            // Old notification type codes map to new indexes in a different order: 0 becomes 2, 1
            // becomes 0, 2 becomes 1.
            switch (sharedPreferencesFile.KEY_CALENDAR_NOTIFICATION_TYPE)
            {
                case 0: _sharedPreferences.NotificationCalendarOrderTasks = 2; break;
                case 1: _sharedPreferences.NotificationCalendarOrderTasks = 0; break;
                case 2: _sharedPreferences.NotificationCalendarOrderTasks = 1; break;
            }

            // Old reminder times in minutes become list indexes: 5, 15, 30 and 60 give 0 to 3; any
            // other value keeps the current index.
            switch (sharedPreferencesFile.KEY_CALENDAR_REMINDER_TIME)
            {
                case 5: _sharedPreferences.NotificationCalendarReminder = 0; break;
                case 15: _sharedPreferences.NotificationCalendarReminder = 1; break;
                case 30: _sharedPreferences.NotificationCalendarReminder = 2; break;
                case 60: _sharedPreferences.NotificationCalendarReminder = 3; break;
            }

            _sharedPreferences.NotificationCalendarPersonalAppointments = sharedPreferencesFile.PERSONAL_APPOINTMENTS_ENABLED;

            // Each old resolution code maps to one fixed size string; a code not listed here keeps
            // the current PictureSize.
            switch (sharedPreferencesFile.KEY_IMAGE_MAX_RESOLUTION)
            {
                case 640000000480: _sharedPreferences.PictureSize = "640x480"; break;
                case 800000000480: _sharedPreferences.PictureSize = "800x480"; break;
                case 1024000000768: _sharedPreferences.PictureSize = "1025x768"; break;
                case 1280000000960: _sharedPreferences.PictureSize = "1280x960"; break;
                case 1600000001200: _sharedPreferences.PictureSize = "1600x1200"; break;
                case 2048000001232: _sharedPreferences.PictureSize = "2048x1232"; break;
                case 2048000001536: _sharedPreferences.PictureSize = "2048x1536"; break;
                case 2288000001712: _sharedPreferences.PictureSize = "2288x1712"; break;
                case 2560000001696: _sharedPreferences.PictureSize = "2560x1696"; break;
                case 2560000001920: _sharedPreferences.PictureSize = "2560x1920"; break;
                case 2816000002112: _sharedPreferences.PictureSize = "2816x2112"; break;
                case 3264000001968: _sharedPreferences.PictureSize = "3264x1968"; break;
                case 3200000002400: _sharedPreferences.PictureSize = "3200x2400"; break;
                case 3264000002448: _sharedPreferences.PictureSize = "3264x2448"; break;
            }
            // Only the old value 2 enables the "my equipment" filter; every other value disables
            // it.
            _sharedPreferences.EquipmentListFilterMyEquipment = sharedPreferencesFile.KEY_EQUIPMENT_FILTER == 2;

            _sharedPreferences.LastDeliveryAddress_Address = sharedPreferencesFile.KEY_PURCHASE_ORDER_ADDRESS_1;
            _sharedPreferences.LastDeliveryAddress_StreetNumber = sharedPreferencesFile.KEY_PURCHASE_ORDER_STREET_NO;
            _sharedPreferences.LastDeliveryAddress_Address2 = sharedPreferencesFile.KEY_PURCHASE_ORDER_ADDRESS_2;
            _sharedPreferences.LastDeliveryAddress_PostalCode = sharedPreferencesFile.KEY_PURCHASE_ORDER_POST_CODE;
            _sharedPreferences.LastDeliveryAddress_Town = sharedPreferencesFile.KEY_PURCHASE_ORDER_TOWN;

            _sharedPreferences.LastPurchaseOrderSendToId = sharedPreferencesFile.KEY_PURCHASE_ORDER_SEND_TO;
            _sharedPreferences.LastPurchaseOrderLabelMarking = sharedPreferencesFile.KEY_PURCHASE_ORDER_LABEL_MARKING;

            // Old sending method codes 3, 5 and 7 become indexes 0, 1 and 2.
            switch (sharedPreferencesFile.KEY_PURCHASE_ORDER_SENDING_METHOD)
            {
                case 3: _sharedPreferences.LastPurchaseOrderSendingMethodId = 0; break;
                case 5: _sharedPreferences.LastPurchaseOrderSendingMethodId = 1; break;
                case 7: _sharedPreferences.LastPurchaseOrderSendingMethodId = 2; break;
            }
            // Old delivery method codes 1 to 3 become indexes 0 to 2.
            switch (sharedPreferencesFile.KEY_PURCHASE_ORDER_DELIVERY_METHOD)
            {
                case 1: _sharedPreferences.LastDeliveryMethodID = 0; break;
                case 2: _sharedPreferences.LastDeliveryMethodID = 1; break;
                case 3: _sharedPreferences.LastDeliveryMethodID = 2; break;
            }
        }

        /// <summary>
        /// Runs the two steps in order with the paths from the navigation data; an exception from
        /// either propagates to the caller.
        /// </summary>
        private void ExecuteUploadDatabaseCommand()
        {
            UpdateDatabase(Context.FilePathDatabase);
            UpdateSharedPreferences(Context.FilePathSettings);
        }

        /// <summary>
        /// Carries the two input file paths into the view model; both files are deleted once the
        /// migration task ends.
        /// </summary>
        public class NavigationData
        {
            public string FilePathDatabase { get; set; }
            public string FilePathSettings { get; set; }

            public NavigationData(string filePathDatabase, string filePathSettings)
            {
                FilePathDatabase = filePathDatabase;
                FilePathSettings = filePathSettings;
            }
        }
    }
}
