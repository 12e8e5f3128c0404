/*
 * Holds one reminder's id, fire time, registered hours, period text and whether it is a day
 * reminder.
 */
using System;

namespace NorbeVio.Bll.SharedPreferences
{
    public class ReminderData
    {
        public int Id { get; set; }
        public bool IsDayReminder { get; set; }
        public DateTime NotificationDateTime { get; set; }
        public double RegisteredHours { get; set; }
        public string Period { get; set; }

        /// <summary>
        /// Leaves Period null, whereas the short constructor sets it to an empty string.
        /// </summary>
        public ReminderData()
        {

        }

        public ReminderData(int id, DateTime notificationDateTime, double registeredHours, bool isDayReminder, string period)
        {
            Id = id;
            IsDayReminder = isDayReminder;
            NotificationDateTime = notificationDateTime;
            RegisteredHours = registeredHours;
            Period = period;
        }

        /// <summary>
        /// NotificationDateTime becomes DateTime.MinValue and RegisteredHours becomes 0;
        /// isDayReminder defaults to true.
        /// </summary>
        public ReminderData(int id, bool isDayReminder = true) : this(id, DateTime.MinValue, 0, isDayReminder, string.Empty)
        {

        }

    }
}
