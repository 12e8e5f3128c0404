/*
 * Converts between an order's main participant and its "id - name" text form.
 */
using System.Text.RegularExpressions;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Parser
{
    public static class OrderMainParticipantParser
    {
        /// <summary>
        /// The id is a leading run without spaces or hyphens. It is followed by a hyphen with at
        /// least one space after it, then the name, trimmed at both ends. For example, "  42 -
        /// North Team " gives "42" and "North Team".
        /// </summary>
        private static readonly Regex MainParticipantPattern = new Regex(@"^\s*([^-\s]*)\s*-\s+(.*[^\s])\s*$");

        public static OrderMainParticipant ParseFromString(string mainParticipantInfo)
        {
            var matches = MainParticipantPattern.Match(mainParticipantInfo);

            if (matches.Success)
            {
                string id = matches.Groups[1].Value;
                string name = matches.Groups[2].Value;
                return new OrderMainParticipant(id, name);
            }

            // Text that does not fit the pattern yields null rather than a partial participant.
            return null;
        }

        public static string GetStringValue(OrderMainParticipant participant)
        {
            if (participant == null)
            {
                return string.Empty;
            }
            return participant.BackOfficeId + " - " + participant.Name;
        }
    }
}
