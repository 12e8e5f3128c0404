/*
 * Drives an error report screen that shows a localized apology, an expandable error log taken from
 * the context's message, and an upload action. Uploading asks whether to include the database,
 * switches the UI into upload mode, builds two file names and passes this object to the shared FTP
 * upload helper. The helper receives this object as both progress sink and view model. Progress
 * arrives through Report, and OnStopAsync and OnErrorAsync both return the UI to its idle state
 * through StopUpload.
 */
using System;
using NorbeVio.Bll.Managers;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ExceptionHandling;
using NorbeVio.Core.Logging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using System.Windows.Input;
using System.Threading.Tasks;
using NorbeVio.Content.SettingsSystemTools;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using System.Threading;

namespace NorbeVio.Content.ExceptionHandling
{
    [Modal(false)]
    public class ErrorReportViewModel : NavigationContentViewModel<ErrorReportViewModelContext>, IProgress<double>, IProgressViewModel
    {
        private ISharedPreferences _sharedPreferences;
        private ISettingsManager _settingsManager;
        private IEmployeeManager _employeeManager;
        private string _reportMessage;
        private string _status = "";
        private bool _uploadStarted = false;
        private double _progress;
        private bool _showErrorLog = false;

        /// <summary>
        /// Builds a new command on each read; running it awaits the context's callback, which the
        /// context constructor requires to be non-null.
        /// </summary>
        public ICommand CancelCommand => new CustomCommand(async () => await Context.CallBack());

        public string ReportMessage => _reportMessage;

        public bool IsUploadVisible => !_uploadStarted;

        public bool IsCancelUploadVisible => _uploadStarted;

        public bool IsProgressBarVisible => _uploadStarted;

        public bool IsStatusVisible => _uploadStarted;

        public double BarProgress
        {
            get => _progress;
            private set => SetField(ref _progress, value);
        }

        public ICommand UploadCommand => new CustomCommand(async () =>
        {
            var message = SharedStrings.ErrorDialog_IncludeDatabaseConfirmation + System.Environment.NewLine + System.Environment.NewLine + SharedStrings.ErrorDialog_IncludeDatabaseExplanation;

            // The answer is passed on as the include-database flag of the upload.
            var includeDatabase = await Dialog.ShowMessage(message, null, SharedStrings.Yes, SharedStrings.No);

            // The four visibility properties are computed from this flag, so each must be raised
            // for the view to swap the upload button for the cancel button, progress bar and
            // status.
            _uploadStarted = true;
            OnPropertyChanged(nameof(IsUploadVisible));
            OnPropertyChanged(nameof(IsCancelUploadVisible));
            OnPropertyChanged(nameof(IsProgressBarVisible));
            OnPropertyChanged(nameof(IsStatusVisible));

            // The final argument picks the file: true for the database file, false for the
            // notification file.
            var databaseFile = SettingsSystemToolsViewModel.GetFileNameForFtp(_settingsManager, _employeeManager, _sharedPreferences, true);
            var notificationFile = SettingsSystemToolsViewModel.GetFileNameForFtp(_settingsManager, _employeeManager, _sharedPreferences, false);

            // A fresh source is made for each upload, and CancelUploadCommand cancels whichever
            // source is current.
            Cancellation = new CancellationTokenSource();

            await SettingsSystemToolsViewModel.UploadDataToFtpAsync(this, _sharedPreferences, includeDatabase, ErrorDialogViewModel.DatabaseDirectory, databaseFile, true,
                ErrorDialogViewModel.NotificationDirectory, notificationFile, Context.Message);

        });

        public ICommand CancelUploadCommand => new CustomCommand(() =>
        {
            Cancellation.Cancel();
            return Task.CompletedTask;
        });

        /// <summary>
        /// Reverses the upload-mode switch made in UploadCommand, restoring the upload button and
        /// hiding the progress controls.
        /// </summary>
        private void StopUpload()
        {
            _uploadStarted = false;
            OnPropertyChanged(nameof(IsUploadVisible));
            OnPropertyChanged(nameof(IsCancelUploadVisible));
            OnPropertyChanged(nameof(IsProgressBarVisible));
            OnPropertyChanged(nameof(IsStatusVisible));
        }

        public IProgress<double> Progress => this;

        public bool IsErrorLogVisible => _showErrorLog;

        /// <summary>
        /// Empty until a context is set, so bindings read before then get no text.
        /// </summary>
        public string ErrorLog => Context == null ? "" : Context.Message.Details;

        public ICommand ExpandErrorCommand => new CustomCommand(() =>
        {
            // ErrorLog is raised as well, so its text is re-read when the panel opens.
            _showErrorLog = !_showErrorLog;

            OnPropertyChanged(nameof(IsErrorLogVisible));
            OnPropertyChanged(nameof(IsExpandButtonVisible));
            OnPropertyChanged(nameof(IsCollapseButtonVisible));
            OnPropertyChanged(nameof(IsErrorLogVisible));
            OnPropertyChanged(nameof(ErrorLog));

            return Task.CompletedTask;
        });

        public bool IsExpandButtonVisible => _showErrorLog;

        public bool IsCollapseButtonVisible => !_showErrorLog;

        public CancellationTokenSource Cancellation { get; set; }
        public string Status {
            get => _status;
            set => SetField(ref _status, value);
        }

        public ErrorReportViewModel(MenuController menuController, ISharedPreferences sharedPreferences, ISettingsManager settingsManager, IEmployeeManager employeeManager) : base(menuController)
        {
            _sharedPreferences = sharedPreferences;
            _settingsManager = settingsManager;
            _employeeManager = employeeManager;

            // Three localized paragraphs separated by CRLF blank lines.
            _reportMessage = SharedStrings.ErrorReport_Sorry + "\r\n\r\n" + SharedStrings.ErrorReport_PleaseUpload + "\r\n\r\n" + SharedStrings.ErrorReport_ViewErrorLog;
        }       

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            // Raised after base initialization so bindings re-read ErrorLog, which depends on
            // Context.
            OnPropertyChanged(nameof(ErrorLog));
        }

        public void Report(double value)
        {
            // Incoming values are treated as percentages, so a report of 50 becomes 0.5 on the
            // bar.
            BarProgress = value / 100;
        }

        public async Task OnStopAsync(Status status)
        {

            StopUpload();
            // Shown only after the UI has left upload mode.
            await Dialog.ShowToast(SharedStrings.Settings_DataTransferComplete);

        }

        public async Task OnErrorAsync(Status status)
        {

            StopUpload();
            // ErrorMessageManager turns the status into a message, which is shown in an
            // ErrorDialogViewModel popup.
            await Dialog.ShowErrorMessage<ErrorDialogViewModel>(ErrorMessageManager.GetErrorMessage(status), PopupStyles.AutoModal());


        }

        /// <summary>
        /// Setter-only explicit implementation that forwards the title to the base Title property.
        /// </summary>
        string IProgressViewModel.Title
        {
            set
            {
                Title = value;
            }

        }
    }
}
