/*
 * LocalNotification repository. CreateNotification returns an int and DeleteNotification takes an
 * int id. The state and the postponed time are passed when a notification is created.
 */
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using System;
using System.Collections.Generic;

namespace NorbeVio.Dal.Interfaces
{
    public interface ILocalNotificationRepository : IBaseRepository<LocalNotification>
    {
        int CreateNotification(int eventId, DateTime notificationDateTime, bool isOverdue, NotificationState state, TimeSpan postponedTime);
        void DeleteNotification(int id);
        List<LocalNotification> GetAll();
        List<LocalNotification> GetAllWaitingOrPostponed();
        void Clear();
    }
}
