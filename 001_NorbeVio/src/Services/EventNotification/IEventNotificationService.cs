/*
 * Creates, postpones and cancels local notifications for events, keyed by event or notification
 * id. It can also schedule all notifications at once and show a dialog for one notification model.
 * CheckNotificationsAsync checks notifications over a given time span.
 */
using NorbeVio.Bll.Models;
using System;
using System.Threading.Tasks;

namespace NorbeVio.Services.EventNotification
{
    public interface IEventNotificationService
    {
        void CreateScheduledNotification(int eventId, DateTime dateTime, string eventName, bool isOverdue);

        void PostponeScheduledNotification(int eventId, DateTime dateTime, int notificationId, bool isOverdue);

        void ScheduleNotifications();

        void ShowDialog(EventNotificationModel notificationModel);

        void CancelLocalNotification(int id);

        Task CheckNotificationsAsync(TimeSpan checkSpan);
    }
}
