/*
 * Forwards every ITravelLogManager member to the instance reached through _lazy.Value on the
 * ContainerObjectWrapper base, which receives the factory given to the constructor. No logic,
 * caching or error handling is added. Task-returning members hand back the inner task unchanged,
 * so results and exceptions reach the caller exactly as the inner manager produces them. Void and
 * bool members likewise just relay the call.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.Composition;
using NorbeVio.Core.Services.Map;
using NorbeVio.Dal.Models.TravelLog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NorbeVio.Bll.Managers
{
    public class TravelLogManagerWrapper : ContainerObjectWrapper<ITravelLogManager>, ITravelLogManager
    {
        /// <summary>
        /// Holds no state of its own; the factory is handed to the base class, and all state lives
        /// in the inner manager.
        /// </summary>
        public TravelLogManagerWrapper(Func<ITravelLogManager> factory) : base(factory)
        {
        }

        public bool HasSalaryCodes
        {
            get
            {
                // Read from the inner manager on every access rather than copied, so it always
                // follows that instance.
                return _lazy.Value.HasSalaryCodes;
            }
        }

        public bool HasTravelLogCredentials()
        {
            return _lazy.Value.HasTravelLogCredentials();
        }

        public bool LoginScreenRequired()
        {
            return _lazy.Value.LoginScreenRequired();
        }

        public string GetTravelInfo(TravelLogTrip tripModel)
        {
            return _lazy.Value.GetTravelInfo(tripModel);
        }

        /// <summary>
        /// Status is namespace-qualified here because its namespace is not imported in this file.
        /// </summary>
        public Task<Core.ExceptionHandling.Status> CheckCredentialsAsync(string login, string password, long customerId)
        {
            return _lazy.Value.CheckCredentialsAsync(login, password, customerId);
        }

        public Task<bool> HasWorkplaceAddresses()
        {
            return _lazy.Value.HasWorkplaceAddresses();
        }

        public Task<List<TravelLogTrip>> GetTripsAsync(bool tripsWithoutPurpose, bool tripsWithoutDriver)
        {
            return _lazy.Value.GetTripsAsync(tripsWithoutPurpose, tripsWithoutDriver);
        }

        public Task<List<TravelLogCost>> GetTripCostsAsync(long tripId)
        {
            return _lazy.Value.GetTripCostsAsync(tripId);
        }

        public Task<TravelLogTrip> UpdateTripAsync(TravelLogTrip trip)
        {
            return _lazy.Value.UpdateTripAsync(trip);
        }

        public Task<TravelLogTrip> CombineTripsAsync(List<long> tripIds)
        {
            return _lazy.Value.CombineTripsAsync(tripIds);
        }

        public Task<List<TravelLogTrip>> SplitTripAsync(long tripId)
        {
            return _lazy.Value.SplitTripAsync(tripId);
        }

        public Task<TripDistance> GetPrivateDistanceAsync(double startLatitude, double startLongitude, double endLatitude, double endLongitude)
        {
            return _lazy.Value.GetPrivateDistanceAsync(startLatitude, startLongitude, endLatitude, endLongitude);
        }

        public Task<TripDistance> GetLinearDistance(double startLatitude, double startLongitude, double endLatitude, double endLongitude)
        {
            return _lazy.Value.GetLinearDistance(startLatitude, startLongitude, endLatitude, endLongitude);
        }

        public Task<TripDistance> GetRouteDistance(double startLatitude, double startLongitude, double endLatitude, double endLongitude)
        {
            return _lazy.Value.GetRouteDistance(startLatitude, startLongitude, endLatitude, endLongitude);
        }

        public Task<long> AssignTripAsync(long tripId, bool mine)
        {
            return _lazy.Value.AssignTripAsync(tripId, mine);
        }

        public Task<int> CountTripsWithoutPurposeAsync()
        {
            // Any caching of the count, and its refresh rule, belong to the inner manager; this
            // member only relays.
            return _lazy.Value.CountTripsWithoutPurposeAsync();
        }

        public void InvalidateNumberOfTripsWithoutPurpose()
        {
            // The inner manager performs the invalidation; this wrapper keeps no copy of the count
            // to reset.
            _lazy.Value.InvalidateNumberOfTripsWithoutPurpose();
        }

        public bool HasTravelLogLicense()
        {
            return _lazy.Value.HasTravelLogLicense();
        }
    }
}
