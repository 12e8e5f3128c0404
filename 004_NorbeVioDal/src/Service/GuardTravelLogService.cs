/*
 * Talks to the Guard travel-log REST API and converts its trip records into TravelLogTrip objects.
 * Every public Guard operation builds a URI with GuardUriBuilder and sends it through
 * CallServiceAsync. CallServiceAsync deserializes JSON on success, logs in again after a 401, and
 * retries failures within MaxAttemptCount. The logged-in user, Hawk credentials, timestamp
 * correction and cached workplace addresses are static properties of GuardSession, so every
 * instance shares them. Login is lazy: GetUserIdAsync calls UpdateUserCredentials with the stored
 * credentials provider when no user is set. Requests switch to the Hawk handler once credentials
 * exist.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Linq;
using System.Text;
using NorbeVio.Core.Logging;
using System.Collections.Generic;
using NorbeVio.Dal.Service.Hawk;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Models.TravelLog.Guard;
using NorbeVio.Dal.Converter;
using NorbeVio.Dal.Models.TravelLog;
using NorbeVio.Core.Helpers;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces.Service;
using NorbeVio.Core.Services.Map;
using NorbeVio.Core.ExceptionHandling;
using Xamarin.Forms;
using NorbeVio.Core.Navigation;

namespace NorbeVio.Dal.Service
{
    /// <summary>
    /// Serves as the travel-log service and also as the credentials source for its own HawkClient,
    /// which receives this instance in the constructor.
    /// </summary>
    public class GuardTravelLogService : ITravelLogService, IHawkCredentialsProvider
    {

        #region Variables

        /// <summary>
        /// HawkHttpMessageHandler in GetClient uses this client, and CallServiceAsync uses it to
        /// read the timestamp from WWW-Authenticate headers. It gets its keys back through
        /// GetCredentials on this instance.
        /// </summary>
        private HawkClient HawkClient;
        /// <summary>
        /// Holds only the per-instance credentials provider; the results of a login are static
        /// members of GuardSession.
        /// </summary>
        private readonly GuardSession _session;
        private readonly IMapService _mapService;
        /// <summary>
        /// Caps the attempt counter. A call starting at attempt 1 is sent at most three times
        /// before the exception reaches the caller.
        /// </summary>
        private readonly int MaxAttemptCount = 3;

        private readonly string Sha1Algorithm = "sha1";
        /// <summary>
        /// Sent as the _embed value of trip list queries. GetTrip reads the Tags, MergedTrips,
        /// Asset and Costs fields that these names correspond to.
        /// </summary>
        private readonly string EmbedInfo = "tags,merged,asset,costs";
        private readonly string StartTimeDesc = "-start_time";
        /// <summary>
        /// Tag that marks a trip as used; GetTrip compares each tag with it, ignoring case.
        /// </summary>
        private readonly string UsedValue = "used";
        /// <summary>
        /// Tag filter for unused-trip queries, placed in the _tags value.
        /// </summary>
        private readonly string NotUsedValue = "!used";
        /// <summary>
        /// Group value for CountTripsWithoutPurposeAsync, whose response is read as a single
        /// GuardCount.
        /// </summary>
        private readonly string CountGroup = "_count()";
        #endregion

        #region Constructor

        public GuardTravelLogService(ICredentialsProvider credentials, IMapService mapService)
        {
            _mapService = mapService;
            _session = new GuardSession() { CredentialsProvider = credentials };
            // Passing this makes GetCredentials the key source, so signing follows whatever
            // GuardSession currently holds, including keys replaced by a later re-login.
            HawkClient = new HawkClient(this);
        }

        #endregion

        #region IHawkCredentialsProvider Implementation

        /// <summary>
        /// Reads the static session value on every call, so HawkClient sees new credentials as soon
        /// as a re-login stores them.
        /// </summary>
        public HawkCredentials GetCredentials()
        {
            return GuardSession.HawkCredentials;
        }

        #endregion

        #region ITravelLogService Implementation

        /// <summary>
        /// A non-empty loginToken takes precedence; user name, password and customer id are then
        /// not used.
        /// </summary>
        public async Task LoginAsync(string loginToken, string userName, string password, long customerId)
        {
            await UpdateUserCredentials(loginToken, userName, password, customerId);
        }

        /// <summary>
        /// Re-login path used after a 401 and by GetUserIdAsync. It reads current values from the
        /// credentials provider and passes the attempt counter on, so the login call shares the
        /// retry budget.
        /// </summary>
        private async Task UpdateUserCredentials(int attempt = 1)
        {
            await UpdateUserCredentials(_session.CredentialsProvider.GetLoginToken(), _session.CredentialsProvider.GetUser(), _session.CredentialsProvider.GetPassword(), _session.CredentialsProvider.GetCustomerId(), attempt);
        }

        private async Task UpdateUserCredentials(string loginToken, string userName, string password, long customerId, int attempt = 1)
        {
            Uri serviceUri;
            // Uses token login when a token exists, otherwise credential login. Both are POSTs
            // with an empty JSON body.
            if (string.IsNullOrEmpty(loginToken))
            {
                serviceUri = GuardUriBuilder.Login(userName, password, customerId);
            }
            else
            {
                serviceUri = GuardUriBuilder.Login(loginToken);
            }
            // A failed login throws here after CallServiceAsync's own retries, before any session
            // value below is replaced.
            GuardUser guardUser = await CallServiceAsync<GuardUser>(Method.POST, serviceUri, null, attempt);
            GuardSession.GuardUser = guardUser;
            // Only an algorithm of "sha1", in any letter case, selects SHA1; every other value,
            // null included, selects SHA256.
            GuardSession.HawkCredentials = new HawkCredentials
            {
                KeyId = guardUser.HawkId,
                Key = guardUser.Key,
                HawkAlgorithm = string.Equals(guardUser.Algorithm, Sha1Algorithm, StringComparison.OrdinalIgnoreCase) ? HawkCredentials.Algorithm.SHA1 : HawkCredentials.Algorithm.SHA256
            };
            // Clears the cached workplaces so HasWorkplaceAddresses loads them again for the user
            // now logged in.
            GuardSession.WorkplaceAddresses = null;
        }

        public async Task<bool> HasWorkplaceAddresses()
        {
            // Loads once per login. An empty list is cached too, so the method answers false
            // without another request until the next login.
            if (GuardSession.WorkplaceAddresses == null)
            {
                Uri serviceUri = GuardUriBuilder.WorkplaceAddresses(await GetUserIdAsync());
                GuardSession.WorkplaceAddresses = await CallServiceAsync<List<GuardWorkplaceAddress>>(Method.GET, serviceUri);
            }
            return GuardSession.WorkplaceAddresses.Count > 0;
        }

        /// <summary>
        /// Get list of trips for the specified parameters
        /// </summary>
        public async Task<List<TravelLogTrip>> GetTripsAsync(TripParameters parameters)
        {
            string fromTime = DateHelper.GetRestDateTimeString(parameters.FromTime);
            string toTime = DateHelper.GetRestDateTimeString(parameters.ToTime);
            Uri serviceUri;
            // ShowUsedTrips true applies no tag filter; false adds _tags=!used. Inside each branch
            // the driverless flag wins over the no-purpose flag. For example, ShowUsedTrips=false
            // with both flags set builds DriverlogsWithoutUserAndWithUsed.
            if (parameters.ShowUsedTrips)
            {
                if (parameters.ShowOnlyDriverlessTrips)
                {                    
                    // The driverless queries use the top-level driverlogs path with _user=0 and
                    // need no user id, so they never trigger a lazy login.
                    serviceUri = GuardUriBuilder.DriverlogsWithoutUser(fromTime, toTime, parameters.Limit, 0, EmbedInfo, StartTimeDesc);
                }
                else if (parameters.ShowOnlyTripsWithoutPurpose)
                {
                    //show only trips without purpose
                    serviceUri = GuardUriBuilder.DriverlogsWithoutPurpose(await GetUserIdAsync(), fromTime, toTime, parameters.Limit, 0, EmbedInfo, StartTimeDesc);
                }
                else
                {
                    //show all trips
                    serviceUri = GuardUriBuilder.Driverlogs(await GetUserIdAsync(), fromTime, toTime, parameters.Limit, EmbedInfo, StartTimeDesc);
                }
            }
            else if (parameters.ShowOnlyDriverlessTrips)
            {
                serviceUri = GuardUriBuilder.DriverlogsWithoutUserAndWithUsed(fromTime, toTime, parameters.Limit, 0, EmbedInfo, NotUsedValue, StartTimeDesc);
            }
            else if (parameters.ShowOnlyTripsWithoutPurpose)
            {
                //show only trips without purpose
                serviceUri = GuardUriBuilder.DriverlogsWithoutPurposeAndWithUsed(await GetUserIdAsync(), fromTime, toTime, parameters.Limit, 0, EmbedInfo, NotUsedValue, StartTimeDesc);
            }
            else
            {
                //show only not used trips
                serviceUri = GuardUriBuilder.DriverlogsWithUsed(await GetUserIdAsync(), fromTime, toTime, parameters.Limit, EmbedInfo, NotUsedValue, StartTimeDesc);
            }
            // Each record is mapped through GetTrip in the order the response lists them.
            List<GuardTrip> guardTrips = await CallServiceAsync<List<GuardTrip>>(Method.GET, serviceUri);
            List<TravelLogTrip> trips = new List<TravelLogTrip>();
            foreach (GuardTrip guardTrip in guardTrips)
            {
                trips.Add(GetTrip(guardTrip));
            }
            return trips;
        }

        /// <summary>
        /// Returns user id for logged user
        /// </summary>
        public async Task<long> GetUserIdAsync()
        {
            // Lazy login through the credentials provider. A failed login throws from
            // UpdateUserCredentials and does not reach the check below.
            if (GuardSession.GuardUser == null)
            {
                await UpdateUserCredentials();
            }
            if (GuardSession.GuardUser != null)
            {
                return GuardSession.GuardUser.Id;
            }
            throw new HandledHandymanException(ExceptionCode.MobileAuthorError, "Guard user id is empty"); 
        }

        #endregion

        #region Private

        /// <summary>
        /// Sends one request and returns the JSON body as ReturnType; any failure becomes a
        /// HandledHandymanException, which the outer catch retries. Non-401 failures starting at
        /// attempt 1 are sent as attempts 1, 2 and 3. Repeated 401s differ: the first raises
        /// attempt to 2 and logs in again, and the catch resends as attempt 3. The next 401 skips
        /// the re-login and is rethrown, so the request is sent only twice.
        /// </summary>
        private async Task<ReturnType> CallServiceAsync<ReturnType>(Method method, Uri serviceUri, object parameter = null, int attempt = 1)
        {
            try
            {
                // Logs only scheme, host and path, so the query carrying the login user name and
                // password is left out; the text is cut to 500 characters.
                string loggedUri = serviceUri.GetLeftPart(UriPartial.Path);
                Logger.Info("CallServiceAsync : " + loggedUri.Substring(0, loggedUri.Length > 500 ? 500 : loggedUri.Length));
                HttpResponseMessage response;
                try
                {
                    // Each call builds a new HttpClient through GetClient. Exceptions from
                    // sending, timeouts included, are wrapped as communication errors so the outer
                    // catch retries them.
                    switch (method)
                    {
                        case Method.GET:
                            response = await GetClient(_session).GetAsync(serviceUri);
                            break;
                        case Method.POST:
                            response = await GetClient(_session).PostAsync(serviceUri, GetContent(parameter));
                            break;
                        case Method.PATCH:
                            // PATCH has no helper method here, so the request is built with a
                            // custom HttpMethod and sent through SendAsync.
                            HttpRequestMessage request = new HttpRequestMessage(new HttpMethod("PATCH"), serviceUri);
                            request.Content = GetContent(parameter);
                            response = await GetClient(_session).SendAsync(request);
                            break;
                        case Method.DELETE:
                            response = await GetClient(_session).DeleteAsync(serviceUri);
                            break;
                        default:
                            response = null;
                            break;
                    }
                }
                catch (Exception exception)
                {
                    Logger.Info("CallServiceAsync (exception) : " + (exception.Message != null ? exception.Message : ""));
                    throw new HandledHandymanException(ExceptionCode.MobileCommunicationError, "Service communication exception", exception);
                }
                string content = response.Content != null ? await response.Content.ReadAsStringAsync() : string.Empty;
                // Success bodies are parsed with NullConverter added to the serializer settings;
                // any other status goes to the error branch.
                if (response != null && response.IsSuccessStatusCode)
                {
                    JsonSerializerSettings nullSerializerSettings = new JsonSerializerSettings();
                    nullSerializerSettings.Converters.Add(new NullConverter());
                    return JsonConvert.DeserializeObject<ReturnType>(content, nullSerializerSettings);
                }
                else
                {
                    Logger.Info("CallServiceAsync (error) : " + response.StatusCode);
                    if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                    {
                        Logger.Info("CallServiceAsync (unathorized)");
                        // The first challenge parameter is handed to HawkClient. The extracted
                        // timestamp times 1000 is stored as the session's timestamp correction
                        // before the re-login.
                        HttpHeaderValueCollection<AuthenticationHeaderValue> wwwAuthenticate = response.Headers.WwwAuthenticate;
                        if (wwwAuthenticate != null && wwwAuthenticate.Count > 0)
                        {
                            string headerParameters = wwwAuthenticate.FirstOrDefault().Parameter;
                            if (headerParameters != null)
                            {
                                GuardSession.TimestampCorrection = HawkClient.GetTimestampFromHeader(headerParameters) * 1000;
                            }
                        }
                        // The local counter is raised before re-logging in, so the outer catch
                        // resends with one more than the new value.
                        if (attempt < MaxAttemptCount)
                        {
                            attempt++;
                            await UpdateUserCredentials(attempt);

                        }
                    }
                    // An empty error body gives a null GuardError; a non-JSON body would fail
                    // here, outside the retry catch.
                    GuardError guardError = JsonConvert.DeserializeObject<GuardError>(content);
                    // A 401 maps to MobileAuthorError and any other status to MobileServiceError.
                    // The message joins the body's Error and Message, which gives just ": " when
                    // the body is empty.
                    throw new HandledHandymanException(response.StatusCode == System.Net.HttpStatusCode.Unauthorized ? ExceptionCode.MobileAuthorError : ExceptionCode.MobileServiceError, guardError?.Error + ": " + guardError?.Message);
                }
            }
            catch (HandledHandymanException ex)
            {
                // Also catches exceptions from the nested re-login, so a failed login still leads
                // to a resend of the original request while attempts remain.
                if (attempt < MaxAttemptCount)
                {
                    return await CallServiceAsync<ReturnType>(method, serviceUri, parameter, (attempt + 1));

                }
                throw;
            }
        }

        /// <summary>
        /// Returns JSON content for the given parameter.
        /// </summary>
        private HttpContent GetContent(object parameter)
        {
            // Null properties are omitted, so a PATCH such as UpdateTripAsync sends only the
            // fields that were set. A null parameter yields an empty body that is still labelled
            // application/json.
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            };
            return new StringContent(parameter != null ? JsonConvert.SerializeObject(
                                                                                    parameter, settings) : string.Empty, Encoding.UTF8, "application/json");
        }

        private HttpClient GetClient(GuardSession session)
        {
            HttpClient client;
            var InBuildHttpClientHandler = DependencyService.Get<ILifeCycleService>().GetHttpMessageHandler() ?? new HttpClientHandler();
            // Once Hawk credentials exist, every request goes through HawkHttpMessageHandler;
            // before the first login the plain handler is used.
            if (GuardSession.HawkCredentials != null)
            {
                client = new HttpClient(new HawkHttpMessageHandler(HawkClient));
            }
            else
            {
                client = new HttpClient(InBuildHttpClientHandler);
            }
            // A response over 5,000,000 bytes fails, and a request running past 15 seconds is
            // cancelled. Both surface in CallServiceAsync's inner catch and count as attempts.
            client.MaxResponseContentBufferSize = 5000000;
            client.Timeout = TimeSpan.FromSeconds(15);
            return client;
        }

        /// <summary>
        /// Only an address with exactly three comma-separated parts is shortened: the third part is
        /// dropped and the first two are joined with no separator. So "A St 1, 1000 Town, Land"
        /// becomes "A St 1 1000 Town", since the second part keeps its leading space. Null, blank
        /// and other part counts come back unchanged.
        /// </summary>
        private string SplitAddress(string address)
        {
            if (string.IsNullOrWhiteSpace(address))
            {
                return address;
            }
            string[] addrArr = address.Split(',');
            if (addrArr.Length != 3)
            {
                return address;
            }
            return (new StringBuilder().Append(addrArr[0]).Append(addrArr[1])).ToString();
        }

        /// <summary>
        /// Copies a Guard record into a TravelLogTrip. A missing Start or End leaves those fields
        /// at their defaults, and a missing position gives coordinates of 0.
        /// </summary>
        private TravelLogTrip GetTrip(GuardTrip guardTrip)
        {
            TravelLogTrip trip = new TravelLogTrip();
            trip.Source = TripSource.GUARD;
            trip.Id = guardTrip.Id;
            trip.UserId = guardTrip.UserId;
            if (guardTrip.Start != null)
            {
                trip.StartTime = DateHelper.GetRestDateTime(guardTrip.Start.Time);
                trip.StartLocation = SplitAddress(guardTrip.Start.Location);
                // A null result from NumberHelper.GetDouble is stored as 0.
                trip.StartOdometer = NumberHelper.GetDouble(guardTrip.Start.Odometer).GetValueOrDefault();
                trip.StartLatitude = guardTrip.Start.Position != null ? guardTrip.Start.Position.Latitude : 0;
                trip.StartLongitude = guardTrip.Start.Position != null ? guardTrip.Start.Position.Longitude : 0;
            }
            if (guardTrip.End != null)
            {
                trip.EndTime = DateHelper.GetRestDateTime(guardTrip.End.Time);
                trip.EndLocation = SplitAddress(guardTrip.End.Location);
                trip.EndOdometer = NumberHelper.GetDouble(guardTrip.End.Odometer).GetValueOrDefault();
                trip.EndLatitude = guardTrip.End.Position != null ? guardTrip.End.Position.Latitude : 0;
                trip.EndLongitude = guardTrip.End.Position != null ? guardTrip.End.Position.Longitude : 0;
            }
            // The numeric PrivateTrip value is cast directly to TripType, so both must use the
            // same numbering.
            trip.TripType = (TripType)guardTrip.PrivateTrip;
            trip.Duration = guardTrip.Duration;
            trip.Distance = guardTrip.Distance;
            // Purpose and Comment both take the record's comment text.
            trip.Purpose = guardTrip.Comment;
            trip.Comment = guardTrip.Comment;
            trip.Trailer = guardTrip.Trailer;
            // An off-road trip reports its whole distance as BadRoad.
            if (guardTrip.Offroad)
            {
                trip.BadRoad = guardTrip.Distance;
            }
            trip.PassengersCount = guardTrip.Passengers;
            // The 1d factor forces floating-point division, so 2500 becomes 2.5 rather than 2.
            trip.PrivateDistance = (1d * guardTrip.DistancePrivate) / 1000d;
            trip.Tools = guardTrip.Tools;
            trip.Offroad = guardTrip.Offroad;
            trip.Toll = guardTrip.Toll;
            trip.Diet = guardTrip.Diet;
            trip.TollComment = guardTrip.TollComment;
            trip.Closed = guardTrip.Closed;
            // Sums all embedded cost amounts, giving 0 when no costs were embedded.
            trip.Costs = guardTrip.Costs != null ? guardTrip.Costs.Sum(x => x.Amount) : 0;
            trip.MergedTrip = guardTrip.MergedTrips != null && guardTrip.MergedTrips.Count > 0;
            if (guardTrip.Tags != null)
            {
                // The first tag equal to "used" in any letter case sets UsedTrip; all other tags
                // are ignored.
                foreach (string tag in guardTrip.Tags)
                {
                    if (string.Equals(tag, UsedValue, StringComparison.OrdinalIgnoreCase))
                    {
                        trip.UsedTrip = true;
                        break;
                    }
                }
            }
            if (guardTrip.Asset != null)
            {
                trip.RegistrationNumber = guardTrip.Asset.RegistrationId;
            }
            return trip;
        }
        #endregion

        #region Trip functions

        public async Task<List<TravelLogCost>> GetTripCostsAsync(long tripId)
        {
            Uri serviceUri = GuardUriBuilder.TripCosts(tripId);
            List<GuardCost> guardCosts = await CallServiceAsync<List<GuardCost>>(Method.GET, serviceUri);
            List<TravelLogCost> costs = new List<TravelLogCost>();
            foreach (GuardCost guardCost in guardCosts)
            {
                TravelLogCost cost = new TravelLogCost();
                cost.Comment = guardCost.Comment;
                cost.Amount = guardCost.Amount;
                costs.Add(cost);
            }
            return costs;
        }

        /// <summary>
        /// Setting adds the used tag with a POST, and clearing deletes that tag. In both cases the
        /// response body is parsed as object and discarded.
        /// </summary>
        public async Task MarkTripUsedAsync(long tripId, bool used)
        {
            if (used)
            {
                Uri serviceUri = GuardUriBuilder.SetTripUsed(tripId);
                await CallServiceAsync<object>(Method.POST, serviceUri);
            }
            else
            {
                Uri serviceUri = GuardUriBuilder.RemoveTripUsed(tripId);
                await CallServiceAsync<object>(Method.DELETE, serviceUri);
            }
        }

        public async Task<TravelLogTrip> UpdateTripAsync(long tripId, GuardUpdateTrip trip)
        {
            Uri serviceUri = GuardUriBuilder.UpdateTrip(tripId);
            // Only non-null fields of trip are sent (see GetContent); the returned record is
            // mapped back through GetTrip.
            GuardTrip guardTrip = await CallServiceAsync<GuardTrip>(Method.PATCH, serviceUri, trip);
            return GetTrip(guardTrip);
        }

        public async Task<TravelLogTrip> CombineTripsAsync(List<long> tripIds)
        {
            //combine trips with the specified ids into first trip
            long tripId = tripIds[0];
            // Example: [10, 11, 12] requests driverlogs/10/merge?ids=11,12. The list needs at
            // least one id; with exactly one id, ids is empty.
            string ids = string.Join(",", tripIds.GetRange(1, tripIds.Count - 1));
            Uri serviceUri = GuardUriBuilder.MergeTrips(tripId, ids);
            GuardTrip guardTrip = await CallServiceAsync<GuardTrip>(Method.GET, serviceUri);
            return GetTrip(guardTrip);
        }

        public async Task<List<TravelLogTrip>> SplitTripAsync(long tripId)
        {
            Uri serviceUri = GuardUriBuilder.SplitTrip(tripId);
            // The trips produced by the split are each mapped through GetTrip.
            List<GuardTrip> guardTrips = await CallServiceAsync<List<GuardTrip>>(Method.POST, serviceUri);
            List<TravelLogTrip> trips = new List<TravelLogTrip>();
            foreach (GuardTrip guardTrip in guardTrips)
            {
                trips.Add(GetTrip(guardTrip));
            }
            return trips;
        }

        public async Task<TripDistance> GetPrivateDistanceAsync(double startLatitude, double startLongitude, double endLatitude, double endLongitude)
        {
            Uri serviceUri = GuardUriBuilder.GetPrivateDistance(startLatitude, startLongitude, endLatitude, endLongitude);
            GuardDistance guardDistance = await CallServiceAsync<GuardDistance>(Method.GET, serviceUri);
            // A null response gives distance and duration 0.
            return new TripDistance()
            {
                Distance = guardDistance != null ? guardDistance.Distance : 0,
                Duration = guardDistance != null ? guardDistance.Duration : 0
            };
        }

        public async Task<long> AssignTripAsync(long tripId, bool mine)
        {
            // When mine is true, this sends the logged-in user's id, which may trigger a lazy
            // login; otherwise it sends 0. The method returns NewUserId, or 0 for an empty
            // response.
            GuardUserId guardUserId = new GuardUserId()
            {
                UserId = mine ? await GetUserIdAsync() : 0
            };
            Uri serviceUri = GuardUriBuilder.ChangeUser(tripId);
            GuardUserResponse guardUserResponse = await CallServiceAsync<GuardUserResponse>(Method.PATCH, serviceUri, guardUserId);
            return guardUserResponse != null ? guardUserResponse.NewUserId : 0;
        }

        public Task<TripDistance> GetLinearDistance(double startLatitude, double startLongitude, double endLatitude, double endLongitude)
        {
            // Computed locally by the map service with no Guard request. The distance is truncated
            // to long, and Duration stays at its default.
            double distance = _mapService.GetDistanceBetweenLocations(startLatitude, startLongitude, endLatitude, endLongitude);
            return Task.FromResult(new TripDistance() { Distance = (long)distance });
        }

        public async Task<TripDistance> GetRouteDistanceAsync(double startLatitude, double startLongitude, double endLatitude, double endLongitude)
        {
            // Route lookup is delegated to the map service; distance and duration are truncated to
            // whole numbers.
            GoogleDistanceInfo distanceInfo = await _mapService.GetRouteDistanceBetweenLocations(startLatitude, startLongitude, endLatitude, endLongitude);
            return new TripDistance() { Distance = (long)distanceInfo.Distance, Duration = (long)distanceInfo.Duration };
        }

        #endregion

        #region Guard Api Extra

        public async Task<int> CountTripsWithoutPurposeAsync(DateTime FromTime, DateTime ToTime, int Limit)
        {
            string fromTime = DateHelper.GetRestDateTimeString(FromTime);
            string toTime = DateHelper.GetRestDateTimeString(ToTime);

            // Requests the count with _group=_count() and _purpose=0 over the range, with the user
            // given as user_id in the query.
            Uri serviceUri = GuardUriBuilder.CountTripsWithoutPurpose(await GetUserIdAsync(), fromTime, toTime, Limit, 0, CountGroup);
            GuardCount guardCount = await CallServiceAsync<GuardCount>(Method.GET, serviceUri);
            int count = guardCount.Count;

            return count;
        }

        #endregion
    }
}
