/*
 * Calendar arithmetic on DateTime for months and Monday-based weeks, day-level comparisons, and
 * formatting that treats DateTime.MinValue as empty. Week boundaries come from
 * DateHelper.GetFirstDayOfWeek, so every week method assumes Monday. The month and week
 * comparisons reduce both values to the first day of their month or week, then compare those by
 * day.
 */
using System;
using System.Globalization;

namespace NorbeVio.Bll.Converters
{
    public static class DateTimeExtensions
    {
        public static string ToShortDayMonthFormat(this DateTime dateTime)
        {
            return dateTime.ToString(DateHelper.GetDayMonthFormat());
        }

        public static DateTime GetFirstDayOfMonth(this DateTime date)
        {
            // The result is at midnight; the time of day is dropped.
            return new DateTime(date.Year, date.Month, 1);
        }

        public static DateTime GetLastDayOfMonth(this DateTime date)
        {
            return new DateTime(date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month));
        }

        public static DateTime GetFirstDayOfWeek(this DateTime date)
        {
            // Counts days since the most recent Monday. Sunday gives 0 - 1 = -1, which wraps to 6,
            // so Sunday belongs to the week that began six days earlier.
            int offset = (int)date.DayOfWeek - (int)DateHelper.GetFirstDayOfWeek();
            if (offset < 0)
            {
                offset += 7;
            }
            
            return date.AddDays(-offset).Date;
        }

        public static DateTime GetLastDayOfWeek(this DateTime date)
        {
            // Returns Sunday at midnight, not the end of that day.
            return date.GetFirstDayOfWeek().AddDays(6);
        }

        public static bool IsSameMonth(this DateTime date, DateTime other)
        {
            return date.GetFirstDayOfMonth().IsSameDay(other.GetFirstDayOfMonth());
        }

        public static bool IsSameWeek(this DateTime date, DateTime other)
        {
            return date.GetFirstDayOfWeek().IsSameDay(other.GetFirstDayOfWeek());
        }

        public static bool IsSameDay(this DateTime date, DateTime other)
        {
            // An unset value never matches, not even another unset value.
            if (date == DateTime.MinValue || other == DateTime.MinValue)
            {
                return false;
            }

            // Compares the calendar day only; time of day and Kind are ignored.
            return date.Year == other.Year && date.DayOfYear == other.DayOfYear;
        }

        public static bool IsSameDay(this DateTime? date, DateTime other)
        {
            if (!date.HasValue)
            {
                return false;
            }
            return date.Value.IsSameDay(other);
        }

        public static DateTime GetFirstDayOfWeekNumber(this DateTime date, int weekNumber)
        {
            // Despite its name, this holds the week number of date, not a day. The gap to
            // weekNumber is added in weeks and the result is snapped back to Monday, so a date in
            // week 10 asked for week 12 moves two weeks on.
            var firstDayOfWeek = CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(date, CultureInfo.CurrentCulture.DateTimeFormat.CalendarWeekRule, DateHelper.GetFirstDayOfWeek());
            
            return CultureInfo.CurrentCulture.Calendar.AddWeeks(date, weekNumber - firstDayOfWeek).GetFirstDayOfWeek();
        }

        public static DateTime GetLastDayOfWeekNumber(this DateTime date, int weekNumber)
        {
            return date.GetFirstDayOfWeekNumber(weekNumber).GetLastDayOfWeek();
        }

        public static string ToStringOrEmpty(this DateTime dateTime, string format = null, CultureInfo cultureInfo = null)
        {
            if (dateTime == DateTime.MinValue)
            {
                return string.Empty;
            }

            if (cultureInfo == null)
            {
                // A null format gives the current culture's general pattern.
                return dateTime.ToString(format);
            }

            return dateTime.ToString(format, cultureInfo);
        }

        public static string ToStringOrEmpty(this DateTime? dateTime, string format, CultureInfo cultureInfo = null)
        {
            // A missing value is mapped to MinValue and so gives an empty string.
            return (dateTime ?? DateTime.MinValue).ToStringOrEmpty(format, cultureInfo);
        }

        /// <summary>
        /// Sets time on the given DateTime object to 23:59:59.
        /// </summary>
        /// <returns>The DateTime value with the last possible time of the day.</returns>
        /// <param name="date">Date to use as base for the time change.</param>
        public static DateTime GetEndOfDayTime(this DateTime date)
        {
            // There is no fractional second, and the new value's Kind is Unspecified whatever the
            // input was.
            return new DateTime(date.Year, date.Month, date.Day, 23, 59, 59);
        }
    }
}
