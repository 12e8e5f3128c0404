/*
 * View model for an error popup that shows the message held in its ErrorMessage context, lets the
 * user toggle a details section, and offers an upload of diagnostic data. The upload asks a yes/no
 * question about including the database, builds two file names with SettingsSystemToolsViewModel
 * helpers, and passes both directory and name pairs plus the context to that class's FTP upload
 * routine.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Content.SettingsSystemTools;
using NorbeVio.Core;
using NorbeVio.Core.Logging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.ExceptionHandling
{
    public class ErrorDialogViewModel : NavigationContentViewModel<ErrorMessage>
    {
        /// <summary>
        /// Passed to the upload routine beside the file name built with the database flag set.
        /// </summary>
        public static readonly string DatabaseDirectory = "notify/databases";
        public static readonly string NotificationDirectory = "notify";

        ISharedPreferences _sharedPreferences;
        ISettingsManager _settingsManager;
        IEmployeeManager _employeeManager;
        /// <summary>
        /// Toggle state only; ShowDetails also requires DetailsAvailable, so this can be true while
        /// nothing is shown.
        /// </summary>
        bool _showDetails;

        public ErrorDialogViewModel(MenuController menuController, ISharedPreferences sharedPreferences, ISettingsManager settingsManager, IEmployeeManager employeeManager) : base(menuController)
        {
            _sharedPreferences = sharedPreferences;
            _settingsManager = settingsManager;
            _employeeManager = employeeManager;
            NavigationBarVM.Title = SharedStrings.Common_Sorry;
            NavigationBarVM.ForceHideHamburger = true;
        }

        public bool UploadAvailable => Context.ErrorMessageUploadAvailable;

        /// <summary>
        /// True when upload is possible even if Details is null or empty, so the details area can
        /// still be opened to reach the upload action.
        /// </summary>
        public bool DetailsAvailable => !string.IsNullOrEmpty(Context.Details) || Context.ErrorMessageUploadAvailable;

        public bool ShowDetails => DetailsAvailable && _showDetails;

        public string ErrorMessage => Context.Message;

        public string ErrorDetails => Context.Details;

        /// <summary>
        /// A new command is built on each read, so the toggle state lives in _showDetails rather
        /// than in the command. ShowDetails is computed, so it is raised by hand.
        /// </summary>
        public ICommand ShowHideDetailsCommand => new CustomCommand(() =>
        {
            _showDetails = !_showDetails;
            OnPropertyChanged(nameof(ShowDetails));
            return Task.CompletedTask;
        });

        public ICommand UploadCommand => new CustomCommand(async () =>
        {
            string question = $"{SharedStrings.ErrorDialog_IncludeDatabaseConfirmation}{Environment.NewLine}{Environment.NewLine}{SharedStrings.ErrorDialog_IncludeDatabaseExplanation}";
            bool includeDatabase = await Dialog.ShowMessage(question, null, SharedStrings.Yes, SharedStrings.No, null);

            // Both names are built whatever the answer; the upload routine receives
            // includeDatabase and both names.
            string fileNameWithDatabase = SettingsSystemToolsViewModel.GetFileNameForFtp(_settingsManager, _employeeManager, _sharedPreferences, true);
            string fileNameWithoutDatabase = SettingsSystemToolsViewModel.GetFileNameForFtp(_settingsManager, _employeeManager, _sharedPreferences, false);

            await SettingsSystemToolsViewModel.UploadDataToFtpAsync(Dialog, _sharedPreferences, includeDatabase,
                                                                    DatabaseDirectory, fileNameWithDatabase, true,
                                                                    NotificationDirectory, fileNameWithoutDatabase, Context);
        });

        public ICommand OkCommand => new CustomCommand(async () =>
        {
            // The OK command only closes the popup.
            await Dialog.ClosePopupAsync();
        });

    }
}
