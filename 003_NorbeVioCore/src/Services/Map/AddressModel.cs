/*
 * Defines the types that Newtonsoft.Json fills from a geocoding JSON reply, plus an exception for
 * geocoding failures. A response holds a status and a list of results. Each result holds a
 * formatted address and its components, and each component has long and short names and type tags.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NorbeVio.Core.Services.Map
{
    public class AddressResponse
    {
        /// <summary>
        /// Results and Status carry no JsonProperty, so they bind by property name, and
        /// Newtonsoft's default matching ignores case.
        /// </summary>
        public List<AddressResult> Results { get; set; }
        public string Status { get; set; }
    }

    public class AddressResult
    {
        [JsonProperty("formatted_address")]
        public string FormattedAddress { get; set; }
        [JsonProperty("address_components")]
        public List<AddressComponent> AddressComponents { get; set; } 
    }

    public class AddressComponent
    {
        [JsonProperty("long_name")]
        public string LongName { get; set; }
        [JsonProperty("short_name")]
        public string ShortName { get; set; }
        [JsonProperty("types")]
        public List<string> Types { get; set; }
    }

    public class GeocodingException : Exception
    {
        public GeocodingException() : base() { }
        public GeocodingException(string message) : base(message) { }
        public GeocodingException(string message, Exception inner) : base(message, inner) { }
    }
}
