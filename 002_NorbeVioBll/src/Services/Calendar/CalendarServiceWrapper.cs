/*
 * Implements ICalendarService by forwarding each call unchanged to _lazy.Value, an instance that
 * the base ContainerObjectWrapper holds and builds from the factory. Arguments and results pass
 * straight through, so behaviour is entirely that of the wrapped service.
 */
namespace NorbeVio.Bll.Services.Calendar
{
    using NorbeVio.Bll.Models;
    using NorbeVio.Core.Composition;
    using System;
    using System.Threading.Tasks;

    public class CalendarServiceWrapper : ContainerObjectWrapper<ICalendarService>, ICalendarService
    {
        public Task<bool> IsPermissionGrantedAsync()
        {
            return _lazy.Value.IsPermissionGrantedAsync();
        }

        public Task<bool> IsCalendarExistsAsync(string calendarId)
        {
            return _lazy.Value.IsCalendarExistsAsync(calendarId);
        }

        public Task<string> CreateCalendarAsync()
        {
            return _lazy.Value.CreateCalendarAsync();
        }

        public Task ClearCalendarAsync(bool firstSyncForClient)
        {
            return _lazy.Value.ClearCalendarAsync(firstSyncForClient);
        }

        public Task AddOrUpdateEventAsync(int idAppointment)
        {
            return _lazy.Value.AddOrUpdateEventAsync(idAppointment);
        }

        public Task AddOrUpdateEventsForOrderAsync(int idOrder)
        {
            return _lazy.Value.AddOrUpdateEventsForOrderAsync(idOrder);
        }

        public Task PopulateCalendar()
        {
            return _lazy.Value.PopulateCalendar();
        }

        public Task<bool> InitializeCalendar()
        {
            return _lazy.Value.InitializeCalendar();
        }
        /// <summary>
        /// The factory goes to the base class, and the instance it produces is what every method
        /// above calls.
        /// </summary>
        public CalendarServiceWrapper(Func<ICalendarService> factory)
            : base(factory)
        { }
    }
}
