/*
 * Declares asynchronous travel log operations: login, reading trips and their costs, marking,
 * updating, assigning, combining and splitting trips, and distance lookups. CombineTripsAsync
 * takes a list of trip ids and returns one trip, while SplitTripAsync takes one id and returns a
 * list.
 */
using NorbeVio.Dal.Models.TravelLog;
using NorbeVio.Dal.Models.TravelLog.Guard;
using NorbeVio.Dal.Service;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NorbeVio.Dal.Interfaces.Service
{
    public interface ITravelLogService
    {
        /// <summary>
        /// The four arguments match, in type and order, what ICredentialsProvider returns: token,
        /// user, password and a long customer id.
        /// </summary>
        Task LoginAsync(string loginToken, string username, string password, long customerId);

        Task<bool> HasWorkplaceAddresses();

        Task<List<TravelLogTrip>> GetTripsAsync(TripParameters parameters);

        Task<List<TravelLogCost>> GetTripCostsAsync(long tripId);

        Task MarkTripUsedAsync(long tripId, bool used);

        Task<TravelLogTrip> UpdateTripAsync(long tripId, GuardUpdateTrip trip);

        Task<TravelLogTrip> CombineTripsAsync(List<long> tripIds);

        Task<List<TravelLogTrip>> SplitTripAsync(long tripId);

        /// <summary>
        /// Each distance method takes start latitude and longitude, then end latitude and
        /// longitude, all as doubles, and yields a TripDistance.
        /// </summary>
        Task<TripDistance> GetPrivateDistanceAsync(double startLatitude, double startLongitude, double endLatitude, double endLongitude);

        Task<TripDistance> GetLinearDistance(double startLatitude, double startLongitude, double endLatitude, double endLongitude);

        Task<TripDistance> GetRouteDistanceAsync(double startLatitude, double startLongitude, double endLatitude, double endLongitude);

        Task<long> AssignTripAsync(long tripId, bool mine);

        /// <summary>
        /// Get trips number without "Trip Purpose" field filled
        /// </summary>
        /// <returns>Amount of such trips</returns>
        Task<int> CountTripsWithoutPurposeAsync(System.DateTime FromTime, System.DateTime ToTime, int Limit);
    }
}
