/*
 * Keeps event reminders in step with the events. Each reminder is stored as a model through the
 * notification manager and, when its time is still ahead, also scheduled as a system local
 * notification. ScheduleNotifications compares the stored reminders with the current events: it
 * cancels reminders of events that are gone or that the user cannot set status on, and it creates
 * or moves warning and overdue reminders. CheckNotificationsAsync waits for the next displayable
 * reminder and, while the app is in the foreground, replaces the system notification with an
 * in-app popup queued through the presenter service. Any reminder time inside the user's disabled
 * window is skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Content.Events.EventNotification;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.Services.Notification;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings.SharedStrings;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.NotificationPresenterService;
using Xamarin.Forms;
using NorbeVio.Dal.Enums;
using NorbeVio.Shared;

namespace NorbeVio.Services.EventNotification
{
    public class EventNotificationService : IEventNotificationService
    {
        private readonly INotificationPresenterService _notificationPresenterService;
        private readonly ILocalNotificationService _localNotificationService;

        private readonly ILocalNotificationManager _notificationManager;
        private readonly ISharedPreferences _sharedPreferences;

        private readonly IDialogService _dialogService;

        private readonly IEventManager _eventManager;
        private readonly ISettingsManager _settingsManager;

        public EventNotificationService(INotificationPresenterService notificationPresenterService, ILocalNotificationManager notificationManager, ISharedPreferences sharePreferences, IDialogService dialogService, IEventManager eventManager, ISettingsManager settingsManager)
        {
            // Resolved from the Xamarin.Forms DependencyService instead of being injected, so the
            // platform implementation has to be registered before this service is built.
            _localNotificationService = Xamarin.Forms.DependencyService.Get<ILocalNotificationService>();
            _notificationPresenterService = notificationPresenterService;
            _notificationManager = notificationManager;
            _sharedPreferences = sharePreferences;
            _dialogService = dialogService;
            _eventManager = eventManager;
            _settingsManager = settingsManager;
        }

        public void CreateScheduledNotification(int eventId, DateTime dateTime, string eventName, bool isOverdue)
        {
            // Both bounds are inclusive, so a reminder exactly on the start or end of the disabled
            // window is dropped and nothing is stored for it.
            if (_sharedPreferences.NotificationDisabledStartDate <= dateTime && dateTime <= _sharedPreferences.NotificationDisabledEndDate)
            {
                return;
            }

            var eventNotificationModel = new EventNotificationModel(eventId, dateTime, isOverdue, NotificationState.Waiting, TimeSpan.Zero);
            // The model is stored before the time check, so a past reminder still gets an id and a
            // record, but no system notification is scheduled for it.
            int notificationId = _notificationManager.AddLocalNotification(eventNotificationModel);
            if (dateTime <= DateTime.Now)
            {
                return;
            }

            var notificationTitle = isOverdue ? LocalizedStrings.EventNotification_OverdueTitle : LocalizedStrings.EventNotification_WarningTitle;
            _localNotificationService.Show(notificationTitle, eventName, notificationId, dateTime, NotificationType.EventNotification);
        }

        /// <summary>
        /// Shows the system notification again under an existing notification id at a new time,
        /// without touching the stored model. The event name is read directly, so the event id has
        /// to resolve to an event.
        /// </summary>
        public void PostponeScheduledNotification(int eventId, DateTime dateTime, int notificationId, bool isOverdue)
        {
            if (_sharedPreferences.NotificationDisabledStartDate <= dateTime && dateTime <= _sharedPreferences.NotificationDisabledEndDate)
            {
                return;
            }

            EventModel eventModel = _eventManager.GetEventModelById(eventId);
            var notificationTitle = isOverdue ? LocalizedStrings.EventNotification_OverdueTitle : LocalizedStrings.EventNotification_WarningTitle;
            _localNotificationService.Show(notificationTitle, eventModel.Name, notificationId, dateTime, NotificationType.EventNotification);
        }

        public void ScheduleNotifications()
        {
            try
            {
                // A zero IdKl setting ends the pass before any event or reminder is read.
                if (_settingsManager.GetSettings().IdKl == 0)
                {
                    return;
                }

                var events = _eventManager.GetAllEvents();
                List<EventNotificationModel> notifications = _notificationManager.GetAllScheduledNotification();

                // First pass: reminders whose event id no longer appears in the event list are
                // cancelled in the system and removed from storage.
                var notificationsToBeDeleted = notifications.Where(x => !events.Exists(e => e.EventId == x.EventId)).Select(x => x.Id).ToList();
                foreach (var notificationToBeDeleted in notificationsToBeDeleted)
                {
                    _localNotificationService.Cancel(notificationToBeDeleted);
                    _notificationManager.DeleteLocalNotification(notificationToBeDeleted);
                }

                foreach (var eventModel in events)
                {
                    // Events the current user cannot set status on lose all their reminders and
                    // are skipped for the rest of the loop.
                    if (!eventModel.CanUserSetStatus(_settingsManager.GetSettings().IdAns))
                    {
                        var notificationsToBeDeleted2 = notifications.Where(x => x.EventId == eventModel.EventId).Select(x => x.Id).ToList();
                        foreach (var notificationToBeDeleted2 in notificationsToBeDeleted2)
                        {
                            _localNotificationService.Cancel(notificationToBeDeleted2);
                            _notificationManager.DeleteLocalNotification(notificationToBeDeleted2);
                        }
                        continue;
                    }

                    if (eventModel.WarningDateTime != null)
                    {
                        // The warning is only handled while the overdue time, if there is one, is
                        // still in the future; after that this branch does nothing.
                        if (eventModel.OverdueDateTime == null || eventModel.OverdueDateTime > DateTime.Now)
                        {
                            var warningNotification = notifications.FirstOrDefault(x => x.EventId == eventModel.EventId && !x.IsOverdue);
                            // An existing warning is rebuilt only when its state is NotDisplayed
                            // and its stored time differs from the event's warning time; in any
                            // other state it is left as is. When no warning is stored, one is
                            // created.
                            if (warningNotification != null && warningNotification.State == NotificationState.NotDisplayed)
                            {
                                if (warningNotification.NotificationDateTime != eventModel.WarningDateTime.Value)
                                {
                                    _localNotificationService.Cancel(warningNotification.Id);
                                    _notificationManager.DeleteLocalNotification(warningNotification.Id);
                                    CreateScheduledNotification(eventModel.EventId, eventModel.WarningDateTime.Value, eventModel.Name, false);
                                }
                            }
                            else if (warningNotification == null)
                            {
                                CreateScheduledNotification(eventModel.EventId, eventModel.WarningDateTime.Value, eventModel.Name, false);
                            }
                        }
                    }

                    if (eventModel.OverdueDateTime != null)
                    {
                        // The overdue reminder is matched by event id and the IsOverdue flag. A
                        // stored one with a different time is cancelled, deleted and recreated,
                        // and a missing one is created. Example: stored 09:00 with the event now
                        // overdue at 10:00 removes the 09:00 record and adds a 10:00 one.
                        var overdueNotification = notifications.FirstOrDefault(x => x.EventId == eventModel.EventId && x.IsOverdue);
                        if (overdueNotification != null)
                        {
                            if (overdueNotification.NotificationDateTime != eventModel.OverdueDateTime.Value)
                            {
                                _localNotificationService.Cancel(overdueNotification.Id);
                                _notificationManager.DeleteLocalNotification(overdueNotification.Id);
                                CreateScheduledNotification(eventModel.EventId, eventModel.OverdueDateTime.Value, eventModel.Name, true);
                                continue;
                            }
                        }

                        if (overdueNotification == null)
                        {
                            CreateScheduledNotification(eventModel.EventId, eventModel.OverdueDateTime.Value, eventModel.Name, true);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Any failure stops the rest of the pass and is only logged, so events already
                // processed keep their changes.
                Logger.Error("EventNotificationService.ScheduleNotifications", exception);
            }
        }

        public void ShowDialog(EventNotificationModel notificationModel)
        {
            // The popup is queued with the presenter instead of shown at once. When it runs, the
            // reminder and its event are checked again, because either may have been deleted in
            // between.
            _notificationPresenterService.SubscribeToExecution(async () =>
            {
                if (!_notificationManager.Exists(notificationModel.Id) || !_eventManager.Exists(notificationModel.EventId))
                {
                    return;
                }

                var data = new EventNotificationViewModel.NavigationData(notificationModel);
                await _dialogService.ShowPopupAsync<EventNotificationViewModel, EventNotificationViewModel.NavigationData>(data, PopupStyles.AutoModal());
            });
        }

        public void CancelLocalNotification(int id) => _localNotificationService.Cancel(id);

        public async Task CheckNotificationsAsync(TimeSpan checkSpan)
        {
            var notification = _notificationManager.GetDisplayableScheduledNotification(checkSpan);
            if (notification != null)
            {
                // Waits until the reminder time plus any postponement. Example: due at 10:00,
                // postponed 5 minutes, now 10:03 gives a 2-minute delay; a zero or negative value
                // skips the wait.
                var delay = (notification.NotificationDateTime + notification.PostponedTime) - DateTime.Now;
                if (delay.TotalMilliseconds > 0)
                {
                    await Task.Delay(delay);
                }

                // Foreground is checked after the wait. If the app is in the background by then,
                // the reminder keeps its state and its system notification stays scheduled.
                if (App.Current.IsAppInForeground)
                {
                    // The system notification for this id is cancelled and the state set to
                    // Displayed before the popup is queued.
                    CancelLocalNotification(notification.Id);
                    _notificationManager.SetState(notification.Id, NotificationState.Displayed);
                    ShowDialog(notification);
                }
            }
        }
    }
}
