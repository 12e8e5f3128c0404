/*
 * Splits a text into an optional numeric value wrapped in mv tags and the text that follows it.
 */
using System.Text.RegularExpressions;
using NorbeVio.Core.Helpers;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Parser
{
    public static class MeasuringInfoParser
    {
        /// <summary>
        /// Group 2 holds the text inside the tags and group 3 the rest; Singleline lets both span
        /// line breaks. For "&lt;#mv#&gt;12.5&lt;/#mv#&gt;Room A", group 2 is "12.5" and group 3 is
        /// "Room A".
        /// </summary>
        private static readonly Regex MeasuringInfoRegex = new Regex(@"([<][#]mv[#][>](.*)[<][/][#]mv[#][>])*(.*)",
            RegexOptions.Singleline);
        public static MeassuringInfo Parse(string value)
        {
            if (value != null)
            {
                var itemInfoMatch = MeasuringInfoRegex.Match(value);
                if (itemInfoMatch.Success)
                {
                    string firstMatchValue = itemInfoMatch.Groups[3].Value;
                    double? discount = NumberHelper.GetDouble(itemInfoMatch.Groups[2].Value);

                    return new MeassuringInfo(firstMatchValue, discount);
                }
            }
            // Null input gives empty text and no value.
            return new MeassuringInfo(string.Empty, null);
        }
    }
}
