/*
 * View model for a test screen that sends or cancels one sample local notification. It gets
 * ILocalNotificationService from DependencyService and exposes title, body, delay and
 * schedule-mode properties for binding. SendCommand shows the notification either now or after the
 * chosen delay. CancelCommand cancels by the same fixed id that Send uses.
 */
using System;
using System.Threading.Tasks;

using Xamarin.Forms;

using NorbeVio.Content.Shared;
using NorbeVio.Core.Services;
using NorbeVio.Core.Services.Notification;
using NorbeVio.Core.ViewModels;
using NorbeVio.Core.Helpers;

namespace NorbeVio.Content.Test.LocalNotifications
{
    public class LocalNotificationsViewModel : NavigationContentViewModel<NullContext>
    {
        /// <summary>
        /// Send and Cancel both pass this id, so Cancel targets whatever notification Send last
        /// issued.
        /// </summary>
        private const int SampleId = 1;
        /// <summary>
        /// Starts at 0, which makes Send show the notification immediately until a delay is
        /// selected.
        /// </summary>
        private int _secondsToDelivery;
        private readonly ILocalNotificationService _localNotificationService;

        string _notificationTitle;
        public string NotificationTitle
        {
            get { return _notificationTitle; }
            set { SetField(ref _notificationTitle, value, nameof(NotificationTitle)); }
        }

        string _body;
        public string Body
        {
            get { return _body; }
            set { SetField(ref _body, value, nameof(Body)); }
        }

        private string _selectedScheduleSeconds;
        public string SelectedScheduleSeconds
        {
            get { return _selectedScheduleSeconds; }
            set
            {
                if (SetField(ref _selectedScheduleSeconds, value, nameof(SelectedScheduleSeconds)))
                {
                    // Runs only when SetField returns true. For example, "15" gives a 15-second
                    // delay. int.Parse throws on null or non-numeric text.
                    _secondsToDelivery = int.Parse(_selectedScheduleSeconds);
                }
            }
        }

        private bool _isScheduleMode;
        public bool IsScheduleMode
        {
            get { return _isScheduleMode; }
            set { SetField(ref _isScheduleMode, value, nameof(IsScheduleMode)); }
        }

        public CustomCommand SendCommand { get; }

        public CustomCommand CancelCommand { get; }
        

        public LocalNotificationsViewModel(MenuController menuController) : base(menuController)
        {
            _localNotificationService = DependencyService.Resolve<ILocalNotificationService>();

            SendCommand = new CustomCommand(Send);
            CancelCommand = new CustomCommand(Cancel);

            NotificationTitle = "Toast title";
            Body = "This is the toast body...";
            
        }

        private Task Send()
        {
            // For example, schedule mode with a delay of 15 gives a delivery time of local now
            // plus 15 seconds. If schedule mode is off or the delay is 0 or negative, the
            // notification is shown at once.
            if (IsScheduleMode && _secondsToDelivery > 0)
            {
                _localNotificationService.Show(NotificationTitle, Body, SampleId, DateTime.Now.AddSeconds(_secondsToDelivery), NotificationType.Information);
            }
            else
            {
                _localNotificationService.Show(NotificationTitle, Body, SampleId, NotificationType.Information); 
            }

            // The work is synchronous, so a completed task satisfies the command's Task-returning
            // delegate.
            return Task.CompletedTask;
        }

        private Task Cancel()
        {
            _localNotificationService.Cancel(SampleId);

            return Task.CompletedTask;
        }
    }
}
