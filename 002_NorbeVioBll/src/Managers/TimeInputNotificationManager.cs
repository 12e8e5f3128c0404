/*
 * Calculates how many hours of time records belong to the employee configured in settings (IdAns),
 * for a single day or a week, in two sets: all registered records and unsynced records. The
 * repository supplies each record set. A filter for the employee and the enabled hour types is
 * built as an expression, compiled, and applied in memory before Antall is summed. The class also
 * picks which day to check, stepping over Saturdays and Sundays that settings exclude from daily
 * reminders. Settings are read again on each use, so changes apply right away.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.Helpers;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Managers
{
    public class TimeInputNotificationManager : ITimeInputNotificationManager
    {
        private readonly ITimeInputNotificationRepository _timeInputNotificationRepository;
        private readonly ISettingsManager _settingsManager;

        public TimeInputNotificationManager(ITimeInputNotificationRepository timeInputNotificationRepository, ISettingsManager settingsManager)
        {
            _settingsManager = settingsManager;
            _timeInputNotificationRepository = timeInputNotificationRepository;
        }

        /// <summary>
        /// Compares only the Date parts, so time of day is ignored and records from other dates in
        /// the repository's set are dropped. An empty result sums to 0.
        /// </summary>
        public double GetRegisteredHoursForBusinessDay(DateTime inspectedDay)
        {
            Func<TimeInput, bool> searchExpression = ExpressionHelper
                .And(GetTimeSearchExpression(), item => item.Date.Date == inspectedDay.Date)
                .Compile();

            return _timeInputNotificationRepository.GetRegisteredTimeRecordsForLastBusinessDay().Where(searchExpression)
                                                                                               .Sum(timeInput => timeInput.Antall);
        }

        /// <summary>
        /// No date filter is added here; the repository call with lastBusinessDayOfWeek sets the
        /// range of records.
        /// </summary>
        public double GetRegisteredHoursForLastBusinessWeek(DateTime lastBusinessDayOfWeek)
        {
            Func<TimeInput, bool> searchExpression = GetTimeSearchExpression().Compile();

            return _timeInputNotificationRepository.GetRegisteredTimeRecordsForLastBusinessWeek(lastBusinessDayOfWeek)
                                                   .Where(searchExpression)
                                                   .Sum(timeInput => timeInput.Antall);
        }

        public double GetUnsyncedHoursForBusinessDay(DateTime inspectedDay)
        {
            Func<TimeInput, bool> searchExpression = ExpressionHelper
                .And(GetTimeSearchExpression(), item => item.Date.Date == inspectedDay.Date)
                .Compile();

            // Same day filter as for registered hours, applied to the unsynced record set.
            return _timeInputNotificationRepository.GetUnsyncedTimeRecordsForLastBusinessDay()
                                                   .Where(searchExpression)
                                                   .Sum(timeInput => timeInput.Antall);
        }

        public double GetUnsyncedHoursForLastBusinessWeek(DateTime lastBusinessDayOfWeek)
        {
            Func<TimeInput, bool> searchExpression = GetTimeSearchExpression().Compile();

            return _timeInputNotificationRepository.GetUnsyncedTimeRecordsForLastBusinessWeek(lastBusinessDayOfWeek)
                                                   .Where(searchExpression)
                                                   .Sum(timeInput => timeInput.Antall);
        }

        /// <summary>
        /// Recomputed on every read from the current clock, so the value changes as the date moves
        /// on.
        /// </summary>
        public DateTime InspectedDay => GetInspectedDay();

        /// <summary>
        /// Moves forward one day and then skips excluded weekend days. The Saturday check comes
        /// first, so a skipped Saturday lands on Sunday and is checked again. For example, Friday
        /// with both days off gives Monday, while Friday with only Saturday off gives Sunday. The
        /// time of day is dropped from the result.
        /// </summary>
        public DateTime GetNextInspectableDay(DateTime inspectedDay)
        {
            DateTime nextInspectedDay = inspectedDay;
            nextInspectedDay = nextInspectedDay.AddDays(1);

            if (nextInspectedDay.DayOfWeek == DayOfWeek.Saturday && _settingsManager.GetSettings().TimeReminderDailySaturday == 0)
            {
                nextInspectedDay = nextInspectedDay.AddDays(1);
            }

            if (nextInspectedDay.DayOfWeek == DayOfWeek.Sunday && _settingsManager.GetSettings().TimeReminderDailySunday == 0)
            {
                nextInspectedDay = nextInspectedDay.AddDays(1);
            }
            return nextInspectedDay.Date;
        }

        /// <summary>
        /// Always restricts records to the configured employee, and adds the hour-type filter only
        /// when at least one type is enabled.
        /// </summary>
        private Expression<Func<TimeInput, bool>> GetTimeSearchExpression()
        {
            int idAns = _settingsManager.GetSettings().IdAns;

            Expression<Func<TimeInput, bool>> searchExpression = item => item.IdAns == idAns;
            Expression<Func<TimeInput, bool>> hoursTypeSearchExpression = GetHoursTypeSearchExpression();
            if (hoursTypeSearchExpression != null)
            {
                searchExpression = ExpressionHelper.And(searchExpression, hoursTypeSearchExpression);
            }

            return searchExpression;
        }

        /// <summary>
        /// ORs together one HoursType test for each enabled reminder type: 0 for normal, 1 for
        /// overtime, 2 for holiday and 3 for sick leave. For example, with normal and holiday
        /// enabled the filter is HoursType 0 or 2. With none enabled it returns null, and every
        /// hour type then counts.
        /// </summary>
        private Expression<Func<TimeInput, bool>> GetHoursTypeSearchExpression()
        {
            Expression<Func<TimeInput, bool>> searchExpression = null;

            if (_settingsManager.GetSettings().TimeReminderTypeNormal == 1)
            {
                searchExpression = item => item.HoursType == 0;
            }

            if (_settingsManager.GetSettings().TimeReminderTypeOvertime == 1)
            {
                searchExpression = searchExpression == null
                                    ? (Expression<Func<TimeInput, bool>>)(item => item.HoursType == 1)
                                    : ExpressionHelper.Or(searchExpression, item => item.HoursType == 1);
            }

            if (_settingsManager.GetSettings().TimeReminderTypeHoliday == 1)
            {
                searchExpression = searchExpression == null
                                    ? (Expression<Func<TimeInput, bool>>)(item => item.HoursType == 2)
                                    : ExpressionHelper.Or(searchExpression, item => item.HoursType == 2);
            }

            if (_settingsManager.GetSettings().TimeReminderTypeSickleave == 1)
            {
                searchExpression = searchExpression == null
                                    ? (Expression<Func<TimeInput, bool>>)(item => item.HoursType == 3)
                                    : ExpressionHelper.Or(searchExpression, item => item.HoursType == 3);
            }

            return searchExpression;
        }

        /// <summary>
        /// The mirror of GetNextInspectableDay, going backwards from yesterday in local time.
        /// Sunday is checked before Saturday, so on a Monday with both days off it returns Friday,
        /// and with only Sunday off it returns Saturday.
        /// </summary>
        private DateTime GetInspectedDay()
        {
            DateTime todayDate = DateTime.Now;
            DateTime yesterdayDate = todayDate.AddDays(-1);

            if (yesterdayDate.DayOfWeek == DayOfWeek.Sunday && _settingsManager.GetSettings().TimeReminderDailySunday == 0)
            {
                yesterdayDate = yesterdayDate.AddDays(-1);
            }

            if (yesterdayDate.DayOfWeek == DayOfWeek.Saturday && _settingsManager.GetSettings().TimeReminderDailySaturday == 0)
            {
                yesterdayDate = yesterdayDate.AddDays(-1);
            }

            return yesterdayDate.Date;
        }
    }
}
