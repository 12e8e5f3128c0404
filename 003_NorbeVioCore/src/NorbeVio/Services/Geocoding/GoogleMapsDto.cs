/*
 * Plain classes that Json.NET fills from a geocoding response: a list of results, each with a
 * geometry location (latitude and longitude) and a formatted address.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NorbeVio.Services.Geocoding
{
    public class LocationResponse
    {
        public List<Result> Results { get; set; }
    }

    public class Location
    {
        public double Lat { get; set; }
        public double Lng { get; set; }
    }

    public class Geometry
    {
        public Location Location { get; set; }
    }

    public class Result
    {
        public Geometry Geometry { get; set; }

        /// <summary>
        /// Mapped explicitly because the JSON field is snake_case; the other properties rely on
        /// Json.NET's case-insensitive name matching.
        /// </summary>
        [JsonProperty("formatted_address")]
        public string FormattedAddress { get; set; }
    }
}
