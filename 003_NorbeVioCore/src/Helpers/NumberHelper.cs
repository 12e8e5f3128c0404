/*
 * Parses strings into nullable numbers, returning null instead of throwing on bad input, and
 * formats or rounds doubles.
 */
using System;
using System.Globalization;

namespace NorbeVio.Core.Helpers
{
    public static class NumberHelper
    {
        public static long? GetLong(string value)
        {
            // Parsing uses the current culture; empty or unparsable text yields null.
            if (!string.IsNullOrEmpty(value) && long.TryParse(value, out long result))
            {
                return result;
            }

            return null;
        }

        public static double? GetDouble(this string value)
        {
            //change commas to dot
            if (!string.IsNullOrEmpty(value))
            {
                // Both separators become a dot, so "3,5" and "3.5" both give 3.5, but "1,234.5"
                // becomes "1.234.5" and fails.
                value = value.Replace(',','.');
            }
            
            // Only a decimal point and a leading sign are allowed, so exponents, thousands
            // separators and surrounding spaces give null.
            if (double.TryParse(value, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture,  out double result))
            {
                return result;
            }
            
            return null;
        }

        public static int? GetInteger(string value)
        {
            if (int.TryParse(value, out int result))
            {
                return result;
            }

            return null;
        }

        /// <summary>
        /// Up to two decimals with trailing zeros dropped: 3.456 gives "3.46" and 2.0 gives "2";
        /// the separator follows the current culture.
        /// </summary>
        private const string TwoDigitsFormat = "{0:0.##}";
        public static string Format(double? val)
        {
            if (!val.HasValue)
            {
                return string.Empty;
            }

            return string.Format(TwoDigitsFormat, val.Value);
        }

        private const string FourDigitsFormat = "{0:0.####}";
        public static string FormatToFourDigitsAfterSeparator(double? val)
        {
            if (!val.HasValue)
            {
                return string.Empty;
            }

            return string.Format(FourDigitsFormat, val.Value);
        }

        public static string FormatForXml(double? val)
        {
            if (!val.HasValue)
            {
                return string.Empty;
            }

            // Invariant culture keeps the separator a dot regardless of device settings.
            return string.Format(CultureInfo.InvariantCulture, TwoDigitsFormat, val.Value);
        }

        public static double Round(double value, int digits)
        {
            double mult = Math.Pow(10.0, digits);  //move decimal to the right by 'digits' places (23.78 becomes 2378 if digits is 2)
            // Rounds half away from zero: 1.25 to one digit is 12.5 + 0.5 = 13, giving 1.3, and
            // -1.25 gives -1.3.
            double d = Math.Floor(Math.Abs(value) * mult + 0.5);  //round to whole number (2378.41 becomes 2378)
            return (Math.Sign(value) * d / mult); //reverse the multiplication (2378 becomes 23.78)

        }

        public static string GetDecimalSeparator()
        {
            return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        }
    }
}
