/*
 * Reports registered and unsynced hours for one business day or for the last business week. It
 * also steps from an inspected day to the next inspectable day.
 */
using System;

namespace NorbeVio.Bll.Interfaces
{
    public interface ITimeInputNotificationManager
    {
        DateTime InspectedDay { get; }

        double GetRegisteredHoursForBusinessDay(DateTime inspectedDay);
        double GetRegisteredHoursForLastBusinessWeek(DateTime lastBusinessDayOfWeek);

        double GetUnsyncedHoursForBusinessDay(DateTime inspectedDay);
        double GetUnsyncedHoursForLastBusinessWeek(DateTime lastBusinessDayOfWeek);
        DateTime GetNextInspectableDay(DateTime inspectedDay);
    }
}
