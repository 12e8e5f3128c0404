/*
 * Answers map questions three ways: the geolocator for the device position, JSON requests to the
 * Google Maps web API for geocoding and road distance, and local maths for straight-line distance
 * and address candidates. Every web request goes through GetAsync, which uses one shared
 * HttpClient and deserializes the reply into the private response classes. GetAsync turns failures
 * and unsuccessful statuses into GeocodingException.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NorbeVio.Core.Services.Map;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using MapPosition = Xamarin.Forms.GoogleMaps.Position;

namespace NorbeVio.Services.Map
{
    /// <summary>
    /// Map lookups: the device position from the geolocator, geocoding and route distance from the
    /// Google Maps web API, and straight-line distance computed here. NORBEVIO_MAPS_URL, when set, replaces
    /// the web API's base address.
    /// </summary>
    public class GoogleMapsService : IMapService
    {
        /// <summary>
        /// Read once, when the class is first used. Queries are appended directly, so the value
        /// must end with a slash.
        /// </summary>
        private static readonly string ApiBaseUrl = Environment.GetEnvironmentVariable("NORBEVIO_MAPS_URL") ?? "https://maps.googleapis.com/maps/api/";
        private const double EarthRadiusMetres = 6371000d;

        /// <summary>
        /// One client shared by all instances. A request that takes longer than 20 seconds fails
        /// and is reported as the service not being reachable.
        /// </summary>
        private static readonly HttpClient HttpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };

        public async Task<IEnumerable<GeoPositionInfo>> GetPositionsByAddressAsync(string address)
        {
            // A null address is sent as an empty one; escaping keeps spaces, commas and ampersands
            // inside the address parameter.
            var response = await GetAsync<GeocodeResponse>("geocode/json?address=" + Uri.EscapeDataString(address ?? string.Empty));
            // Results without coordinates are dropped, and a ZERO_RESULTS answer gives an empty
            // list rather than an error.
            return response.Results
                .Where(r => r.Geometry?.Location != null)
                .Select(r => new GeoPositionInfo
                {
                    Position = new MapPosition(r.Geometry.Location.Lat, r.Geometry.Location.Lng),
                    FormattedAddress = r.FormattedAddress
                })
                .ToList();
        }

        public Task<Position> GetCurrentPosition()
        {
            // Waits up to 10 seconds for a fix; geolocator errors are not wrapped in
            // GeocodingException.
            return CrossGeolocator.Current.GetPositionAsync(TimeSpan.FromSeconds(10));
        }

        public async Task<IEnumerable<GeoPositionAddressInfo>> GetAddressesByPositionAsync(double latitude, double longitude)
        {
            // Invariant culture writes 59.5 and 10.25 as "59.5,10.25" in any locale; a decimal
            // comma would clash with the separating comma.
            var latlng = latitude.ToString(CultureInfo.InvariantCulture) + "," + longitude.ToString(CultureInfo.InvariantCulture);
            var response = await GetAsync<GeocodeResponse>("geocode/json?latlng=" + latlng);
            return response.Results.Select(r => ToAddressInfo(r, latitude, longitude)).ToList();
        }

        /// <summary>
        /// The full address first, then the street address with the post code and place, then
        /// each address line with them; empty parts are skipped and repeats dropped.
        /// </summary>
        public string[] GetAvailableAddresses(string address1, string address2, string streetNo, string postNr, string postalPlace, string address3,
            string address4)
        {
            var place = Join(" ", postNr, postalPlace);
            var street = Join(" ", address1, streetNo);
            // Worked case: address1 "Road", streetNo "7", postNr "1234", postalPlace "Town", the
            // rest empty. Street is "Road 7" and place is "1234 Town". The first two candidates
            // are both "Road 7, 1234 Town", and the last three are just "1234 Town".
            var candidates = new List<string>
            {
                Join(", ", street, address2, address3, address4, place),
                Join(", ", street, place),
                Join(", ", address2, place),
                Join(", ", address3, place),
                Join(", ", address4, place)
            };

            // The bare place is removed and duplicates that differ only in case collapse, so the
            // worked case yields the single entry "Road 7, 1234 Town"; the comparison with place
            // is case-sensitive.
            return candidates
                .Where(c => !string.IsNullOrWhiteSpace(c) && c != place)
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToArray();
        }

        /// <summary>
        /// Great-circle distance in metres.
        /// </summary>
        public double GetDistanceBetweenLocations(double startLatitude, double startLongitude, double endLatitude, double endLongitude)
        {
            // Haversine formula, with the differences converted to radians first. One degree of
            // latitude along a meridian comes to about 111,195 metres.
            var dLat = ToRadians(endLatitude - startLatitude);
            var dLon = ToRadians(endLongitude - startLongitude);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                    Math.Cos(ToRadians(startLatitude)) * Math.Cos(ToRadians(endLatitude)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return EarthRadiusMetres * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        public async Task<GoogleDistanceInfo> GetRouteDistanceBetweenLocations(double startLatitude, double startLongitude, double endLatitude,
            double endLongitude)
        {
            var origin = startLatitude.ToString(CultureInfo.InvariantCulture) + "," + startLongitude.ToString(CultureInfo.InvariantCulture);
            var destination = endLatitude.ToString(CultureInfo.InvariantCulture) + "," + endLongitude.ToString(CultureInfo.InvariantCulture);
            // One origin and one destination, so the answer has one row holding one element.
            var response = await GetAsync<DistanceResponse>("distancematrix/json?origins=" + origin + "&destinations=" + destination);
            var element = response.Rows?.FirstOrDefault()?.Elements?.FirstOrDefault();
            // A top-level OK can still carry a failed element, such as NOT_FOUND or ZERO_RESULTS,
            // so the element's own status is checked too.
            if (element?.Distance == null || element.Status != "OK")
                throw new GeocodingException("No route between the locations: " + element?.Status);
            // Values are the API's metres and seconds; a missing duration becomes 0.
            return new GoogleDistanceInfo { Distance = element.Distance.Value, Duration = element.Duration?.Value ?? 0 };
        }

        private static async Task<T> GetAsync<T>(string query) where T : ApiResponse
        {
            string json;
            try
            {
                // Any failure of the request, including a timeout or a non-success HTTP status,
                // becomes a GeocodingException with the cause kept inside.
                json = await HttpClient.GetStringAsync(ApiBaseUrl + query);
            }
            catch (Exception e)
            {
                throw new GeocodingException("Map service not reachable", e);
            }

            var response = JsonConvert.DeserializeObject<T>(json);
            // ZERO_RESULTS passes, so an empty search is not an error. Any other status, such as
            // REQUEST_DENIED, or an empty body throws.
            if (response == null || (response.Status != "OK" && response.Status != "ZERO_RESULTS"))
                throw new GeocodingException("Map service answered " + response?.Status);
            return response;
        }

        /// <summary>
        /// Falls back to the queried coordinates when a result has none, and uses postal_town for
        /// the town, or locality when there is no postal_town.
        /// </summary>
        private static GeoPositionAddressInfo ToAddressInfo(GeocodeResult result, double latitude, double longitude)
        {
            // Both helpers take the first component listing the type; for "country", the long name
            // is the full country name and the short name is its two-letter code.
            string Part(string type) => result.AddressComponents?.FirstOrDefault(c => c.Types?.Contains(type) == true)?.LongName;
            string ShortPart(string type) => result.AddressComponents?.FirstOrDefault(c => c.Types?.Contains(type) == true)?.ShortName;

            // Street is the street number, as the work location's WorkLocationStreet (ArbGateNummer) holds it.
            return new GeoPositionAddressInfo
            {
                Position = new MapPosition(result.Geometry?.Location?.Lat ?? latitude, result.Geometry?.Location?.Lng ?? longitude),
                FormattedAddress = result.FormattedAddress,
                Address = Part("route"),
                Street = Part("street_number"),
                Postcode = Part("postal_code"),
                Town = Part("postal_town") ?? Part("locality"),
                CountryCode = ShortPart("country")
            };
        }

        private static string Join(string separator, params string[] parts)
        {
            // Trims each part and drops null or blank ones, so Join(" ", " 12 ", null, "Town")
            // gives "12 Town".
            return string.Join(separator, parts.Where(p => !string.IsNullOrWhiteSpace(p)).Select(p => p.Trim()));
        }

        private static double ToRadians(double degrees) => degrees * Math.PI / 180d;

        /// <summary>
        /// Json.NET matches JSON names to these properties ignoring case, so "status" and "lat"
        /// fill Status and Lat.
        /// </summary>
        private class ApiResponse
        {
            public string Status { get; set; }
        }

        private class GeocodeResponse : ApiResponse
        {
            /// <summary>
            /// Starts empty, so an answer with no results key gives an empty list instead of null.
            /// </summary>
            public List<GeocodeResult> Results { get; set; } = new List<GeocodeResult>();
        }

        private class GeocodeResult : AddressResult
        {
            public GeocodeGeometry Geometry { get; set; }
        }

        private class GeocodeGeometry
        {
            public GeocodeLocation Location { get; set; }
        }

        private class GeocodeLocation
        {
            public double Lat { get; set; }
            public double Lng { get; set; }
        }

        private class DistanceResponse : ApiResponse
        {
            public List<DistanceRow> Rows { get; set; }
        }

        private class DistanceRow
        {
            public List<DistanceElement> Elements { get; set; }
        }

        private class DistanceElement
        {
            public string Status { get; set; }
            public DistanceValue Distance { get; set; }
            public DistanceValue Duration { get; set; }
        }

        private class DistanceValue
        {
            public double Value { get; set; }
        }
    }
}
