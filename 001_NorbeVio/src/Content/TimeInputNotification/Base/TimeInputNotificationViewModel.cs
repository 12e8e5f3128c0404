/*
 * Base view model for a reminder popup that shows a time-related message and offers OK and
 * Postpone actions. On initialization it asks the subclass for the message, built from the hours
 * and period in the navigation data. Subclasses can build that message with GetMessageText. It
 * uses either a settings template with @ replaced by the formatted time, or a default format
 * string. Each command runs the subclass's save hook first and then closes the popup through the
 * dialog service.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Services.TimeInputNotification;

namespace NorbeVio.Content.TimeInputNotification.Base
{
    public abstract class TimeInputNotificationViewModel : ContentViewModel<TimeInputNotificationViewModel.NavigationData>
    {
        /// <summary>
        /// Placeholder in a settings-supplied message; every occurrence is replaced with the
        /// formatted time.
        /// </summary>
        private const string HoursSymbol = "@";
        private readonly IDialogService _dialogService;
        protected readonly ISharedPreferences _sharedPreferences;

        protected readonly ITimeInputNotificationService TimeInputNotificationService;
        protected readonly ITimeInputNotificationManager TimeInputNotificationManager;
        protected readonly ISettingsManager _settingsManager;

        private string _message;

        /// <summary>
        /// Subclass hooks: GetMessage supplies the displayed text, and the Save methods record the
        /// user's choice before the popup closes.
        /// </summary>
        public abstract string GetMessage(double hours, string period);
        public abstract void Save_OkCommand();
        public abstract void Save_PostponeCommand();

        #region Fields

        public string Message
        {
            get { return _message; }
            protected set { SetField(ref _message, value); }
        }

        #endregion


        public ICommand OkCommand { get; }
        public ICommand PostponeCommand { get; }

        protected TimeInputNotificationViewModel(ITimeInputNotificationService timeInputNotificationService, ITimeInputNotificationManager timeInputNotificationManager,
                                                 IDialogService dialogService, ISettingsManager settingsManager, ISharedPreferences sharedPreferences)
        {
            TimeInputNotificationService = timeInputNotificationService;
            _dialogService = dialogService;
            _sharedPreferences = sharedPreferences;
            TimeInputNotificationManager = timeInputNotificationManager;
            _settingsManager = settingsManager;
            PostponeCommand = new CustomCommand(ExecutePostponeCommand);
            OkCommand = new CustomCommand(ExecuteOkCommand);
        }


        protected override Task OnInitializeAsync()
        {
            Message = GetMessage(Context.Hours, Context.Period);
            // No asynchronous work is done, so an already-completed task is returned.
            return Task.FromResult(false);
        }

        /// <summary>
        /// If the save hook throws, Close is never reached and the popup stays open.
        /// </summary>
        private async Task ExecutePostponeCommand()
        {
            Save_PostponeCommand();
            await Close();
        }

        private async Task ExecuteOkCommand()
        {
            Save_OkCommand();
            await Close();
        }

        /// <summary>
        /// A null or empty settingsMessage falls back to defaultMessage, whose {0} receives the
        /// formatted time. For example, "Log @ today" with 2 hours becomes "Log ", then the time
        /// string for 2, then " today".
        /// </summary>
        protected string GetMessageText(string settingsMessage, string defaultMessage, double hours, string period)
        {
            string message = string.Empty;

            if (string.IsNullOrEmpty(settingsMessage))
            {
                message = string.Format(defaultMessage, DateHelper.GetTimeStringOrQuantity(hours, _settingsManager.GetSettings().HoursMinutesInput));
            }
            else
            {
                message = ReplaceSymbolWithHours(settingsMessage, hours);
            }
          
            // A non-empty period goes first on its own line, followed by a space before the
            // newline.
            if (!string.IsNullOrEmpty(period))
            {
                message = period + " " + Environment.NewLine + message;
            }
            return message;
        }

        /// <summary>
        /// Text that is null, empty or has no @ is returned unchanged, without formatting the time.
        /// </summary>
        protected string ReplaceSymbolWithHours(string text, double hours)
        {
            if (!string.IsNullOrEmpty(text) && text.Contains(HoursSymbol))
            {
                string time = DateHelper.GetTimeStringOrQuantity(hours, _settingsManager.GetSettings().HoursMinutesInput);
                return text.Replace(HoursSymbol, time);
            }
            return text;
        }


        protected virtual async Task Close()
        {
            await _dialogService.ClosePopupAsync();
        }

        /// <summary>
        /// Only ReminderId can be changed after construction; Hours and Period are fixed.
        /// </summary>
        public class NavigationData
        {
            public int ReminderId { get; set; }
            public double Hours { get; }
            public string Period { get; }


            public NavigationData(int reminderId, double hours, string period)
            {
                ReminderId = reminderId;
                Hours = hours;
                Period = period;
            }
        }
    }
}
