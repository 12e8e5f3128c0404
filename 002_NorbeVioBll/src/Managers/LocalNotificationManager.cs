/*
 * Manages scheduled event notifications kept in a local store, mapping entities to
 * EventNotificationModel and updating their state. A notification is chosen for display when its
 * scheduled time plus its postponement falls within a look-ahead window. The postponing SetState
 * overload stores that extra delay in ticks, and the display check adds it back.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Logging;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorbeVio.Bll.Managers
{
    public class LocalNotificationManager : ILocalNotificationManager
    {
        private readonly ILocalNotificationRepository _localNotificationRepository;

        public LocalNotificationManager(ILocalNotificationRepository repository)
        {
            _localNotificationRepository = repository;
        }

        public int AddLocalNotification(EventNotificationModel data)
        {
            return _localNotificationRepository.CreateNotification(data.EventId, data.NotificationDateTime, data.IsOverdue, data.State, data.PostponedTime);
        }

        public void DeleteLocalNotification(int id)
        {
            _localNotificationRepository.DeleteNotification(id);
        }

        public void ClearDatabase()
        {
            _localNotificationRepository.Clear();
        }

        public EventNotificationModel GetById(int id)
        {
            var local = _localNotificationRepository.FirstOrDefault(x => x.Id == id);

            if (local == null)
            {
                return null;
            }

            return new EventNotificationModel(local);
        }

        public EventNotificationModel GetDisplayableScheduledNotification(TimeSpan checkSpan)
        {
            DateTime timeMargin = DateTime.Now + checkSpan;

            // Takes the first match in the repository's order, not necessarily the earliest due
            // one. Example: a notification scheduled at 10:00 with 5 minutes postponed and a
            // checkSpan of 1 minute. At 10:03 the margin is 10:04 and the due time is 10:05, so
            // nothing is returned; at 10:04 the margin reaches 10:05 and it is returned.
            var local = _localNotificationRepository.GetAllWaitingOrPostponed().FirstOrDefault(x => x.NotificationDateTime + TimeSpan.FromTicks(x.PostponedTime) <= timeMargin);

            if (local == null)
            {
                return null;
            }

            return new EventNotificationModel(local);
        }

        public List<EventNotificationModel> GetAllScheduledNotification()
        {
            return _localNotificationRepository.GetAll().Select(x => new EventNotificationModel(x)).ToList();
        }

        public void SetState(int id, NotificationState state)
        {
            try
            {
                // If the lookup returns null, the property assignment throws and the catch logs
                // it. Any other failure from FindById or Update is logged the same way, and the
                // caller gets no sign that the state was not saved.
                var entity = _localNotificationRepository.FindById(id);
                entity.State = state;
                _localNotificationRepository.Update(entity);
            }
            catch (Exception ex)
            {
                Logger.Error(@"Updating not existing local notification", ex);
            }
        }

        public void SetState(int id, NotificationState state, TimeSpan postponedTime)
        {
            try
            {
                var entity = _localNotificationRepository.FindById(id);
                entity.State = state;
                // Stored as ticks, which GetDisplayableScheduledNotification turns back into a
                // TimeSpan with TimeSpan.FromTicks.
                entity.PostponedTime = postponedTime.Ticks;
                _localNotificationRepository.Update(entity);
            }
            catch (Exception ex)
            {
                Logger.Error(@"Updating not existing local notification", ex);
            }
        }

        public void ResetDisplayingNotifications()
        {
            foreach (var notification in _localNotificationRepository.Get(x => x.State == NotificationState.Displaying))
            {
                notification.State = NotificationState.WaitingNotDisplayable;
                _localNotificationRepository.Update(notification);
            }
        }

        public bool Exists(int id)
        {
            return _localNotificationRepository.Any(x => x.Id == id);
        }
    }
}
