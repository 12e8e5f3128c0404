using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.TravelLog;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Converters
{
    public static class TravelLogHelper
    {
        public static string GetStartInfo(TravelLogTrip trip) => JoinTimeAndPlace(trip.StartTime.ToString("g"), trip.StartLocation);

        public static string GetStopInfo(TravelLogTrip trip) => JoinTimeAndPlace(trip.EndTime.ToString("g"), trip.EndLocation);

        /// <summary>
        /// A trip that has a user is released; one without is taken by the current user.
        /// </summary>
        public static async Task AssignTrip(ITravelLogManager travelLogManager, TravelLogTrip trip, bool userIsSet)
        {
            trip.UserId = await travelLogManager.AssignTripAsync(trip.Id, !userIsSet);
        }

        /// <summary>
        /// A MileageUnit of 0 is kilometres; any other value is miles.
        /// </summary>
        public static string GetMilageUnitText(Settings settings) => settings.MileageUnit == 0 ? SharedStrings.Common_Km : SharedStrings.Common_Miles;

        private static string JoinTimeAndPlace(string time, string place) =>
            string.Join(", ", new[] { time, place }.Where(part => !string.IsNullOrEmpty(part)));
    }
}
