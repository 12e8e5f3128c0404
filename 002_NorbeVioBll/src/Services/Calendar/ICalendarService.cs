/*
 * Declares asynchronous calendar handling. It covers permission and existence checks, creation,
 * clearing, and adding or updating events per appointment or per order, plus populating the whole
 * calendar.
 */
using System.Threading.Tasks;

namespace NorbeVio.Bll.Services.Calendar
{
    public interface ICalendarService
    {
        Task<bool> IsPermissionGrantedAsync();
        Task<bool> InitializeCalendar();
        Task<bool> IsCalendarExistsAsync(string calendarId);
        Task<string> CreateCalendarAsync();
        Task ClearCalendarAsync(bool firstSyncForClient);
        Task AddOrUpdateEventAsync(int idAppointment);
        Task AddOrUpdateEventsForOrderAsync(int idOrder);
        Task PopulateCalendar();
    }
}
