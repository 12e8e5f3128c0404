/*
 * Formats dates, times and ranges for display in the current culture and builds Monday-based week
 * ranges. DateTime.MinValue counts as an unset date and mostly yields an empty string.
 * GetDayMonthFormat strips the year from the culture's short date pattern and is reused wherever a
 * current-year date is shown without its year. GetCloseDate swaps today, yesterday and tomorrow
 * for localized words and is shared by GetDateStringWithOptionalYear and DateRangeNameFormatter.
 * The week ranges build on GetLastWeeksRange and the GetEndOfDayTime extension, and most results
 * depend on the local clock at the moment of the call.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using NorbeVio.Bll.Models;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Converters
{
    public static class DateHelper
    {
        /// <summary>
        /// Matches a run of y's with at most one character on each side, so the separator next to
        /// the year is removed along with it.
        /// </summary>
        private static readonly Regex YearPattern = new Regex(@"(.?y+.?)");

        private static readonly string TimeValueTwoDigitsFormat = "{0:0.00}";

        /// <summary>
        /// The year is dropped only when optionalYear is set and the date falls in the current
        /// year, or always when showYear is false. MinValue gives an empty string, and so does
        /// today with useEmptyForToday. descriptive names today, yesterday and tomorrow instead of
        /// the date; showToday names today only. allowHours adds the time as includeTime does,
        /// showWeekday and addWeekDay put the day's name first, and shortMonthNMae writes the
        /// month as a short name.
        /// </summary>
        public static string GetDateStringWithOptionalYear(
            this DateTime dateTime,
            bool includeTime = false,
            bool optionalYear = true,
            bool twoDigitsYear = false,
            bool descriptive = false,
            bool allowHours = false,
            bool showWeekday = false,
            bool showToday = false,
            bool showYear = true,
            bool useEmptyForToday = false,
            bool shortMonthNMae = false,
            bool addWeekDay = false)
        {
            if (dateTime == DateTime.MinValue || useEmptyForToday && dateTime.Date == DateTime.Now.Date)
            {
                return string.Empty;
            }

            var cultureInfoDateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat;
            var withYear = showYear && (!optionalYear || DateTime.Now.Year != dateTime.Year);
            // Short month names come from the month-day pattern with the full month name shortened
            // and " yyyy" appended when needed. Otherwise the pattern is the culture's short date
            // when the year is wanted, or the year-less pattern from GetDayMonthFormat.
            var shortDatePattern = shortMonthNMae
                ? cultureInfoDateTimeFormat.MonthDayPattern.Replace("MMMM", "MMM") + (withYear ? " yyyy" : string.Empty)
                : withYear
                    ? cultureInfoDateTimeFormat.ShortDatePattern
                    : GetDayMonthFormat();

            if (twoDigitsYear)
            {
                shortDatePattern = shortDatePattern.Replace("yyyy", "yy");
            }

            // With descriptive set, the word for today, yesterday or tomorrow replaces the date;
            // showToday covers today only, and a null closeDate falls back to the formatted date.
            var closeDate = descriptive ? GetCloseDate(dateTime)
                : showToday && dateTime.Date == DateTime.Now.Date ? SharedStrings.Common_Today
                : null;
            var text = closeDate ?? dateTime.ToString(shortDatePattern);

            // The weekday is prepended before the time is appended, so the text reads weekday,
            // date, time.
            if (showWeekday || addWeekDay)
            {
                text = GetDayNameLocalized(dateTime.DayOfWeek) + " " + text;
            }

            if (includeTime || allowHours)
            {
                text += " " + dateTime.ToString(cultureInfoDateTimeFormat.ShortTimePattern);
            }

            return text;
        }

        public static string GetDayMonthFormat()
        {
            // Reads CurrentUICulture, while the other formatters here use CurrentCulture.
            var shortDatePattern = CultureInfo.CurrentUICulture.DateTimeFormat.ShortDatePattern;

            // Determining [any character]'y'*[any character]. Looking for y-anythings. Including the character before it (probably delimiter)
            var match = YearPattern.Match(shortDatePattern);
            // For "dd.MM.yyyy" the match is ".yyyy", leaving "dd.MM"; for "yyyy-MM-dd" it is
            // "yyyy-", leaving "MM-dd". A pattern without a year is returned unchanged.
            if (match.Success)
            {
                // Remove found year pattern from shortDatePattern. Then trim any leading/ending whitespace
                shortDatePattern = shortDatePattern.Replace(match.Groups[1].Value, string.Empty).Trim();
            }

            return shortDatePattern;
        }

        public static string FormatDateWithOptionalYearAndDay(DateTime dateTime, DateTime optionalDate)
        {
            if (dateTime == DateTime.MinValue)
            {
                return string.Empty;
            }

            var cultureInfoDateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat;

            var dateFormat = DateTime.Now.Year == dateTime.Year ? GetDayMonthFormat() : cultureInfoDateTimeFormat.ShortDatePattern;

            // The result is empty when the date falls on the same day as optionalDate. An unset
            // optionalDate never matches, because IsSameDay returns false for MinValue.
            if (dateTime.IsSameDay(optionalDate))
            {
                return string.Empty;
            }

            return dateTime.ToString(dateFormat);
        }

        public static string GetTimeStringOrQuantity(double hours, bool inHoursAndMinutes)
        {
            if (inHoursAndMinutes)
            {
                // Hours are rounded to whole minutes with Math.Round's default to-even rounding
                // and then split. For example, 1.75 gives 105 minutes and "01:45". -0.5 gives
                // "-00:30", because the sign is written once and both parts use the absolute
                // value.
                long hoursAsMinutes = (long)Math.Round(hours * 60);
                return string.Format("{0}{1:00}:{2:00}", hoursAsMinutes < 0 ? "-" : string.Empty, Math.Abs(hoursAsMinutes) / 60, Math.Abs(hoursAsMinutes) % 60);
            }
            else
            {
                // Quantity mode prints two decimals with the current culture's separator.
                return string.Format(TimeValueTwoDigitsFormat, hours);
            }
        }

        public static string GetShortDateString(DateTime dateTime)
        {
            if (dateTime != DateTime.MinValue)
            {
                return dateTime.ToString(GetDayMonthFormat());
            }

            return string.Empty;
        }

        public static bool IsValueSet(this DateTime dt)
        {
            return dt != DateTime.MinValue;
        }

        public static bool IsValueSet(this DateTime? dt)
        {
            return dt.HasValue && dt.Value.IsValueSet();
        }

        public static DateRange GetLastWeeksRange(int numberOfWeeks)
        {
            // The current week counts as one of the requested weeks, so 1 means this week only and
            // 2 reaches back to the previous week's Monday.
            numberOfWeeks -= 1;

            var dateRange = new DateRange();

            var today = DateTime.Today;
            dateRange.To = today.GetEndOfDayTime();

            DayOfWeek weekStart = today.DayOfWeek;
            // Sunday is 0 in DayOfWeek; mapping it to 7 makes Sunday the last day of a
            // Monday-based week.
            weekStart = weekStart == 0 ? (DayOfWeek)7 : weekStart;

            // Example: on a Wednesday (3) with two weeks requested, offset is 1 - 3 - 7 = -9,
            // which is the previous week's Monday. From is at midnight, while To is the end of
            // today.
            var offset = 1 - (int)weekStart - (7 * numberOfWeeks);
            dateRange.From = DateTime.Today.AddDays(offset);

            return dateRange;
        }

        public static DateRange GetPreviousWeek()
        {
            var dateRange = GetLastWeeksRange(2);

            // Six days after last week's Monday, at 23:59:59, closes the range on that week's
            // Sunday.
            dateRange.To = dateRange.From.AddDays(6).GetEndOfDayTime();

            return dateRange;
        }

        public static DateRange GetThisWeek()
        {
            var dateRange = GetLastWeeksRange(1);
            // The end moves to Sunday of the current week, which can lie in the future.
            dateRange.To = dateRange.From.AddDays(6).GetEndOfDayTime();

            return dateRange;
        }

        public static DayOfWeek GetFirstDayOfWeek()
        {
            // Weeks start on Monday regardless of culture; the week helpers here and in
            // DateTimeExtensions rely on this.
            return DayOfWeek.Monday;
        }

        public static string GetWeekString(DateTime dateTime)
        {
            var cultureInfo = CultureInfo.CurrentCulture;

            // The culture decides the rule for week one, while the first day of the week stays
            // Monday.
            int weekNumber = cultureInfo.Calendar.GetWeekOfYear(
                    dateTime,
                    cultureInfo.DateTimeFormat.CalendarWeekRule,
                    DateHelper.GetFirstDayOfWeek());

            return string.Format(SharedStrings.Common_WeekFormat, weekNumber);
        }

        public static string GetCurrentLongDate(DateTime dateTime)
        {
            return $"{dateTime.ToString("dddd", CultureInfo.CurrentCulture)} {dateTime.ToString("d", CultureInfo.CurrentCulture)}";
        }

        /// <summary>
        /// Utility function which returns current DateTime with seconds and smaller time units maxed at 0.
        /// </summary>
        /// <returns></returns>
        public static DateTime GetCurrentDateTimeWithNoSeconds()
        {
            var now = DateTime.Now;
            now = now.AddSeconds(-now.Second);
            now = now.AddTicks(-(now.Ticks % TimeSpan.TicksPerSecond)); // mitigate incompatibility between SQLite and .NET Environment serialization - cannot compare date and time when ticks exist

            return now;
        }

        public static string ToHoursAndMinutes(TimeSpan t)
        {
            // TotalHours is truncated, so durations longer than a day keep counting hours: 26
            // hours 30 minutes gives "26:30".
            return string.Format("{0:D2}:{1:D2}", (int)t.TotalHours, t.Minutes);
        }

        public static string FormatTimeSpanHoursMinutes(this TimeSpan timeSpan)
        {
            var hours = (int)timeSpan.TotalHours;
            // Minutes are what remains of TotalMinutes after the whole hours, truncated, so
            // seconds are dropped.
            var minutes = (int)(timeSpan.TotalMinutes - (hours * 60));

            return string.Format("{0:D2}:{1:D2}", hours, minutes);
        }

        public static string DateRangeNameFormatter(DateTime startDateTime, DateTime endsDateTime)
        {
            var cultureInfo = CultureInfo.CurrentCulture.DateTimeFormat;

            // Either end may be unset. A missing side is written as an open dash, as in "- end" or
            // "start -", with the other side including its time.
            if (startDateTime == DateTime.MinValue && endsDateTime == DateTime.MinValue)
            {
                return string.Empty;
            }

            if (startDateTime == DateTime.MinValue)
            {
                return $"- {endsDateTime.GetDateStringWithOptionalYear(true)}";
            }

            if (endsDateTime == DateTime.MinValue)
            {
                return $"{startDateTime.GetDateStringWithOptionalYear(true)} -";
            }

            // same day
            if (startDateTime.Year == DateTime.Now.Year &&
                startDateTime.Month == endsDateTime.Month &&
                startDateTime.Day == endsDateTime.Day)
            {
                // The same-day branch needs the start in the current year and the same month and
                // day on both ends. It then prefers the words for today, yesterday or tomorrow.
                string date = GetCloseDate(startDateTime);

                // when not today or yesterday or tomorrow, use names of Monday through Sunday for dates in this week
                if (date == null &&
                    CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(
                        startDateTime,
                        CalendarWeekRule.FirstFourDayWeek,
                        DayOfWeek.Monday) == CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(
                        DateTime.Now,
                        CalendarWeekRule.FirstFourDayWeek,
                        DayOfWeek.Monday))
                {
                    date = GetDayNameLocalized(startDateTime.DayOfWeek);
                }

                if (date != null)
                {
                    // Example: a range today from 08:00 to 10:30 gives the localized word for
                    // today followed by "08:00 - 10:30".
                    return $"{date} {startDateTime:HH:mm} - {endsDateTime:HH:mm}";
                }
            }

            // Both ends always carry the time. The year is dropped only when both ends share a
            // year and it is the current year, so a range across a year boundary shows both years.
            return startDateTime.GetDateStringWithOptionalYear(true, startDateTime.Year == endsDateTime.Year) + " - " +
                endsDateTime.GetDateStringWithOptionalYear(true, startDateTime.Year == endsDateTime.Year);
        }

        public static string GetDayNameLocalized(DayOfWeek dayOfWeek)
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(dayOfWeek);
        }

        private static string GetCloseDate(DateTime date)
        {
            // Compares calendar days against the local clock: a date one day after today is
            // tomorrow, and one day before is yesterday.
            if (date.Date.AddDays(-1) == DateTime.Now.Date)
            {
                return SharedStrings.Common_Tomorrow;
            }

            if (date.Date.AddDays(1) == DateTime.Now.Date)
            {
                return SharedStrings.Common_Yesterday;
            }

            if (date.Date == DateTime.Now.Date)
            {
                return SharedStrings.Common_Today;
            }

            return null;
        }

        public static DateTime RoundMinutes(DateTime date, int interval)
        {
            // Rounds to the nearest multiple of interval, with an exact half rounding up. At
            // interval 15, minute 7 goes down to 0 and minute 8 up to 15; minute 53 becomes 60,
            // which AddMinutes carries into the next hour. Seconds are kept.
            if (interval > 1)
            {
                var minutes = date.Minute;
                var mod = minutes % interval;
                if (2 * mod < interval)
                {
                    minutes -= mod;
                }
                else
                {
                    minutes = minutes - mod + interval;
                }

                var diff = minutes - date.Minute;
                return date.AddMinutes(diff);
            }

            return date;
        }

        /// <summary>
        /// Returns the closest order finish DateTime.
        /// If current time is:
        /// - before 12, set to 16:00
        /// - before 20, adds 4 hours to the current full hour
        /// - otherwise, set to 23:59
        /// </summary>
        /// <returns>Closest order finish DateTime</returns>
        public static DateTime GetInitialOrderFinishDate()
        {
            // The current time truncated to the hour: at 14:37 it is 14:00, so the result is
            // 18:00.
            var start = DateTime.Now.Date.AddHours(DateTime.Now.Hour);

            if (start.Hour < 12)
            {
                return DateTime.Now.Date.AddHours(16);
            }

            if (start.Hour < 20)
            {
                return start.AddHours(4);
            }

            return DateTime.Now.Date.AddHours(23).AddMinutes(59);
        }
    }
}
