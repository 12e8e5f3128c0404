// Stands in for the maps web API GoogleMapsService calls (001 Services/Map): geocode/json (by address, or the
// addresses nearest a position) and distancematrix/json (route distance and duration between two positions),
// in the JSON that service parses. The data file's "maps" section holds the known addresses with their
// coordinates, the route factor (road length over straight-line length) and the driving speed in km/h.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace WebServices
{
    public static class Maps
    {
        private const double EarthRadiusMetres = 6371000d;

        /// <summary>
        /// This stub reads no API key from the query, whereas Google's Geocoding and Distance
        /// Matrix APIs refuse a request without a valid key.
        /// </summary>
        public static Reply Answer(DataStore store, string call, NameValueCollection query)
        {
            var maps = store.Section("maps");
            var addresses = DataStore.List(maps, "addresses").OfType<JsonObject>().ToList();
            if (call == "geocode/json" && query["address"] != null)
            {
                var words = Words(query["address"]);
                return Results(addresses.Where(a => Matches(a, words)));
            }
            if (call == "geocode/json" && query["latlng"] != null)
            {
                var position = Position(query["latlng"]);
                // This stub answers with up to five known addresses nearest the position, however
                // far away they are, whereas Google's reverse geocoding gives addresses found at
                // the position itself.
                return Results(addresses.OrderBy(a => Distance(position, Position(a))).Take(5));
            }
            if (call == "distancematrix/json")
            {
                var from = Position(query["origins"]);
                var to = Position(query["destinations"]);
                // Google measures the route along roads, while this stub scales the great-circle
                // distance by routeFactor. The duration assumes a steady speedKmh: for example,
                // 10000 m at the default 50 km/h is 10000 / 13.89 m/s, or 720 s.
                var metres = Distance(from, to) * ((double?)maps["routeFactor"] ?? 1.0);
                var seconds = metres / (((double?)maps["speedKmh"] ?? 50.0) / 3.6);
                var element = new JsonObject
                {
                    ["status"] = "OK",
                    ["distance"] = new JsonObject { ["value"] = Math.Round(metres) },
                    ["duration"] = new JsonObject { ["value"] = Math.Round(seconds) }
                };
                return Reply.Json(new JsonObject
                {
                    ["status"] = "OK",
                    ["rows"] = new JsonArray(new JsonObject { ["elements"] = new JsonArray(element) })
                });
            }
            return Reply.Json(new JsonObject { ["status"] = "INVALID_REQUEST" }, 400);
        }

        /// <summary>
        /// An address matches when the asked text holds its street with the house number, and its post code or place.
        /// </summary>
        private static bool Matches(JsonObject address, HashSet<string> words)
        {
            bool Has(string part) => Words(part) is var need && need.Count > 0 && need.All(words.Contains);
            return Has((string)address["street"] + " " + (string)address["number"]) && (Has((string)address["postcode"]) || Has((string)address["town"]));
        }

        private static Reply Results(IEnumerable<JsonObject> addresses)
        {
            var results = new JsonArray();
            foreach (var a in addresses)
            {
                JsonObject Part(string value, params string[] types) => new JsonObject
                {
                    ["long_name"] = value,
                    ["short_name"] = value,
                    ["types"] = new JsonArray(types.Select(t => (JsonNode)t).ToArray())
                };
                var street = (string)a["street"];
                var number = (string)a["number"];
                var postcode = (string)a["postcode"];
                var town = (string)a["town"];
                results.Add(new JsonObject
                {
                    ["formatted_address"] = $"{street} {number}, {postcode} {town}".Trim(),
                    ["address_components"] = new JsonArray(Part(number, "street_number"), Part(street, "route"),
                        Part(postcode, "postal_code"), Part(town, "postal_town"), Part((string)a["country"], "country", "political")),
                    ["geometry"] = new JsonObject { ["location"] = new JsonObject { ["lat"] = (double)a["lat"], ["lng"] = (double)a["lng"] } }
                });
            }
            return Reply.Json(new JsonObject { ["status"] = results.Count > 0 ? "OK" : "ZERO_RESULTS", ["results"] = results });
        }

        private static HashSet<string> Words(string text)
        {
            return new HashSet<string>(Regex.Split((text ?? string.Empty).ToLowerInvariant(), @"[^\p{L}\p{N}]+").Where(w => w.Length > 0));
        }

        private static (double Lat, double Lng) Position(string latlng)
        {
            var parts = (latlng ?? string.Empty).Split(',');
            return (double.Parse(parts[0], CultureInfo.InvariantCulture), double.Parse(parts[1], CultureInfo.InvariantCulture));
        }

        private static (double Lat, double Lng) Position(JsonObject address) => ((double)address["lat"], (double)address["lng"]);

        /// <summary>
        /// Great-circle distance in metres.
        /// </summary>
        public static double Distance((double Lat, double Lng) from, (double Lat, double Lng) to)
        {
            double Radians(double degrees) => degrees * Math.PI / 180d;
            var dLat = Radians(to.Lat - from.Lat);
            var dLng = Radians(to.Lng - from.Lng);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                    Math.Cos(Radians(from.Lat)) * Math.Cos(Radians(to.Lat)) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return EarthRadiusMetres * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }
    }
}
