/*
 * Runs a database upgrade on a background task and shows its progress, its outcome and, after a
 * failure, the option to upload the database. DoDatabaseUpgrade gives the first 20% of the
 * progress bar to reading script queries and the remaining 80% to executing them. It records
 * whether a sync is needed, and its finally block always marks the upgrade finished. Success, sync
 * and button-visibility properties are computed from a few flags, so their change notifications
 * are raised by hand whenever those flags change. The upload shares the Cancellation source with
 * the cancel command and reports back through Report, OnStopAsync and OnErrorAsync.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.SettingsSystemTools;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorbeVio.Layout
{
    public class DatabaseUpgradeViewModel : ViewModelBase, IProgressViewModel, IProgress<double>, IDisposable
    {
        /// <summary>
        /// Created in the constructor rather than injected, so every view model instance has its
        /// own manager.
        /// </summary>
        private readonly DatabaseUpgradeManager _databaseUpgradeManager;

        private readonly ISharedPreferences _sharedPreferences;
        private readonly ISettingsManager _settingsManager;
        private readonly IEmployeeManager _employeeManager;

        private double _progress;
        private bool _upgradeEndedWithError;
        private bool _upgradeFinished;
        private string _upgradeFinishedLabel;

        private bool _isUploading;
        private bool _databaseUploadInfoIsVisible;
        private string _databaseUploadInfoText;
        /// <summary>
        /// Called with true when the user closes the screen and asks for a sync, and with false for
        /// a plain close.
        /// </summary>
        private Func<bool, Task> _closeScreen;

        /// <summary>
        /// Returns this instance, so progress reported during an upload reaches Report below.
        /// </summary>
        public IProgress<double> Progress => this;

        /// <summary>
        /// Used to cancel this operation
        /// </summary>
        public CancellationTokenSource Cancellation { get; set; }

        /// <summary>
        /// The title of the operation
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// A string of text indicating the state of progress.
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// The value for the progress bar
        /// </summary>
        public double ProgressValue
        {
            get
            {
                return _progress;
            }

            set
            {
                // SetField returns true only when the value actually changed, and only then is the
                // derived percentage text notified.
                if (SetField(ref _progress, value))
                {
                    OnPropertyChanged(nameof(ProgressValueText));
                }
            }
        }

        /// <summary>
        /// The percentage value as text to display along the progress bar
        /// </summary>
        public string ProgressValueText
        {
            get
            {
                // Truncates rather than rounds, so 0.999 shows as "99%" and only exactly 1 shows
                // "100%".
                return $"{(int)(ProgressValue * 100)}%";
            }
        }

        /// <summary>
        /// Clamps at 1, so the bar cannot overshoot when the manager's increments add up to more
        /// than its share: at 0.9 with an increment of 0.2 the value becomes 1, not 1.1.
        /// </summary>
        private void UpdateProgressbar(double increment)
        {
            if ((ProgressValue + increment) < 1)
            {
                ProgressValue += increment;
                return;
            }

            ProgressValue = 1;
        }

        public bool UpgradeEndedWithError
        {
            get => _upgradeEndedWithError;
            set
            {
                // The three success properties below have no backing fields, so they are notified
                // whenever either input flag changes.
                if (SetField(ref _upgradeEndedWithError, value))
                {
                    OnPropertyChanged(nameof(IsUpgradeSucceeded));
                    OnPropertyChanged(nameof(IsUpgradeSucceededAndSyncNeeded));
                    OnPropertyChanged(nameof(IsUpgradeSucceededAndSyncNotNeeded));
                }
            }
        }

        public bool UpgradeFinished
        {
            get => _upgradeFinished;
            set
            {
                if (SetField(ref _upgradeFinished, value))
                {
                    // RightButtonLabel depends on IsUpgradeSucceeded, so it must be refreshed
                    // along with it.
                    OnPropertyChanged(nameof(RightButtonLabel));
                    OnPropertyChanged(nameof(IsUpgradeSucceeded));
                    OnPropertyChanged(nameof(IsUpgradeSucceededAndSyncNeeded));
                    OnPropertyChanged(nameof(IsUpgradeSucceededAndSyncNotNeeded));
                }
            }
        }

        /// <summary>
        /// Raises no notification of its own. It is set before UpgradeFinished becomes true, so the
        /// notifications raised by that setter pick up its value.
        /// </summary>
        private bool _syncNeeded { get; set; }

        public bool IsUpgradeSucceeded
        {
            get => UpgradeFinished && !UpgradeEndedWithError;
        }

        public bool IsUpgradeSucceededAndSyncNeeded
        {
            get => IsUpgradeSucceeded && _syncNeeded;
        }

        public bool IsUpgradeSucceededAndSyncNotNeeded
        {
            get => IsUpgradeSucceeded && !_syncNeeded;
        }

        public string UpgradeFinishedLabel
        {
            get => _upgradeFinishedLabel;
            set
            {
                SetField(ref _upgradeFinishedLabel, value);
            }
        }

        /// <summary>
        /// Computed from IsUploading with no notification of its own; every place that changes the
        /// upload state raises it explicitly.
        /// </summary>
        public string DatabaseInfoText
        {
            get => !IsUploading
                ? SharedStrings.DatabaseUpgrade_Text1
                : SharedStrings.Settings_UploadingDatabase;
        }

        public string RightButtonLabel
        {
            get => IsUpgradeSucceeded ? SharedStrings.Common_Close : null;
        }

        public ICommand RightButtonCommand { get; }
        public ICommand SyncButtonCommand { get; }
        public ICommand UploadDatabaseCommand { get; }
        public ICommand CancelUploadDatabaseCommand { get; }

        public bool IsUploading
        {
            get => _isUploading;
            set
            {
                SetField(ref _isUploading, value);
            }
        }

        public bool DatabaseUploadInfoIsVisible
        {
            get => _databaseUploadInfoIsVisible;
            set
            {
                SetField(ref _databaseUploadInfoIsVisible, value);
            }
        }

        public string DatabaseUploadInfoText
        {
            get => _databaseUploadInfoText;
            set
            {
                SetField(ref _databaseUploadInfoText, value);
            }
        }

        /// <summary>
        /// The upload and cancel buttons are shown only after a failed upgrade, and they toggle
        /// with IsUploading. The IsUploading setter does not notify them.
        /// </summary>
        public bool DatabaseUploadButtonIsVisible
        {
            get => !IsUploading && UpgradeEndedWithError;
        }

        public bool CancelDatabaseUploadButtonIsVisible
        {
            get => IsUploading && UpgradeEndedWithError;
        }

        public DatabaseUpgradeViewModel(Func<bool, Task> closeScreen, ISharedPreferences sharedPreferences, ISettingsManager settingsManager, IEmployeeManager employeeManager)
        {
            _databaseUpgradeManager = new DatabaseUpgradeManager();
            _sharedPreferences = sharedPreferences;
            _settingsManager = settingsManager;
            _employeeManager = employeeManager;
            _closeScreen = closeScreen;
            RightButtonCommand = new CustomCommand(CloseScreen);
            SyncButtonCommand = new CustomCommand(CloseScreenAndSync);
            UploadDatabaseCommand = new CustomCommand(ExecuteUploadDatabaseCommand);
            CancelUploadDatabaseCommand = new CustomCommand(ExecuteCancelUploadDatabaseCommand);
            // Created up front so the cancel command always has a source;
            // ExecuteUploadDatabaseCommand replaces it once it has been cancelled.
            Cancellation = new CancellationTokenSource();
        }

        private Task CloseScreen()
        {
            _closeScreen?.Invoke(false);
            return Task.CompletedTask;
        }

        private Task CloseScreenAndSync()
        {
            _closeScreen?.Invoke(true);
            return Task.CompletedTask;
        }

        private Task ExecuteCancelUploadDatabaseCommand()
        {
            Cancellation.Cancel();
            return Task.CompletedTask;
        }

        private async Task ExecuteUploadDatabaseCommand()
        {
            // A cancelled CancellationTokenSource cannot be reset, so a retry after a cancel needs
            // a fresh one.
            if (Cancellation.IsCancellationRequested)
            {
                Cancellation = new CancellationTokenSource();
            }

            IsUploading = true;
            DatabaseUploadInfoIsVisible = false;
            // Raised once IsUploading is true; HandleUploadStopped raises them again once the upload ends.
            OnPropertyChanged(nameof(DatabaseUploadButtonIsVisible));
            OnPropertyChanged(nameof(CancelDatabaseUploadButtonIsVisible));
            OnPropertyChanged(nameof(DatabaseInfoText));

            // Uploads the database alone; completion and errors come back through OnStopAsync and
            // OnErrorAsync on this instance.
            await SettingsSystemToolsViewModel.UploadDataToFtpAsync(
                                            this,
                                            _sharedPreferences,
                                            true,
                                            string.Empty,
                                            SettingsSystemToolsViewModel.GetFileNameForFtp(_settingsManager, _employeeManager, _sharedPreferences, true),
                                            false,
                                            null,
                                            null,
                                            null);
        }

        public void DoDatabaseUpgrade()
        {
            // Runs off the UI thread, so the property setters below raise their notifications from
            // a background thread. Only KeepScreenOn is marshalled to the main thread.
            Task.Run(() =>
            {
                var lifeCycleService = DependencyService.Resolve<Core.Navigation.ILifeCycleService>();
                try
                {
                    bool deleteRecurringProductPricelistLines = false;
                    // The 0.2 is this step's share of the progress bar; the out flag reports
                    // whether recurring pricelist lines will be deleted.
                    var queries = _databaseUpgradeManager.ReadQueriesFromScriptFiles(UpdateProgressbar, 0.2, out deleteRecurringProductPricelistLines);

                    // Keeps the screen awake only while the queries execute; the finally block
                    // turns it off again.
                    ThreadHelper.BeginInvokeOnMainThread(() => lifeCycleService.KeepScreenOn = true);
                    _syncNeeded = _databaseUpgradeManager.ExecuteQueries(queries, UpdateProgressbar, 0.8);

                    // The pricelist-deletion message takes precedence. In that case no sync hint
                    // is appended, even when _syncNeeded is true.
                    UpgradeFinishedLabel = (deleteRecurringProductPricelistLines
                        ? SharedStrings.DatabaseUpgrade_PricelistDeleted
                        : (SharedStrings.DatabaseUpgrade_Finished + (_syncNeeded ? " " + SharedStrings.SyncAfterUpgrade : "")));
                }
                catch (Exception ex)
                {
                    // Appends the exception message in brackets when there is one. A message "X"
                    // gives the failed text followed by " [X]", and an empty message adds nothing.
                    UpgradeFinishedLabel = SharedStrings.DatabaseUpgrade_Failed + (string.IsNullOrEmpty(ex.Message) ? "" : $" [{ex.Message}]");
                    UpgradeEndedWithError = true;

                    // The error flag makes the upload button visible and changes the info text, so
                    // the view is told here.
                    OnPropertyChanged(nameof(DatabaseUploadButtonIsVisible));
                    OnPropertyChanged(nameof(CancelDatabaseUploadButtonIsVisible));
                    OnPropertyChanged(nameof(DatabaseInfoText));
                }
                finally
                {
                    // Runs on both paths. On failure UpgradeEndedWithError is already true, so
                    // setting UpgradeFinished afterwards leaves IsUpgradeSucceeded false and the
                    // close label null.
                    ProgressValue = 1;
                    UpgradeFinished = true;

                    ThreadHelper.BeginInvokeOnMainThread(() => lifeCycleService.KeepScreenOn = false);
                }
            });
        }

        public void Report(double value)
        {
            // Reported values are treated as percentages: 45 becomes 0.45 and displays as "45%".
            ProgressValue = value / 100;
        }

        /// <summary>
        /// Called when the upload completes; it restores the buttons and shows the completion text.
        /// </summary>
        public Task OnStopAsync(Core.ExceptionHandling.Status status)
        {
            HandleUploadStopped();
            DatabaseUploadInfoText = SharedStrings.Settings_DataTransferComplete;
            return Task.FromResult(false);
        }

        /// <summary>
        /// Called when the upload fails; ErrorMessageManager turns the status into the message
        /// shown to the user.
        /// </summary>
        public Task OnErrorAsync(Core.ExceptionHandling.Status status)
        {
            HandleUploadStopped();
            DatabaseUploadInfoText = ErrorMessageManager.GetErrorMessage(status).Message;
            return Task.FromResult(false);
        }

        /// <summary>
        /// Re-enables the upload button, hides the cancel button and reveals the info text. The
        /// three computed properties are notified explicitly because none of them has a backing
        /// field.
        /// </summary>
        private void HandleUploadStopped()
        {
            IsUploading = false;
            DatabaseUploadInfoIsVisible = true;
            OnPropertyChanged(nameof(DatabaseUploadButtonIsVisible));
            OnPropertyChanged(nameof(CancelDatabaseUploadButtonIsVisible));
            OnPropertyChanged(nameof(DatabaseInfoText));
        }

        /// <summary>
        /// Disposes the Cancellation source whatever the value of disposing; unlike the
        /// parameterless overload it does not check for null.
        /// </summary>
        public void Dispose(bool disposing)
        {
            Cancellation.Dispose();
        }

        public void Dispose()
        {
            Cancellation?.Dispose();
        }
    }
}
