/*
 * Converts a participant list to and from text made of "id+status;" entries, one per line.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Parser
{
    public static class OrderParticipantsParser
    {
        /// <summary>
        /// Matches an id that may be negative, optionally followed by "+" and a non-negative
        /// status. Any other characters between matches are skipped.
        /// </summary>
        private static readonly Regex ParticipantPattern = new Regex(@"([-]?[\d]+)([+]([\d]+))?");

        public static List<OrderParticipant> ParseFromString(string participantsString)
        {
            var items = new List<OrderParticipant>();

            var matches = ParticipantPattern.Matches(participantsString);

            // For "12+3;\n-5;" this yields (12, 3) and (-5, -1), where -1 marks a missing status.
            // A digit run too long for int makes int.Parse throw OverflowException.
            foreach (Match match in matches)
            {
                int id = int.Parse(match.Groups[1].Value);
                string statusString = match.Groups[3].Value;

                items.Add(new OrderParticipant(id, !string.IsNullOrEmpty(statusString) ? int.Parse(statusString) : -1));
            }

            return items;
        }

        public static string GetStringValue(IEnumerable<OrderParticipant> participantItemModels)
        {
            StringBuilder result = new StringBuilder();

            if (participantItemModels != null)
            {
                foreach (OrderParticipant participant in participantItemModels)
                {
                    // Participants whose Exists is false are written with status 0, whatever their
                    // Status holds.
                    int status = participant.Exists
                        ? participant.Status
                        : 0;
                    result.AppendLine($"{participant.Id}+{status};");
                }
            }

            return result.ToString();
        }
    }
}
