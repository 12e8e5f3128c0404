/*
 * Backs the system tools settings screen: it shows store, employee and database details, can
 * unlock extra tools through a password popup, and offers commands to upload, replace or clean up
 * local data. Uploading goes from a popup callback, through a name built by GetFileNameForFtp, to
 * the static UploadDataToFtpAsync pair. That pair writes a support notification file, optionally
 * uploads it, then zips logs, the SQLite database, a generated config and the notification before
 * uploading the zip. Database zipping and replacement both stop the shared Controller and start it
 * again in a finally block, and replacement also raises the static IsReplacingDatabase flag.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ExceptionHandling;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.Services.Device;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Resource;
using NorbeVio.Resource.Graphics;
using NorbeVio.Shared;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.SettingsSystemTools
{
    public class SettingsSystemToolsViewModel : NavigationContentViewModel<NullContext>
    {
        /// <summary>
        /// Put in front of a non-empty ticket number to form the remote directory for a database
        /// upload, so ticket "123" becomes "EJ123".
        /// </summary>
        private static readonly string EjPrefix = "EJ";
        /// <summary>
        /// These temp file names are passed to CreateOrTruncateTempFile, so each upload reuses and
        /// overwrites the same files rather than adding new ones.
        /// </summary>
        private static readonly string TempZipFileName = "upload.zip";
        private static readonly string TempConfigFileName = "config.txt";
        private static readonly string TempNotificationFileName = "notification.txt";
        /// <summary>
        /// Used for both the company and the employee part of an upload file name whenever settings
        /// cannot supply a value.
        /// </summary>
        private static readonly string UnknownPrefix = "<Unknown>";
        private static readonly string SupportNotificationPrefix = "SupportNotification_";
        /// <summary>
        /// Fields, in order: timestamp, company, employee name, application GUID, extension ("zip"
        /// or "txt").
        /// </summary>
        private static readonly string FileNameFormat = "{0}-{1}-{2}-{3}.{4}";

        #region - Fields -

        [JsonIgnore]
        private ISharedPreferences _sharedPreferences;

        [JsonIgnore]
        private ISettingsManager _settingsManager;

        [JsonIgnore]
        private IEmployeeManager _employeeManager;

        [JsonIgnore]
        private IFileManager _fileManager;

        [JsonIgnore]
        private IOwnStoreManager _ownStoreManager;

        private readonly IDialogService _dialogService;

        /// <summary>
        /// Loaded only in OnInitializeAsync and only when the settings hold a positive IdAns; while
        /// it stays null, EmployeeName shows the localized Unknown text.
        /// </summary>
        private Bll.Models.Employee _employee;

        /// <summary>
        /// Selects between the internal-memory and memory-card texts and icons of the database
        /// properties; OnInitializeAsync sets it to true and nothing else in this class changes it.
        /// </summary>
        private bool _internalMemory;

        private bool _customReportsAvailable;

        private bool _isUnclocked;

        #endregion

        /// <summary>
        /// Stores the injected services and sets the title, plus one navigation bar button with a
        /// closed lock icon that opens the password popup.
        /// </summary>
        public SettingsSystemToolsViewModel(MenuController menuController,
                                            ISharedPreferences sharedPreferences,
                                            ISettingsManager settingsManager,
                                            IEmployeeManager employeeManager,
                                            IFileManager fileManager,
                                            IDialogService dialogService,
                                            IOwnStoreManager ownStoreManager)
            : base(menuController)
        {
            _sharedPreferences = sharedPreferences;
            _settingsManager = settingsManager;
            _employeeManager = employeeManager;
            _fileManager = fileManager;
            _dialogService = dialogService;
            _ownStoreManager = ownStoreManager;

            NavigationBarVM.Title = LocalizedStrings.SharedStrings.Settings_SystemTools;
            NavigationBarVM.CustomButtons =
                new List<CustomButtonInfo>
                {
                    new CustomButtonInfo(SettingsIcons.LockSmall, async () => await OpenPasswordDialog())
                };
        }

        /// <summary>
        /// Runs the base initialization first, then loads the configured employee and checks for
        /// custom report templates, raising change notifications by hand because these properties
        /// have no setters.
        /// </summary>
        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            // An IdAns of zero or less means no employee is configured, so _employee stays null.
            if (_settingsManager.GetSettings().IdAns > 0)
            {
                _employee = _employeeManager.GetEmployeeById(_settingsManager.GetSettings().IdAns);
            }

            OnPropertyChanged("EmployeeName");
            _customReportsAvailable = _fileManager.ExistsCustomReportTemplates();
            OnPropertyChanged("CustomReportsAvailable");

            _internalMemory = true;
        }

        private async Task OpenPasswordDialog()
        {
            // The popup gets an empty initial value, the localized password caption and
            // OnPasswordEntered as the callback that receives what the user typed.
            await Dialog.ShowPopupAsync<PasswordPopupViewModel, PasswordParameters>(
                                    new PasswordParameters(string.Empty,
                                              LocalizedStrings.SharedStrings.Sync_Password,
                                              OnPasswordEntered),
                                    PopupStyles.AutoModal(),
                                    true);
        }

        private Task OnPasswordEntered(string password)
        {
            // Setting IsUnlocked goes through SetField, so bound views see the new state; a wrong
            // password sets it back to false.
            IsUnlocked = IsValidPassword(password);

            if (IsUnlocked)
            {
                // After a successful unlock the lock button is replaced by an open-lock icon whose
                // action does nothing, so the popup cannot be opened again from this screen.
                NavigationBarVM.CustomButtons =
                    new List<CustomButtonInfo>
                    {
                    new CustomButtonInfo(SettingsIcons.LockOpenSmall, () => Task.CompletedTask)
                    };
            }
            return Task.FromResult(false);
        }

        private bool IsValidPassword(string password)
        {
            return string.Equals(password, DateTime.Now.ToString("ddMM"));
        }

        /// <summary>
        /// Computed on every read from the user's store, as "BacksystemId - StoreName", or an empty
        /// string when there is no store.
        /// </summary>
        public string OwnStore
        {
            get
            {
                StoreModel store = _ownStoreManager.GetUserStore();
                if (store == null)
                {
                    return string.Empty;
                }
                return store.BacksystemId + " - " + store.StoreName;
            }
        }

        public string EmployeeName => _employee == null ?
                LocalizedStrings.SharedStrings.Unknown :
                _employeeManager.GetEmployeeName(_employee);

        public string EmployeeCompany => _settingsManager.GetSettings().FirmaNavn;

        public string DatabaseLocation => _internalMemory ?
                LocalizedStrings.SharedStrings.Settings_IntermalMemoryAndFreeSpace :
                LocalizedStrings.SharedStrings.Settings_MemoryCardAndFreeSpace;

        public string DatabaseSize => LocalizedStrings.SharedStrings.Settings_DatabaseSize;

        public string FreeSpace => _internalMemory ?
                LocalizedStrings.SharedStrings.Settings_FreeSpaceMemoryCard :
                LocalizedStrings.SharedStrings.Settings_FreeSpaceInternal;

        public string DatabaseLocationIcon => _internalMemory ? SettingsIcons.PDA : SettingsIcons.SDCard;

        public string MoveDatabaseButton => _internalMemory ?
                LocalizedStrings.SharedStrings.Settings_MoveToMemoryCard :
                LocalizedStrings.SharedStrings.Settings_MoveToInternalMemory;

        public string MoveDatabaseIcon => _internalMemory ? SettingsIcons.SDCard : SettingsIcons.PDA;

        /// <summary>
        /// Each read of these command properties builds a new CustomCommand around the lambda.
        /// </summary>
        public ICommand MoveDatabaseCommand => new CustomCommand(() => Task.CompletedTask);

        public ICommand UploadDatabaseCommand => new CustomCommand(async () =>
        {
            // Opens the upload popup with UploadDatabaseAsync as its OK callback; the popup passes
            // the ticket number it collected.
            await Dialog.ShowPopupAsync<UploadDatabasePopupViewModel, UploadDatabasePopupParameters>(
                                    new UploadDatabasePopupParameters(UploadDatabaseAsync),
                                    PopupStyles.Auto(),
                                    true);
        });

        /// <summary>
        /// Uploads only the database zip: notification upload is off and no error message is given,
        /// so the notification file holds only the device line. A null or empty ticket number sends
        /// an empty directory; otherwise the directory is "EJ" plus the ticket.
        /// </summary>
        private async Task UploadDatabaseAsync(string ticketNumber)
        {
            await UploadDataToFtpAsync(
                Dialog,
                _sharedPreferences,
                true,
                string.IsNullOrEmpty(ticketNumber) ? string.Empty : EjPrefix + ticketNumber,
                GetFileNameForFtp(_settingsManager, _employeeManager, _sharedPreferences, true),
                false,
                null,
                null,
                null);
        }

        /// <summary>
        /// Builds a remote file name from the current time, company, employee name and application
        /// GUID. Any exception while reading settings or the employee is logged, and the name falls
        /// back to "&lt;Unknown&gt;" for those parts.
        /// </summary>
        public static string GetFileNameForFtp(ISettingsManager settingsManager,
                                               IEmployeeManager employeeManager,
                                               ISharedPreferences sharedPreferences,
                                               bool databaseFile)
        {
            string company = UnknownPrefix;
            string name = UnknownPrefix;

            try
            {
                Dal.Models.Settings settings = settingsManager.GetSettings();
                if (settings != null)
                {
                    if (!string.IsNullOrEmpty(settings.FirmaNavn))
                    {
                        company = settings.FirmaNavn;
                    }

                    // An IdAns of zero skips the employee lookup. A lookup that returns null
                    // throws on employee.Name, and the catch below then leaves name as
                    // "<Unknown>".
                    if (settings.IdAns != 0)
                    {
                        Bll.Models.Employee employee = employeeManager.GetEmployeeById(settings.IdAns);
                        if (!string.IsNullOrEmpty(employee.Name))
                        {
                            name = employee.Name;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

            string dateTime = DateTime.Now.ToString("yyyy-MM-dd HHmm");
            // Slashes and apostrophes are stripped from the whole name, so a company "X/Y's" ends
            // up as "XYs". For example "yyyy-MM-dd HHmm-Company-Name-GUID.zip" is produced for a
            // database file, or ".txt" otherwise.
            string fileName = string.Format(FileNameFormat, dateTime, company, name, sharedPreferences.UniqueApplicationGUID, databaseFile ? "zip" : "txt").Replace("/","").Replace("'","");

            if (!databaseFile)
            {
                // Notification files get a "SupportNotification_" prefix, while database zips keep
                // the bare formatted name.
                fileName = SupportNotificationPrefix + fileName;
            }

            return fileName;
        }

        /// <summary>
        /// Convenience overload: it shows a modal progress popup and hands the view model it
        /// returns to the overload below as the progress sink for the whole upload.
        /// </summary>
        public static async Task UploadDataToFtpAsync(IDialogService dialogService,
                                                      ISharedPreferences sharedPreferences,
                                                      bool uploadDatabase,
                                                      string databaseDirectory,
                                                      string databaseFileName,
                                                      bool uploadNotification,
                                                      string notificationDirectory,
                                                      string notificationFileName,
                                                      ErrorMessage errorMessage)
        {
            await UploadDataToFtpAsync(
                                   await dialogService.ShowPopupAsync<ProgressDialogViewModel, NullContext>(
                                                       null,
                                                       PopupStyles.AutoModal(),
                                                       false),
                                   sharedPreferences,
                                   uploadDatabase,
                                   databaseDirectory,
                                   databaseFileName,
                                   uploadNotification,
                                   notificationDirectory,
                                   notificationFileName,
                                   errorMessage);
        }

        /// <summary>
        /// Runs the upload in steps, and every failed Status ends it early through OnErrorAsync.
        /// Only a run with no failure reaches OnStopAsync, called with the last status. With both
        /// flags false it still writes the notification file and then stops with a successful
        /// status.
        /// </summary>
        public static async Task UploadDataToFtpAsync(IProgressViewModel progressModel,
                                                      ISharedPreferences sharedPreferences,
                                                      bool uploadDatabase,
                                                      string databaseDirectory,
                                                      string databaseFileName,
                                                      bool uploadNotification,
                                                      string notificationDirectory,
                                                      string notificationFileName,
                                                      ErrorMessage errorMessage)
        {
            progressModel.Title = LocalizedStrings.SharedStrings.Settings_InProgress;

            IFtpManager ftpManager = new Bll.Managers.FtpManager();
            Status status = new Status();

            // The notification file is always written, even when uploadNotification is false,
            // because the database zip below includes it as well.
            string notificationFilePath = DependencyService.Get<IFileSystemService>().CreateOrTruncateTempFile(TempNotificationFileName);

            status = await CreateSupportNotificationFile(notificationFilePath, errorMessage);
            if (!status.Success)
            {
                await progressModel.OnErrorAsync(status);
                return;
            }

            if (uploadNotification)
            {
                progressModel.Status = LocalizedStrings.SharedStrings.Settings_UploadingNotification;
                // The shared progress reporter is reset to zero before each step, so every step
                // shows its own progress from the start.
                progressModel.Progress.Report(0);

                status = await ftpManager.UploadFile(
                                notificationFilePath,
                                notificationDirectory,
                                notificationFileName,
                                progressModel.Progress,
                                progressModel.Cancellation.Token);

                if (!status.Success)
                {
                    await progressModel.OnErrorAsync(status);
                    return;
                }
            }

            if (uploadDatabase)
            {
                progressModel.Progress.Report(0);
                progressModel.Status = LocalizedStrings.SharedStrings.Settings_PreparingDatabase;

                string zipFilePath = DependencyService.Get<IFileSystemService>().CreateOrTruncateTempFile(TempZipFileName);

                // Include log files, database and config file in zip file.
                List<string> files = await FileHelper.GetFilePathsAsync(Logger.LogFileDirectory);
                // Controller.SqliteFilePath is read from the static controller, and the database
                // file is added alongside every file found in the log directory.
                files.Add(Controller.SqliteFilePath);

                // The generated configuration is written to its own temp file so that it goes into
                // the zip as a normal file entry.
                string config = sharedPreferences.GenerateConfig();
                string configFilePath = DependencyService.Get<IFileSystemService>().CreateOrTruncateTempFile(TempConfigFileName);
                status = await FileHelper.WriteToFile(configFilePath, config);
                if (!status.Success)
                {
                    await progressModel.OnErrorAsync(status);
                    return;
                }

                files.Add(configFilePath);
                files.Add(notificationFilePath);

                try
                {
                    // Logging is turned off and the controller stopped so the log files and the
                    // database are not written while they are being zipped. The finally block
                    // restarts both even when zipping throws, though such an exception still
                    // leaves this method.
                    Logger.IsEnabled = false;
                    Controller.Stop();
                    status = await ZipHelper.ZipFilesAsync(zipFilePath, progressModel.Progress, progressModel.Cancellation.Token, files.ToArray());
                }
                finally
                {
                    Controller.Start();
                    Logger.IsEnabled = true;
                }

                if (!status.Success)
                {
                    await progressModel.OnErrorAsync(status);
                    return;
                }

                progressModel.Status = LocalizedStrings.SharedStrings.Settings_UploadingDatabase;
                progressModel.Progress.Report(0);
                // The zip goes to databaseDirectory under databaseFileName, using the same
                // cancellation token as the zipping step, so one cancel stops either step.
                status = await ftpManager.UploadFile(
                                        zipFilePath,
                                        databaseDirectory,
                                        databaseFileName,
                                        progressModel.Progress,
                                        progressModel.Cancellation.Token);

                if (!status.Success)
                {
                    await progressModel.OnErrorAsync(status);
                    return;
                }
            }
            await progressModel.OnStopAsync(status);
        }

        /// <summary>
        /// Writes the text of a support notification and returns the Status of the write. A null
        /// errorMessage gives a file holding only the version and device line. Otherwise the
        /// message comes first, then details if any, each followed by a blank line.
        /// </summary>
        public static async Task<Status> CreateSupportNotificationFile(string outputFilePath, ErrorMessage errorMessage)
        {
            string config = string.Empty;
            if (errorMessage != null)
            {
                config += errorMessage.Message + Environment.NewLine + Environment.NewLine;
                if (!string.IsNullOrEmpty(errorMessage.Details))
                {
                    config += errorMessage.Details + Environment.NewLine + Environment.NewLine;
                }
            }

            IVersionProvider versionProvider = DependencyService.Get<IVersionProvider>();
            Plugin.DeviceInfo.Abstractions.IDeviceInfo deviceInfo = Plugin.DeviceInfo.CrossDeviceInfo.Current;
            // Application version from the platform version provider, plus platform, idiom, OS
            // version, model and device id from the DeviceInfo plugin.
            config += string.Format("Handyman {0} (Platform: {1} {2}, Version: {3}, Model: {4}, Id: {5})",
                    versionProvider.Version,
                    deviceInfo.Platform,
                    deviceInfo.Idiom,
                    deviceInfo.Version,
                    deviceInfo.Model,
                    deviceInfo.Id);

            return await FileHelper.WriteToFile(outputFilePath, config);
        }

        /// <summary>
        /// Static so that code outside this view model can see that the database file is being
        /// overwritten; DownloadDatabaseCommand sets it for the whole command and clears it in its
        /// finally block.
        /// </summary>
        public static bool IsReplacingDatabase { get; private set; } = false;

        /// <summary>
        /// Replaces the local database with a file the user picks. A cancelled pick (null result)
        /// changes nothing and shows no toast. Any exception is shown to the user with its message
        /// and stack trace, and IsReplacingDatabase is cleared in all cases.
        /// </summary>
        public ICommand DownloadDatabaseCommand => new CustomCommand(async () =>
        {
            try
            {
                IsReplacingDatabase = true;

                FileResult result = await FilePicker.PickAsync();
                if (result != null)
                {
                    // The controller is stopped before the database file is truncated and
                    // overwritten, and it is restarted in the inner finally block even if the copy
                    // fails.
                    Controller.Stop();
                    try
                    {
                        string dbFilePath = DependencyService.Get<ISqLitePerPlatform>().GetDbFilePath();
                        // FileMode.Truncate requires the database file to exist already; it
                        // empties that file and then the picked stream is copied into it.
                        using (var dstFileStream = new FileStream(dbFilePath, FileMode.Truncate))
                        {
                            FileHelper.CopyStream(await result.OpenReadAsync(), dstFileStream);
                        }
                    }
                    finally
                    {
                        Controller.Start();
                    }
                    await _dialogService.ShowToast(LocalizedStrings.SharedStrings.Settings_UploadComplete);
                }
            }
            catch (Exception ex)
            {
                await _dialogService.ShowMessage(ex.StackTrace, ex.Message, LocalizedStrings.SharedStrings.Common_OK);
            }
            finally
            {
                IsReplacingDatabase = false;
            }
        });

        public bool PasswordAvailable => false;

        public bool VisibleInFirstVersion => false;

        /// <summary>
        /// Set by OnInitializeAsync and cleared by DeleteCustomReportsCommand; it has no setter, so
        /// both places raise the change notification by name.
        /// </summary>
        public bool CustomReportsAvailable => _customReportsAvailable;

        public bool IsUnlocked
        {
            get => _isUnclocked;
            set => SetField(ref _isUnclocked, value);
        }

        public ICommand DeleteCustomReportsCommand => new CustomCommand(async () =>
        {
            // The confirmation returns true only for OK; on Cancel nothing is deleted and the flag
            // keeps its value.
            if (await Dialog.ShowMessage(LocalizedStrings.SharedStrings.Settings_DeleteFilesConfirmation, null,
                LocalizedStrings.SharedStrings.Common_OK, LocalizedStrings.SharedStrings.Common_Cancel))
            {
                _fileManager.DeleteCustomReportTemplates();
                _customReportsAvailable = false;
                OnPropertyChanged("CustomReportsAvailable");
            }
        });
    }

    /// <summary>
    /// Carries the callback that the upload popup invokes with the entered ticket number; the
    /// settings view model passes UploadDatabaseAsync here.
    /// </summary>
    public class UploadDatabasePopupParameters
    {
        public UploadDatabasePopupParameters(Func<string, Task> okCallback)
        {
            OkCallback = okCallback;
        }

        public Func<string, Task> OkCallback { get; }
    }
}
