/*
 * Lists time records, registered or unsynced, for the last business day or week. The weekly
 * queries take that week's last business day; the daily queries take nothing.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface ITimeInputNotificationRepository
    {
        List<TimeInput> GetRegisteredTimeRecordsForLastBusinessDay();
        List<TimeInput> GetRegisteredTimeRecordsForLastBusinessWeek(DateTime lastBusinessDayOfWeek);
        List<TimeInput> GetUnsyncedTimeRecordsForLastBusinessDay();
        List<TimeInput> GetUnsyncedTimeRecordsForLastBusinessWeek(DateTime lastBusinessDayOfWeek);
    }
}
