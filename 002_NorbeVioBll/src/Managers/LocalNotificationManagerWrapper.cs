/*
 * Forwards each local notification manager call unchanged to the instance behind _lazy.Value,
 * adding no checks, caching or error handling of its own; the constructor only passes the factory
 * to the base class.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;
using NorbeVio.Dal.Enums;

namespace NorbeVio.Bll.Managers
{
    public class LocalNotificationManagerWrapper : ContainerObjectWrapper<ILocalNotificationManager>, ILocalNotificationManager
    {
        public int AddLocalNotification(EventNotificationModel data) => _lazy.Value.AddLocalNotification(data);

        public void DeleteLocalNotification(int id) => _lazy.Value.DeleteLocalNotification(id);

        public void ClearDatabase() => _lazy.Value.ClearDatabase();

        public EventNotificationModel GetById(int id) => _lazy.Value.GetById(id);

        /// <summary>
        /// checkSpan passes through unchanged, so the look-ahead window depends entirely on how the
        /// inner instance uses it.
        /// </summary>
        public EventNotificationModel GetDisplayableScheduledNotification(TimeSpan checkSpan) => _lazy.Value.GetDisplayableScheduledNotification(checkSpan);

        public List<EventNotificationModel> GetAllScheduledNotification() => _lazy.Value.GetAllScheduledNotification();

        /// <summary>
        /// Each SetState overload forwards to the inner overload with the same parameters; only the
        /// second one passes a postponement on.
        /// </summary>
        public void SetState(int id, NotificationState state) => _lazy.Value.SetState(id, state);

        public void SetState(int id, NotificationState state, TimeSpan postponedTime) => _lazy.Value.SetState(id, state, postponedTime);

        public void ResetDisplayingNotifications() => _lazy.Value.ResetDisplayingNotifications();
        public bool Exists(int id) => _lazy.Value.Exists(id);
        
        public LocalNotificationManagerWrapper(Func<ILocalNotificationManager> factory)
            : base(factory)
        {
        }
    }
}
