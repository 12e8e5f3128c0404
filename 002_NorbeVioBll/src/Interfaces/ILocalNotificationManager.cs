/*
 * Declares local storage of EventNotificationModel entries: adding an entry returns an int, and
 * the other per-entry members take an int id.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Enums;
using System;
using System.Collections.Generic;

namespace NorbeVio.Bll.Interfaces
{
    public interface ILocalNotificationManager
    {
        int AddLocalNotification(EventNotificationModel data);
        void DeleteLocalNotification(int id);

        void ClearDatabase();

        EventNotificationModel GetById(int id);
        /// <summary>
        /// Takes a TimeSpan window and returns a single model rather than a list.
        /// </summary>
        EventNotificationModel GetDisplayableScheduledNotification(TimeSpan checkSpan);
        List<EventNotificationModel> GetAllScheduledNotification();
        void SetState(int id, NotificationState state);
        /// <summary>
        /// This overload adds a TimeSpan for the postponed time alongside the new
        /// NotificationState.
        /// </summary>
        void SetState(int id, NotificationState state, TimeSpan postponedTime);
        void ResetDisplayingNotifications();
        bool Exists(int id);
    }
}
