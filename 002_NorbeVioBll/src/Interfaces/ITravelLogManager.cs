/*
 * Declares the travel log contract. It covers credential and license checks, trip listing filtered
 * by missing purpose or driver, trip costs, and updating, combining, splitting and assigning
 * trips, plus distance lookups. Most calls are asynchronous, and the count of trips without
 * purpose has a separate invalidate method.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Core.ExceptionHandling;
using NorbeVio.Dal.Models.TravelLog;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NorbeVio.Bll.Interfaces
{
    public interface ITravelLogManager
    {
        bool HasSalaryCodes { get; }
        bool HasTravelLogCredentials();
        bool LoginScreenRequired();
        string GetTravelInfo(TravelLogTrip tripModel);
        Task<Status> CheckCredentialsAsync(string login, string password, long customerId);
        Task<bool> HasWorkplaceAddresses();
        Task<List<TravelLogTrip>> GetTripsAsync(bool tripsWithoutPurpose, bool tripsWithoutDriver);
        Task<List<TravelLogCost>> GetTripCostsAsync(long tripId);
        Task<TravelLogTrip> UpdateTripAsync(TravelLogTrip trip);
        /// <summary>
        /// Combining turns several trip ids into one trip, while SplitTripAsync goes from one id to
        /// a list.
        /// </summary>
        Task<TravelLogTrip> CombineTripsAsync(List<long> tripIds);
        Task<List<TravelLogTrip>> SplitTripAsync(long tripId);
        /// <summary>
        /// The three distance methods share the same start and end coordinate parameters and differ
        /// by name: private, linear and route.
        /// </summary>
        Task<TripDistance> GetPrivateDistanceAsync(double startLatitude, double startLongitude, double endLatitude, double endLongitude);
        Task<TripDistance> GetLinearDistance(double startLatitude, double startLongitude, double endLatitude, double endLongitude);
        Task<TripDistance> GetRouteDistance(double startLatitude, double startLongitude, double endLatitude, double endLongitude);
        Task<long> AssignTripAsync(long tripId, bool mine);
        Task<int> CountTripsWithoutPurposeAsync();
        void InvalidateNumberOfTripsWithoutPurpose();
        bool HasTravelLogLicense();
    }
}
