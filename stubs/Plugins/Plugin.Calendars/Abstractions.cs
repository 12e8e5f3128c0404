// Stand-in for the Plugin.Calendars plug-in's calendar and event types (device calendar).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.Calendars.Abstractions
{
    /// <summary>
    /// The real plug-in's Calendar also has CanEditCalendar and CanEditEvents flags. This one has
    /// neither, so nothing here marks a calendar as read-only.
    /// </summary>
    public class Calendar
    {
        public string ExternalID { get; set; }
        public string Name { get; set; }
        public string AccountName { get; set; }
        public string Color { get; set; }
    }

    public class CalendarEvent
    {
        public string ExternalID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public bool AllDay { get; set; }
        public IList<CalendarEventReminder> Reminders { get; set; }
    }

    public class CalendarEventReminder
    {
        public TimeSpan TimeBefore { get; set; }
        public CalendarReminderMethod Method { get; set; }
    }

    public enum CalendarReminderMethod
    {
        Default,
        Alert,
        Email,
        Sms
    }

    public interface ICalendars
    {
        Task<IList<Calendar>> GetCalendarsAsync();
        Task<Calendar> GetCalendarByIdAsync(string externalId);
        Task AddOrUpdateCalendarAsync(Calendar calendar);
        Task<bool> DeleteCalendarAsync(Calendar calendar);
        Task<IList<CalendarEvent>> GetEventsAsync(Calendar calendar, DateTime start, DateTime end);
        Task<CalendarEvent> GetEventByIdAsync(string externalId);
        Task AddOrUpdateEventAsync(Calendar calendar, CalendarEvent calendarEvent);
        Task<bool> DeleteEventAsync(Calendar calendar, CalendarEvent calendarEvent);
    }
}
