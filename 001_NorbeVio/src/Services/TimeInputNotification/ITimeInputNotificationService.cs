/*
 * Declares reminder scheduling, a check of a display time against a reminder and settings, a
 * one-time initialization mark, and change checks that can run at once or be scheduled for a given
 * DateTime.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Dal.Models;

namespace NorbeVio.Services.TimeInputNotification
{
    public interface ITimeInputNotificationService
    {
        void ScheduleNotification(ReminderData reminder);
        bool CanDisplayNotificationOnTime(DateTime displayTime, ReminderData reminder, Settings settings);
        Task ProcessDatabaseChanges();
        void MarkAsInitialized();
        void ScheduleCheckForChanges(DateTime waitTime);
        Task CheckForChanges();
    }
}
