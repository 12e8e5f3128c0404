/*
 * Builds Guard API request URIs by resolving a relative path and query against the base address
 * plus the version segment. The base is read once, in the static initializer, so later changes to
 * the environment variable have no effect. Relative resolution replaces a final segment that lacks
 * a trailing slash, so a replacement base must end in "/". Numbers in string.Format follow the
 * current culture, except in GetPrivateDistance.
 */
using System;
using System.Globalization;

namespace NorbeVio.Dal.Service
{
    /// <summary>
    /// Builds the Guard API URIs relative to the versioned base; only login values are escaped, and
    /// all other arguments go into the query as they are formatted. NORBEVIO_TRAVELLOG_URL, when set, replaces
    /// the API's base address.
    /// </summary>
    public class GuardUriBuilder
    {

		#region Constants
		public static readonly string ApiBaseUrl = Environment.GetEnvironmentVariable("NORBEVIO_TRAVELLOG_URL") ?? "https://api.guardsystems.com/";
		private static readonly string GuardVersion = "v1.9/";
		#endregion

		#region Private

		/// <summary>
		/// For example, users/5/workplaces resolves to the base followed by
		/// v1.9/users/5/workplaces. A path beginning with "/" would drop the version segment.
		/// </summary>
		private static Uri BaseUri()
		{
			return new Uri(ApiBaseUrl + GuardVersion);
		}

		#endregion

		#region Login

		public static Uri Login(string username, string password, long customerId)
		{
			// Null values are sent as empty strings, because Uri.EscapeDataString rejects null.
			// Escaping stops a character such as & in a password from splitting the query: "a&b"
			// becomes "a%26b".
			return new Uri(GuardUriBuilder.BaseUri(), string.Format("login?username={0}&password={1}&customer={2}", Uri.EscapeDataString(username ?? string.Empty), Uri.EscapeDataString(password ?? string.Empty), customerId));
		}

        public static Uri Login(string loginToken)
        {
            return new Uri(GuardUriBuilder.BaseUri(), "login?token=" + Uri.EscapeDataString(loginToken ?? string.Empty));
        }

        #endregion

        #region Trips

        public static Uri Driverlogs(long userId, string from, string to, int limit, string embed, string orderBy)
        {
            return new Uri(GuardUriBuilder.BaseUri(), string.Format("users/{0}/driverlogs?from={1}&to={2}&_limit={3}&_embed={4}&_orderby={5}", userId, from, to, limit, embed, orderBy));
        }

        public static Uri DriverlogsWithUsed(long userId, string from, string to, int limit, string embed, string tags, string orderBy)
        {
            return new Uri(GuardUriBuilder.BaseUri(), string.Format("users/{0}/driverlogs?from={1}&to={2}&_limit={3}&_embed={4}&_tags={5}&_orderby={6}", userId, from, to, limit, embed, tags, orderBy));
        }

        /// <summary>
        /// purpose is written as _purpose; GuardTravelLogService passes 0.
        /// </summary>
        public static Uri DriverlogsWithoutPurpose(long userId, string from, string to, int limit, int purpose, string embed, string orderBy)
        {
            return new Uri(GuardUriBuilder.BaseUri(), string.Format("users/{0}/driverlogs?from={1}&to={2}&_limit={3}&_purpose={4}&_embed={5}&_orderby={6}", userId, from, to, limit, purpose, embed, orderBy));
        }

        public static Uri DriverlogsWithoutPurposeAndWithUsed(long userId, string from, string to, int limit, int purpose, string embed, string tags, string orderBy)
        {
            return new Uri(GuardUriBuilder.BaseUri(), string.Format("users/{0}/driverlogs?from={1}&to={2}&_limit={3}&_purpose={4}&_embed={5}&_tags={6}&_orderby={7}", userId, from, to, limit, purpose, embed, tags, orderBy));
        }

        /// <summary>
        /// user is a double formatted with the current culture; GuardTravelLogService passes 0,
        /// which prints as 0 in any culture.
        /// </summary>
        public static Uri DriverlogsWithoutUser(string from, string to, int limit, double user, string embed, string orderBy)
        {
            return new Uri(GuardUriBuilder.BaseUri(), string.Format("driverlogs?from={0}&to={1}&_limit={2}&_user={3}&_embed={4}&_orderby={5}", from, to, limit, user, embed, orderBy));
        }

        public static Uri DriverlogsWithoutUserAndWithUsed(string from, string to, int limit, double user, string embed, string tags, string orderBy)
        {
            return new Uri(GuardUriBuilder.BaseUri(), string.Format("driverlogs?from={0}&to={1}&_limit={2}&_user={3}&_embed={4}&_tags={5}&_orderby={6}", from, to, limit, user, embed, tags, orderBy));
        }

        /// <summary>
        /// Unlike the other per-user queries, the user is given as a user_id query value on the
        /// top-level driverlogs path.
        /// </summary>
        public static Uri CountTripsWithoutPurpose(long userId, string from, string to, int limit, int purpose, string group)
        {
            return new Uri(GuardUriBuilder.BaseUri(), string.Format("driverlogs?user_id={0}&from={1}&to={2}&_limit={3}&_purpose={4}&_group={5}", userId, from, to, limit, purpose, group));
        }

        public static Uri TripCosts(long tripId)
        {
            return new Uri(GuardUriBuilder.BaseUri(), string.Format("driverlogs/{0}/costs", tripId));
        }

        /// <summary>
        /// Adding puts the tag in a query value, while RemoveTripUsed names it as a path segment.
        /// </summary>
        public static Uri SetTripUsed(long tripId)
        {
            return new Uri(GuardUriBuilder.BaseUri(), string.Format("driverlogs/{0}/tags?tag=used", tripId));
        }

        public static Uri RemoveTripUsed(long tripId)
        {
            return new Uri(BaseUri(), string.Format("driverlogs/{0}/tags/used", tripId));
        }

        public static Uri UpdateTrip(long tripId)
        {
            return new Uri(BaseUri(), string.Format("driverlogs/{0}", tripId));
        }

        public static Uri GetPrivateDistance(double startLatitude, double startLongitude, double endLatitude, double endLongitude)
        {
            // Invariant culture keeps "." as the decimal point, so 48.5 never becomes 48,5, which
            // would clash with the comma joining latitude and longitude.
            return new Uri(BaseUri(), "google/maps/distance?from=" + startLatitude.ToString(CultureInfo.InvariantCulture) + "," + startLongitude.ToString(CultureInfo.InvariantCulture) +
                                                                 "&to=" + endLatitude.ToString(CultureInfo.InvariantCulture) + "," + endLongitude.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// ids is inserted as given, normally a comma-separated list of the trips to merge into
        /// tripId.
        /// </summary>
        public static Uri MergeTrips(long tripId, string ids)
        {
            return new Uri(BaseUri(), string.Format("driverlogs/{0}/merge?ids={1}", tripId, ids));
        }

        public static Uri ChangeUser(long tripId)
        {
            return new Uri(BaseUri(), string.Format("driverlogs/{0}/user_id", tripId));
        }

        public static Uri SplitTrip(long tripId)
        {
            return new Uri(BaseUri(), string.Format("driverlogs/{0}/split", tripId));
        }

        public static Uri WorkplaceAddresses(long userId)
        {
            return new Uri(BaseUri(), string.Format("users/{0}/workplaces", userId));
        }

        #endregion

    }
}
