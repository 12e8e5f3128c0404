/*
 * Converts checklist item state between stored strings and typed values, resolves numeric limits
 * and loads item images. Dates are stored as invariant-culture strings in day.month.year form,
 * with or without time, and reading also accepts a year-month-day form. DateTime.MinValue stands
 * for "no date" in both directions, so an unparsable string and an empty string map onto each
 * other. Numeric states are written with either a fixed-point or an integer pattern. Images come
 * from a file path through the supplied IFileManager, or from inline bytes when there is no path.
 */
using System;
using System.Globalization;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using Xamarin.Forms;

namespace NorbeVio.Bll.Converters
{
    public class ChecklistSpecial
    {
        private const string DoubleFormat = "F";
        private const string IntegerFormat = "#";

        /// <summary>
        /// Sentinel stored in MinimumValue or MaximumValue to mark an open limit; the two getters
        /// below turn it into the extreme double value.
        /// </summary>
        private const int NoLimitValue = -999888;

        public const string StateDateTimeFormat = "dd.MM.yyyy HH:mm:ss";
        public const string StateDateFormat = "dd.MM.yyyy";
        public const string StateDateTimeFormatOldBug = "yyyy-MM-dd HH:mm:ss";

        public static DateTime StateStringToDateTime(string state)
        {
            // TryParseExact leaves default(DateTime) on failure, so comparing with default detects
            // a miss and moves on to the next format; if all three fail the result is
            // DateTime.MinValue.
            DateTime.TryParseExact(state, StateDateTimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var parsedDateTime);
            if (parsedDateTime != default(DateTime))
            {
                return parsedDateTime;
            }

            DateTime.TryParseExact(state, StateDateFormat, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out parsedDateTime);
            if (parsedDateTime != default(DateTime))
            {
                return parsedDateTime;
            }

            DateTime.TryParseExact(state, StateDateTimeFormatOldBug, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out parsedDateTime);

            return parsedDateTime;
        }

        public static string StateDateTimeToString(DateTime dateTime, bool includeTime)
        {
            if (dateTime != DateTime.MinValue)
            {
                return dateTime.ToString(includeTime ? StateDateTimeFormat : StateDateFormat, CultureInfo.InvariantCulture);
            }

            return string.Empty;
        }

        public static string StateNumericToString(double? state, bool storeAsDouble)
        {
            if (state == null)
            {
                return "";
            }

            else if (state == 0)
            {
                // The integer pattern "#" prints nothing for zero, so zero gets its own literal.
                return "0";
            }

            // Formatting uses the current culture: "F" gives the culture's default number of
            // decimals, and "#" rounds to a whole number, so 3.6 stored as an integer becomes "4".
            return ((double)state).ToString(storeAsDouble ? DoubleFormat : IntegerFormat) ?? "";
        }

        public static double GetNumericItemMinValue(CommonItemContentItemModel checklistItem)
        {
            if (checklistItem.MinimumValue == NoLimitValue)
            {
                return double.MinValue;
            }

            return checklistItem.MinimumValue;
        }

        public static double GetNumericItemMaxValue(CommonItemContentItemModel checklistItem)
        {
            if (checklistItem.MaximumValue == NoLimitValue)
            {
                return double.MaxValue;
            }

            return checklistItem.MaximumValue;
        }

        public static byte[] GetImageBytesFromPath(string imagePath, byte[] imageBytes, IFileManager fileManager)
        {
            byte[] imageContent = null;

            if (!string.IsNullOrEmpty(imagePath))
            {
                imageContent = fileManager.GetFileByPath(imagePath).Content;
            }
            else if (imageBytes != null && imageBytes.Length > 10) // old data before image path was introduced
            {
                // A non-empty path always wins. Inline bytes are used only when there is no path
                // and they hold more than 10 bytes; otherwise the result is null.
                imageContent = imageBytes;
            }

            return imageContent;
        }

        public static ImageSource GetImageSourceFromPath(string imagePath, byte[] imageBytes, IFileManager fileManager)
        {
            var imageContent = GetImageBytesFromPath(imagePath, imageBytes, fileManager);

            if (imageContent == null)
            {
                return null;
            }

            // The factory opens a new MemoryStream over the same array each time the image source
            // asks for a stream.
            return ImageSource.FromStream(() => new System.IO.MemoryStream(imageContent));
        }
    }
}
