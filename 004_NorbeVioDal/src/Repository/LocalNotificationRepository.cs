/*
 * Manages LocalNotification rows directly through a Controller's Context rather than through the
 * base repository helpers. Each method opens its own Controller in a using block, performs one
 * operation and disposes the Controller on return.
 */
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorbeVio.Dal.Repository
{
    public class LocalNotificationRepository : BaseRepositoryAsync<LocalNotification>, ILocalNotificationRepository
    {
        /// <summary>
        /// Builds the row from the arguments, inserts it, and returns the Id the object holds after
        /// Insert.
        /// </summary>
        public int CreateNotification(int eventId, DateTime notificationDateTime, bool isOverdue, NotificationState state, TimeSpan postponedTime)
        {
            using (var controller = new Controller())
            {
                LocalNotification notification = new LocalNotification
                {
                    EventId = eventId,
                    NotificationDateTime = notificationDateTime,
                    IsOverdue = isOverdue,
                    State = state,
                    PostponedTime = postponedTime.Ticks
                };

                controller.Context.Insert(notification);

                return notification.Id;
            }
        }

        public void DeleteNotification(int id)
        {
            using (var controller = new Controller())
            {
                // Removes the row whose key equals the id.
                controller.Context.Delete<LocalNotification>(id);
            }
        }

        public List<LocalNotification> GetAll()
        {
            using (var controller = new Controller())
            {
                // ToList runs inside the using block, so the rows are read before the Controller
                // is disposed.
                return controller.Context.Table<LocalNotification>().ToList();
            }
        }

        public List<LocalNotification> GetAllWaitingOrPostponed()
        {
            using (var controller = new Controller())
            {
                // Keeps only the Waiting and Postponed states and materializes the list before
                // disposal, as GetAll does.
                return controller.Context.Table<LocalNotification>().Where(x => x.State == NotificationState.Waiting || x.State == NotificationState.Postponed).ToList();
            }
        }

        public void Clear()
        {
            using (var controller = new Controller())
            {
                // Deletes every LocalNotification row in one call.
                controller.Context.DeleteAll<LocalNotification>();
            }
        }
    }
}
