/*
 * Converts DateTime values to and from the text formats used in the database and in REST payloads,
 * always with the invariant culture. DateTime.MinValue and null both act as "no value": the
 * writers return an empty string for them, and GetDateTime returns MinValue for missing input.
 * Readers try exact formats first and then fall back to a general, culture-dependent TryParse.
 */
using System;
using System.Globalization;

namespace NorbeVio.Dal.Core
{
    public static class DateHelper
    {
        private const string DbDateFormat = "yyyy-MM-dd";

        private const string DbDateTimeFormat = "yyyy-MM-dd HH:mm:ss";

        private const string DbDateTimeFormat2 = "yyyy-MM-dd HH:mm";

        private const string DbTimeFormat = "HH:mm:ss";

        private const string DbDateTimeFormat3 = "dd.MM.yyyy HH:mm:ss";

        private const string RestDateTimeFormat1 = "yyyy-MM-dd'T'HH:mm:ss'Z'";

        private const string RestDateTimeFormat2 = "yyyy-MM-dd'T'HH:mm:ss.SSS'Z'";

        /// <summary>
        /// Tried in this order, so a full date-time string matches before a date-only one.
        /// </summary>
        private static readonly string[] Formats = { DbDateTimeFormat, DbDateTimeFormat2, DbDateTimeFormat3, DbDateFormat };

        [Obsolete("Use GetDateTime")]
        public static DateTime ConvertToSqlDate(this string str)
        {
            // A null string gives default(DateTime), which equals DateTime.MinValue.
            return str?.GetDateTime() ?? new DateTime();
        }

        [Obsolete("Use GetDbDateTimeString")]
        public static string ConvertToSqlDateText(this DateTime dateTime, bool isDateOnly = false)
        {
            return GetDbDateTimeString(dateTime, isDateOnly);
        }

        public static string GetDbDateString(DateTime date)
        {
            return date.ToString(DbDateFormat, CultureInfo.InvariantCulture);
        }

        public static string GetDbDateTimeString(this DateTime date)
        {
            return GetDbDateTimeString((DateTime?)date, false);
        }

        public static string GetDbDateTimeString(this DateTime? date)
        {
            return GetDbDateTimeString(date, false);
        }

        /// <summary>
        /// isDateOnly drops the time part; for example, a value at 14:05:09 becomes "yyyy-MM-dd
        /// 14:05:09" by default, and only the date part when isDateOnly is true.
        /// </summary>
        public static string GetDbDateTimeString(DateTime? date, bool isDateOnly = false)
        {
            if (date != DateTime.MinValue && date.HasValue)
            {
                return date.Value.ToString(isDateOnly ? DbDateFormat : DbDateTimeFormat, CultureInfo.InvariantCulture);
            }
            return string.Empty;
        }

        public static string GetDbTimeString(DateTime? date)
        {
            if (date != DateTime.MinValue && date.HasValue)
            {
                return date.Value.ToString(DbTimeFormat, CultureInfo.InvariantCulture);
            }
            return string.Empty;
        }

        public static string GetDbDateTimeStringForCheckList(this DateTime date)
        {
            if (date != DateTime.MinValue)
            {
                return date.ToString(DbDateTimeFormat3, CultureInfo.InvariantCulture);
            }
            return string.Empty;
        }

        public static DateTime GetDateTime(this string dateTimeStr)
        {
            return dateTimeStr.GetNullableDateTime() ?? DateTime.MinValue;
        }

        /// <summary>
        /// Only a null or empty string gives null. A non-empty string that neither parse accepts
        /// leaves dateTime at its default and returns MinValue, not null.
        /// </summary>
        public static DateTime? GetNullableDateTime(this string dateTimeStr)
        {
            if (string.IsNullOrEmpty(dateTimeStr))
            {
                return null;
            }

            if (!DateTime.TryParseExact(dateTimeStr, Formats, CultureInfo.InvariantCulture,
                DateTimeStyles.None, out var dateTime))
            {
                // The fallback parses with the current culture, so its results can vary between
                // devices.
                DateTime.TryParse(dateTimeStr, out dateTime);
            }

            return dateTime;
        }

        /// <summary>
        /// Keeps only the time of day; the date part is dropped.
        /// </summary>
        public static double? GetHoursFromDateTime(DateTime? dateTime)
        {
            return dateTime?.TimeOfDay.TotalHours;
        }

        /// <summary>
        /// Builds a time on the MinValue date. For example, 7.5 gives 07:30, and
        /// GetHoursFromDateTime turns that back into 7.5; 25 rolls into the next day and comes back
        /// as 1.
        /// </summary>
        public static DateTime? GetDateTimeFromHours(double? hours)
        {
            return hours == null ? null : (DateTime?)(DateTime.MinValue.AddHours(hours.Value));
        }

        public static string GetRestDateTimeString(DateTime date)
        {
            if (date != DateTime.MinValue)
            {
                // Local values are converted to UTC. Utc and Unspecified values are written
                // unchanged with a literal Z.
                return (date.Kind == DateTimeKind.Local ? date.ToUniversalTime() : date)
                    .ToString(RestDateTimeFormat1, CultureInfo.InvariantCulture);
            }
            return string.Empty;
        }

        public static DateTime GetRestDateTime(string dateTimeStr)
        {
            if (string.IsNullOrEmpty(dateTimeStr))
            {
                return DateTime.MinValue;
            }

            var formats = new string[] { RestDateTimeFormat1, RestDateTimeFormat2 };
            if (!DateTime.TryParseExact(dateTimeStr, formats, CultureInfo.InvariantCulture,
                DateTimeStyles.None, out var dateTime))
            {
                DateTime.TryParse(dateTimeStr, out dateTime);
            }

            // With DateTimeStyles.None the Z is a literal, so the parsed Kind is Unspecified, and
            // ToLocalTime treats such a value as UTC.
            return dateTime.ToLocalTime();
        }
    }
}
