/*
 * Defers creation of the real ITimeInputNotificationManager through the ContainerObjectWrapper
 * base. The property and each method forward to the instance in _lazy and return its result
 * unchanged.
 */
using System;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.Composition;
using NorbeVio.Core.Logging;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Managers
{
    public class TimeInputNotificationManagerWrapper: ContainerObjectWrapper<ITimeInputNotificationManager>, ITimeInputNotificationManager
    {
        
        public TimeInputNotificationManagerWrapper(Func<ITimeInputNotificationManager> factory) : base(factory)
        {
        }

        /// <summary>
        /// Forwards on every read instead of caching, so the inner manager recalculates the day
        /// from the current clock each time.
        /// </summary>
        public DateTime InspectedDay => _lazy.Value.InspectedDay;

        public double GetRegisteredHoursForBusinessDay(DateTime inspectedDay)
        {
            return _lazy.Value.GetRegisteredHoursForBusinessDay(inspectedDay);
        }

        public double GetRegisteredHoursForLastBusinessWeek(DateTime lastBusinessDayOfWeek)
        {
            return _lazy.Value.GetRegisteredHoursForLastBusinessWeek(lastBusinessDayOfWeek);
        }

        public double GetUnsyncedHoursForBusinessDay(DateTime inspectedDay)
        {
            return _lazy.Value.GetUnsyncedHoursForBusinessDay(inspectedDay);
        }

        public double GetUnsyncedHoursForLastBusinessWeek(DateTime lastBusinessDayOfWeek)
        {
            return _lazy.Value.GetUnsyncedHoursForLastBusinessWeek(lastBusinessDayOfWeek);
        }

        /// <summary>
        /// Weekend skipping depends on the inner manager's settings when this is called, not when
        /// the wrapper was built.
        /// </summary>
        public DateTime GetNextInspectableDay(DateTime inspectedDay)
        {
            return _lazy.Value.GetNextInspectableDay(inspectedDay);
        }
    }
}
