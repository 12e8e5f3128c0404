/*
 * Carries one scheduled event notification: the event it belongs to, when it fires, whether it is
 * an overdue notice, its state and how long it has been postponed. It is built either from
 * explicit values, which leaves Id at 0, or from a stored LocalNotification row.
 */
using System;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Models
{
    public class EventNotificationModel
    {
        public int Id { get; set; }
        public int EventId { get; set; }
        public DateTime NotificationDateTime { get; set; }
        public NotificationState State { get; set; }
        public bool IsOverdue { get; set; }
        public TimeSpan PostponedTime { get; set; }

        public EventNotificationModel(int eventId, DateTime notificationDateTime,
            bool isOverdue, NotificationState state, TimeSpan postponedTime)
        {
            EventId = eventId;
            NotificationDateTime = notificationDateTime;
            IsOverdue = isOverdue;
            State = state;
            PostponedTime = postponedTime;
        }

        public EventNotificationModel(LocalNotification entity)
        {
            Id = entity.Id;
            EventId = entity.EventId;
            NotificationDateTime = entity.NotificationDateTime;
            IsOverdue = entity.IsOverdue;
            State = entity.State;
            // The stored row keeps the postponement as a tick count, converted back here;
            // 600000000 ticks is one minute.
            PostponedTime = TimeSpan.FromTicks(entity.PostponedTime);
        }
    }
}
