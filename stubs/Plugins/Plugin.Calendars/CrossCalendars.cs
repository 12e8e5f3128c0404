// Stand-in for the Plugin.Calendars plug-in: the device calendar, kept as calendars.json in the
// app's data folder (Plugin.Settings.AppDataFolder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Plugin.Calendars.Abstractions;
using Plugin.Settings;

namespace Plugin.Calendars
{
    public static class CrossCalendars
    {
        private static readonly Lazy<ICalendars> _current =
            new Lazy<ICalendars>(() => new FileCalendars(Path.Combine(AppDataFolder.Path, "calendars.json")));

        public static ICalendars Current => _current.Value;
    }

    public class FileCalendars : ICalendars
    {
        private class Store
        {
            public List<Calendar> Calendars { get; set; } = new List<Calendar>();
            public Dictionary<string, List<CalendarEvent>> Events { get; set; } = new Dictionary<string, List<CalendarEvent>>();
        }

        private readonly string _filePath;
        private readonly object _lock = new object();
        private Store _store;

        public FileCalendars(string filePath)
        {
            _filePath = filePath;
        }

        public Task<IList<Calendar>> GetCalendarsAsync()
        {
            lock (_lock)
            {
                return Task.FromResult<IList<Calendar>>(Data.Calendars.Select(Copy).ToList());
            }
        }

        public Task<Calendar> GetCalendarByIdAsync(string externalId)
        {
            lock (_lock)
            {
                var calendar = Data.Calendars.FirstOrDefault(c => c.ExternalID == externalId);
                return Task.FromResult(calendar == null ? null : Copy(calendar));
            }
        }

        public Task AddOrUpdateCalendarAsync(Calendar calendar)
        {
            lock (_lock)
            {
                if (string.IsNullOrEmpty(calendar.ExternalID) || Data.Calendars.All(c => c.ExternalID != calendar.ExternalID))
                {
                    if (string.IsNullOrEmpty(calendar.ExternalID))
                    {
                        calendar.ExternalID = Guid.NewGuid().ToString("N");
                    }
                    Data.Calendars.Add(Copy(calendar));
                    Data.Events[calendar.ExternalID] = new List<CalendarEvent>();
                }
                else
                {
                    var index = Data.Calendars.FindIndex(c => c.ExternalID == calendar.ExternalID);
                    Data.Calendars[index] = Copy(calendar);
                }
                Save();
            }
            return Task.CompletedTask;
        }

        public Task<bool> DeleteCalendarAsync(Calendar calendar)
        {
            lock (_lock)
            {
                var removed = Data.Calendars.RemoveAll(c => c.ExternalID == calendar.ExternalID) > 0;
                Data.Events.Remove(calendar.ExternalID ?? string.Empty);
                Save();
                return Task.FromResult(removed);
            }
        }

        public Task<IList<CalendarEvent>> GetEventsAsync(Calendar calendar, DateTime start, DateTime end)
        {
            lock (_lock)
            {
                var events = Data.Events.TryGetValue(calendar.ExternalID ?? string.Empty, out var list)
                    ? list.Where(e => e.Start < end && e.End > start).Select(Copy).ToList()
                    : new List<CalendarEvent>();
                return Task.FromResult<IList<CalendarEvent>>(events);
            }
        }

        public Task<CalendarEvent> GetEventByIdAsync(string externalId)
        {
            lock (_lock)
            {
                var calendarEvent = Data.Events.Values.SelectMany(list => list).FirstOrDefault(e => e.ExternalID == externalId);
                return Task.FromResult(calendarEvent == null ? null : Copy(calendarEvent));
            }
        }

        public Task AddOrUpdateEventAsync(Calendar calendar, CalendarEvent calendarEvent)
        {
            lock (_lock)
            {
                if (!Data.Events.TryGetValue(calendar.ExternalID ?? string.Empty, out var list))
                {
                    throw new ArgumentException("Calendar " + calendar.ExternalID + " does not exist.");
                }
                if (string.IsNullOrEmpty(calendarEvent.ExternalID))
                {
                    calendarEvent.ExternalID = Guid.NewGuid().ToString("N");
                }
                foreach (var events in Data.Events.Values)
                {
                    events.RemoveAll(e => e.ExternalID == calendarEvent.ExternalID);
                }
                list.Add(Copy(calendarEvent));
                Save();
            }
            return Task.CompletedTask;
        }

        public Task<bool> DeleteEventAsync(Calendar calendar, CalendarEvent calendarEvent)
        {
            lock (_lock)
            {
                var removed = Data.Events.TryGetValue(calendar?.ExternalID ?? string.Empty, out var list)
                    && list.RemoveAll(e => e.ExternalID == calendarEvent.ExternalID) > 0;
                Save();
                return Task.FromResult(removed);
            }
        }

        private static T Copy<T>(T value) => JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(value));

        private Store Data
        {
            get
            {
                if (_store == null)
                {
                    _store = File.Exists(_filePath)
                        ? JsonSerializer.Deserialize<Store>(File.ReadAllText(_filePath)) ?? new Store()
                        : new Store();
                }
                return _store;
            }
        }

        private void Save()
        {
            var tempPath = _filePath + ".tmp";
            File.WriteAllText(tempPath, JsonSerializer.Serialize(_store, new JsonSerializerOptions { WriteIndented = true }));
            File.Move(tempPath, _filePath, true);
        }
    }
}
