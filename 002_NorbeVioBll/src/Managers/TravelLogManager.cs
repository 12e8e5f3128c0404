/*
 * Business-layer entry point for the electronic travel log. It decides whether a login is needed,
 * using the settings row and shared preferences. It builds trip queries from the selected time
 * frame and forwards each remote operation to a GuardTravelLogService created afresh per call.
 * Credentials move from the settings repository into shared preferences, and from there into a
 * TravelLogCredentials provider handed to each service instance. Shared preferences also cache the
 * count of trips without a purpose together with the time it was fetched. Local-time date helpers
 * supply the query boundaries: start and end of today, Monday, first of month and a three-month
 * window.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.ExceptionHandling;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Services.Map;
using NorbeVio.Core.Validation;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Interfaces.Service;
using NorbeVio.Dal.Models.TravelLog;
using NorbeVio.Dal.Service;
using NorbeVio.Resource;
using NorbeVio.Resource.LocalizedStrings;
using System.Threading.Tasks;
using System.Text;
using NorbeVio.Dal.Models.TravelLog.Guard;

namespace NorbeVio.Bll.Managers
{
    public class TravelLogManager : ITravelLogManager
    {
        /// <summary>
        /// Placed between the hour text and the minute text in GetTravelInfo, only when hour text
        /// was written.
        /// </summary>
        private const string TextSeparator = " ";
        /// <summary>
        /// Appended after the minute text so it is separated from the distance that follows.
        /// </summary>
        private const string InfoSeparator = ", ";
        private readonly ISharedPreferences _sharedPreferences;
        private readonly ISettingsRepository _settingsRepository;
        private readonly IMapService _mapService;
        /// <summary>
        /// Trip limits by selected time frame: 50 for today, 150 for the current week, 1000 for any
        /// other frame; MaxTripCount also caps the without-purpose count.
        /// </summary>
        private readonly int TodayMaxTripCount = 50;
        private readonly int LastWeekMaxTripCount = 150;
        private readonly int MaxTripCount = 1000;
        /// <summary>
        /// Hours a cached count of trips without a purpose stays valid before
        /// CountTripsWithoutPurposeAsync asks the server again.
        /// </summary>
        private readonly int TripWithoutPurposeUpdatePeriod = 4;
        /// <summary>
        /// Set to false in the constructor and not changed anywhere in this class.
        /// </summary>
        public bool HasSalaryCodes { get; }

        /// <summary>
        /// Konstruktorius - suteikia visus reikalingus prierašus instancijuoti paslaugą
        /// </summary>
        /// <param name="sharedPreferences">Nustatymų paslaugos įrašas</param>
        /// <param name="settingsRepository">Nustatymų duomenų bazės saugykla</param>
        /// <param name="mapService">Žemėlapių servisas</param>
        public TravelLogManager(ISharedPreferences sharedPreferences, ISettingsRepository settingsRepository, IMapService mapService)
        {
            _sharedPreferences = sharedPreferences;
            _settingsRepository = settingsRepository;
            _mapService = mapService;
            HasSalaryCodes = false;
        }

        public bool HasTravelLogCredentials()
        {
            // A stored token or credentials already held in shared preferences are enough; the
            // database user id is consulted only when both are missing.
            if (HasAuthenticationToken() || _sharedPreferences.HasTravelLogCredentials()) return true;

            if (HasCredentialsInDatabase())
            {
                // Copies the user and password from the settings row into shared preferences,
                // which is where TravelLogCredentials reads them when a service is built.
                _sharedPreferences.TravelLogUser = _settingsRepository.FirstOrDefault().ABAXUserID;
                _sharedPreferences.TravelLogPassword = _settingsRepository.FirstOrDefault().ABAXPassword;

                return true;
            }

            return false;
        }

        /// <inheritdoc />
        public bool LoginScreenRequired()
        {
            // A login screen is needed when database credentials or the license bit exist but no
            // token is stored; once a token exists it is never required.
            return (HasCredentialsInDatabase() || HasTravelLogLicense()) && (!HasAuthenticationToken());
        }

        /// <inheritdoc />
        public string GetTravelInfo(TravelLogTrip tripModel)
        {
            // TimeSpan.Hours and Minutes are components, not totals, so a trip of 1 day 2 hours
            // shows only 2 hours. Example: 2 h 5 min gives the custom-hour text for 2, a space,
            // the custom-minutes text for 5, then ", ", the distance and the unit.
            var tripDuration = tripModel.EndTime - tripModel.StartTime;
            var tripInfo = new StringBuilder();

            if (tripDuration.Hours > 1)
            {
                tripInfo.Append(string.Format(SharedStrings.EventsList_CustomHour, tripDuration.Hours));
            }
            else if (tripDuration.Hours == 1)
            {
                tripInfo.Append(SharedStrings.EventsList_Hour);
            }

            // Exactly one hour or one minute uses the fixed singular strings; larger values use
            // the format strings with the number.
            if (tripDuration.Minutes > 1)
            {
                if (!string.IsNullOrEmpty(tripInfo.ToString())) tripInfo.Append(TextSeparator);
                tripInfo.Append(string.Format(SharedStrings.EventsList_CustomMinutes, tripDuration.Minutes));
                tripInfo.Append(InfoSeparator);
            }
            else if (tripDuration.Minutes == 1)
            {
                if (!string.IsNullOrEmpty(tripInfo.ToString())) tripInfo.Append(TextSeparator);
                tripInfo.Append(SharedStrings.EventsList_Minute).Append(InfoSeparator);
            }

            // MileageUnit 0 selects kilometres and any other value selects miles; the distance
            // itself is appended as stored, without conversion.
            var mileageUnit = _settingsRepository.FirstOrDefault().MileageUnit == 0 ?
                SharedStrings.Common_Kilometres : SharedStrings.Common_Miles;
            tripInfo.Append(tripModel.Distance).Append(" ").Append(mileageUnit);

            return tripInfo.ToString();
        }

        /// <summary>
        /// Patikrinamas prisijungimo duomenų buvimas duomenų bazėje.
        /// </summary>
        /// <returns>Esant prisijungimo duomenims grąžina true, priešingu atveju false.</returns>
        private bool HasCredentialsInDatabase()
        {
            // Credentials count as present when the settings row has a non-empty user id; the
            // password is not checked.
            return !string.IsNullOrEmpty(_settingsRepository.FirstOrDefault().ABAXUserID);
        }

        /// <summary>
        /// Patikrinamas kelionių žurnalo licencijos įgalinimas. 
        /// </summary>
        /// <returns>Esant kelionių žurnalo licencijai grąžina true, priešingu atveju false.</returns>
        public bool HasTravelLogLicense()
        {
            // Tests a single bit (256) of the license field; all other bits are ignored.
            var check = ((int)_settingsRepository.FirstOrDefault().LisensInfo & 256) != 0;
            return check;
        }

        /// <summary>
        /// Patikrinamas autentifikacijos tokeno buvimas
        /// </summary>
        /// <returns>Esant autheticacijos tokenui grąžina true, atvirkštinėje situacijoje false.</returns>
        private bool HasAuthenticationToken()
        {
            // Read from the settings row on every call, so it reflects the latest stored token.
            return !string.IsNullOrEmpty(_settingsRepository.FirstOrDefault().ElectronicTravelLogToken);
        }

        /// <summary>
        /// Prašoma informacijos apie esamų vairuotojų prisijungimo informacijos tinkamumą
        /// </summary>
        public async Task<Status> CheckCredentialsAsync(string login, string password, long customerId)
        {
            try
            {
                // A null first argument is passed with the supplied login, password and customer
                // id; success yields a default Status, and any exception is turned into a Status
                // carrying it instead of propagating.
                await GetService().LoginAsync(null, login, password, customerId);
                return new Status();
            }
            catch (Exception exception)
            {
                return new Status(exception);
            }
        }

        /// <summary>
        /// Gales nurodyti kelionės duomenų šaltinį
        /// </summary>
        private TripSource GetTripSource()
        {
            HasAuthenticationToken();
            // Returns GPS in every case.
            return TripSource.GPS;
        }

        public async Task<bool> HasWorkplaceAddresses()
        {
            return await GetService().HasWorkplaceAddresses();
        }

        private TripParameters GetTripParameters(bool tripsWithoutPurpose, bool tripsWithoutDriver)
        {
            var tripParameters = new TripParameters();

            if (GetTripSource() == TripSource.GPS)
            {
                // FromTime follows the selected frame: midnight today, Monday of this week, the
                // first of this month, or, for any other value, the start of the three-month
                // window.
                switch (_sharedPreferences.TravelLogSelectedTimeFrame)
                {
                    case TripRange.Today:
                        tripParameters.FromTime = GetStartOfToday();
                        break;

                    case TripRange.CurrentWeek:
                        tripParameters.FromTime = GetMonday();
                        break;

                    case TripRange.CurrentMonth:
                        tripParameters.FromTime = GetFirstDayOfMonth();
                        break;

                    default:
                        tripParameters.FromTime = GetFirstDayForThreeMonths();
                        break;
                }

            }
            else
            {
                tripParameters.FromTime = GetEndOfToday();
            }

            // Driverless queries use the three-month window regardless of the frame chosen above;
            // ToTime is the end of today in every case.
            if (tripsWithoutDriver)
            {
                tripParameters.FromTime = GetFirstDayForThreeMonths();
            }

            tripParameters.ToTime = GetEndOfToday();

            switch (_sharedPreferences.TravelLogSelectedTimeFrame)
            {
                case TripRange.Today:
                    tripParameters.Limit = TodayMaxTripCount;
                    break;

                case TripRange.CurrentWeek:
                    tripParameters.Limit = LastWeekMaxTripCount;
                    break;

                case TripRange.CurrentMonth:
                    tripParameters.Limit = MaxTripCount;
                    break;

                default:
                    tripParameters.Limit = MaxTripCount;
                    break;
            }

            // Whether used trips are shown comes from preferences; the two filter flags come from
            // the caller.
            tripParameters.ShowUsedTrips = _sharedPreferences.TravelLogShowsUsedTrips;
            tripParameters.ShowOnlyTripsWithoutPurpose = tripsWithoutPurpose;
            tripParameters.ShowOnlyDriverlessTrips = tripsWithoutDriver;

            return tripParameters;
        }

        public async Task<List<TravelLogTrip>> GetTripsAsync(bool tripsWithoutPurpose, bool tripsWithoutDriver)
        {
            // Parameters are rebuilt from current preferences and today's date on every call, so a
            // changed time frame applies to the next fetch.
            return await GetService().GetTripsAsync(GetTripParameters(tripsWithoutPurpose, tripsWithoutDriver));
        }

        public async Task<List<TravelLogCost>> GetTripCostsAsync(long tripId)
        {
            return await GetService().GetTripCostsAsync(tripId);
        }

        /// <summary>
        /// Kelionės informacijos pateikimas serveriui.
        /// </summary>
        /// <param name="trip">Atnaujinama kelionė</param>
        public async Task<TravelLogTrip> UpdateTripAsync(TravelLogTrip trip)
        {
            try
            {
                // Marking used is sent first and only when the used flag changed; if it fails the
                // error is logged and rethrown, and the update below is never sent.
                if (trip.UsedChanged)
                {
                    await GetService().MarkTripUsedAsync(trip.Id, trip.UsedTrip);
                }
            }
            catch (Exception exception)
            {
                Logger.Error($"Failed to mark GPS trip as used (markTrip) {trip.Id}", exception);
                throw exception;
            }

            // Booleans become 1 or 0, TripType is sent as its integer value, and PrivateDistance
            // is multiplied by 1000 and truncated toward zero, e.g. 2.5 becomes 2500 and 0.0004
            // becomes 0.
            var parameters = new GuardUpdateTrip
            {
                UserId = trip.UserId,
                Comment = trip.Purpose,
                Diet = trip.Diet,
                Tools = trip.Tools ? 1 : 0,
                Trailer = trip.Trailer ? 1 : 0,
                Offroad = trip.Offroad ? 1 : 0,
                Passengers = trip.PassengersCount,
                Toll = trip.Toll,
                TollComment = trip.TollComment,
                PrivateTrip = (int)trip.TripType,
                Closed = trip.Closed ? 1 : 0,
                DistancePrivate = (int)(trip.PrivateDistance * 1000)
            };
            try
            {
                // Returns the trip the server sends back; failures are logged with the trip id and
                // rethrown to the caller.
                return await GetService().UpdateTripAsync(trip.Id, parameters);
            }
            catch (Exception exception)
            {
                Logger.Error($"Failed to mark GPS trip as used (updateTrip) {trip.Id}", exception);
                throw exception;
            }
        }

        public async Task<TravelLogTrip> CombineTripsAsync(List<long> tripIds)
        {
            // This and the following operations pass straight to a newly built service; errors are
            // not caught here.
            return await GetService().CombineTripsAsync(tripIds);
        }

        public async Task<List<TravelLogTrip>> SplitTripAsync(long tripId)
        {
            return await GetService().SplitTripAsync(tripId);
        }

        public async Task<TripDistance> GetPrivateDistanceAsync(double startLatitude, double startLongitude, double endLatitude, double endLongitude)
        {
            return await GetService().GetPrivateDistanceAsync(startLatitude, startLongitude, endLatitude, endLongitude);
        }

        public async Task<long> AssignTripAsync(long tripId, bool mine)
        {
            return await GetService().AssignTripAsync(tripId, mine);
        }

        public Task<TripDistance> GetLinearDistance(double startLatitude, double startLongitude, double endLatitude,
            double endLongitude)
        {
            // Returns the service task directly instead of awaiting it; results and errors reach
            // the caller through that task.
            return GetService().GetLinearDistance(startLatitude, startLongitude, endLatitude, endLongitude);
        }

        public Task<TripDistance> GetRouteDistance(double startLatitude, double startLongitude, double endLatitude,
            double endLongitude)
        {
            return GetService().GetRouteDistanceAsync(startLatitude, startLongitude, endLatitude, endLongitude);
        }

        public void InvalidateNumberOfTripsWithoutPurpose()
        {
            // -1 is the same value CountTripsWithoutPurposeAsync returns when it cannot count; the
            // last update time is left unchanged.
            _sharedPreferences.NumberOfTripsWithoutPurpose = -1;
        }

        public async Task<int> CountTripsWithoutPurposeAsync()
        {
            // -1 means the count is unavailable; HasTravelLogCredentials may copy database
            // credentials into preferences as a side effect of this check.
            if (!HasTravelLogCredentials() || GetTripSource() != TripSource.GPS)
            {
                return -1;
            }

            var lastUpdateTime = _sharedPreferences.LastTripsWithoutPurposeUpdateTime;

            // DateTime.MinValue means nothing has been fetched yet. Otherwise a count under 4
            // hours old is reused: fetched at 09:00, a call at 12:30 (3.5 h) returns the cached
            // value, while one at 13:00 fetches again.
            if (lastUpdateTime != DateTime.MinValue)
            {
                if ((DateTime.Now - lastUpdateTime).TotalHours < TripWithoutPurposeUpdatePeriod)
                {
                    return _sharedPreferences.NumberOfTripsWithoutPurpose;
                }
            }

            try
            {
                // Counts over the three-month window ending tonight, capped at MaxTripCount; the
                // count and the fetch time are stored only after the call succeeds.
                var startTime = GetFirstDayForThreeMonths();
                _sharedPreferences.NumberOfTripsWithoutPurpose = await GetService().CountTripsWithoutPurposeAsync(startTime, GetEndOfToday(), MaxTripCount);
                _sharedPreferences.LastTripsWithoutPurposeUpdateTime = DateTime.Now;
                return _sharedPreferences.NumberOfTripsWithoutPurpose;
            }
            catch (Exception)
            {
                // Any failure returns -1 and leaves the previously cached count and time
                // untouched.
                return -1;
            }
        }

        private ITravelLogService GetService()
        {
            // A new service is created per operation, so credentials are gathered at call time and
            // no service state carries over between calls.
            return new GuardTravelLogService(GetCredentials(), _mapService);
        }

        private ICredentialsProvider GetCredentials()
        {
            // The token is captured now through a null-conditional read, so a missing settings row
            // gives a null token; the user, password and customer id are read later from
            // preferences.
            return new TravelLogCredentials(_sharedPreferences, _settingsRepository.FirstOrDefault()?.ElectronicTravelLogToken);
        }

        private static DateTime GetStartOfToday()
        {
            // Local time; Date gives midnight of the current day.
            return DateTime.Now.Date;
        }

        private static DateTime GetEndOfToday()
        {
            // One millisecond before the next midnight, 23:59:59.999 today, so queries include the
            // whole current day.
            return DateTime.Now.Date + new TimeSpan(0, 23, 59, 59, 999);
        }

        private DateTime GetMonday()
        {
            var todayDate = GetStartOfToday();

            // DayOfWeek counts Sunday as 0 and Monday as 1. Tuesday to Saturday go back DayOfWeek
            // minus 1 days (Wednesday, 3, goes back 2); Sunday gives -1 and takes the 6-day step.
            if (todayDate.DayOfWeek == DayOfWeek.Monday)
            {
                return todayDate;
            }

            if ((int)todayDate.DayOfWeek - 1 > 0)
            {
                return todayDate - new TimeSpan((int)todayDate.DayOfWeek - 1, 0, 0, 0);
            }
            else
            {
                return todayDate - new TimeSpan(6, 0, 0, 0);
            }
        }

        private static DateTime GetFirstDayOfMonth()
        {
            var todayDate = GetStartOfToday();
            // Steps back Day minus 1 days, keeping midnight; the 17th goes back 16 days to the
            // 1st.
            return todayDate - new TimeSpan(todayDate.Day - 1, 0, 0, 0);
        }

        private static DateTime GetFirstDayForThreeMonths()
        {
            // First day of the month two months earlier, so the window spans the current month and
            // the two before it; any day in May starts it on 1 March.
            return GetFirstDayOfMonth().AddMonths(-2);
        }

        /// <summary>
        /// Esamos autentifikacijos informacijos sugrupavimas į vieną klasę
        /// </summary>
        private class TravelLogCredentials : ICredentialsProvider
        {
            /// <summary>
            /// Each service instance gets its own provider; the token stays fixed for its lifetime.
            /// </summary>
            private ISharedPreferences _sharedPreferences;
            private string _electronicTravelLogToken;

            public TravelLogCredentials(ISharedPreferences sharedPreferences, string electronicTravelLogToken)
            {
                _sharedPreferences = sharedPreferences;
                _electronicTravelLogToken = electronicTravelLogToken;
            }

            /// <summary>
            /// Customer id, password and user are read from preferences on each call, so values
            /// copied there by HasTravelLogCredentials are seen by later services.
            /// </summary>
            public long GetCustomerId()
            {
                return _sharedPreferences.TravelLogCustomerId;
            }

            public string GetLoginToken()
            {
                return _electronicTravelLogToken;
            }

            public string GetPassword()
            {
                return _sharedPreferences.TravelLogPassword;
            }

            public string GetUser()
            {
                return _sharedPreferences.TravelLogUser;
            }
        }
    }
}
