// Stands in for the travel-log API whose calls GuardUriBuilder (004 Service) builds and GuardTravelLogService parses:
// login, a user's trips of a period (all, without purpose, not used, without driver, or their count), a trip's costs,
// the "used" tag, changing, merging, splitting and reassigning trips, workplaces, and the distance between two positions.
// The data file's "travelLog" section holds the users (id, username, password, customer, hawk_id, key) and their trips
// in the JSON the app reads. A signed call names its user by the Hawk id of its Authorization header.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace WebServices
{
    /// <summary>
    /// Answers travel-log calls from the data file's travelLog section, routed by the path after
    /// /v1.9/. A login POST matches a user by token, or by username, password and customer number,
    /// and returns that user's id, Hawk id and key. Any other call must name a known user through
    /// the id in its Hawk Authorization header, or it gets a 401 JSON error; only that id is
    /// matched. Trip lists are filtered by user, start-time period, missing purpose and the used
    /// tag, sorted with the newest start first and cut to _limit, or counted instead;
    /// driverlogs/{id} calls read or change that trip in place in the stored trips list and reply
    /// with deep copies, the changing ones marked changed. An unknown path or trip id gets a 404.
    /// </summary>
    public static class TravelLog
    {
        private const string Version = "/v1.9/";

        public static Reply Answer(DataStore store, HttpListenerRequest request, string body)
        {
            var section = store.Section("travelLog");
            var users = DataStore.List(section, "users").OfType<JsonObject>().ToList();
            var trips = DataStore.List(section, "trips");
            var call = request.Url.AbsolutePath.Substring(Version.Length);
            var query = request.QueryString;
            var method = request.HttpMethod;

            if (call == "login" && method == "POST")
            {
                var user = users.FirstOrDefault(u => query["token"] != null ? (string)u["token"] == query["token"]
                    : (string)u["username"] == query["username"] && (string)u["password"] == query["password"] && ((long?)u["customer"] ?? 0).ToString() == query["customer"]);
                return user == null ? Error(401, "Unauthorized", "Invalid login")
                    : Reply.Json(new JsonObject { ["id"] = (long)user["id"], ["hawk_id"] = (string)user["hawk_id"], ["key"] = (string)user["key"], ["algorithm"] = "sha256" });
            }
            var hawkId = Regex.Match(request.Headers["Authorization"] ?? string.Empty, "^Hawk .*\\bid=\"([^\"]*)\"").Groups[1].Value;
            var me = users.FirstOrDefault(u => (string)u["hawk_id"] == hawkId);
            if (me == null)
            {
                return Error(401, "Unauthorized", "Unknown Hawk id");
            }
            var myId = (long)me["id"];

            var match = Regex.Match(call, @"^users/(\d+)/(driverlogs|workplaces)$");
            if (match.Success || call == "driverlogs")
            {
                if (match.Success && match.Groups[2].Value == "workplaces")
                {
                    return Reply.Json(DataStore.List(me, "workplaces").DeepClone());
                }
                var userId = match.Success ? long.Parse(match.Groups[1].Value) : query["_user"] != null ? (long)double.Parse(query["_user"], CultureInfo.InvariantCulture) : long.Parse(query["user_id"]);
                var found = trips.OfType<JsonObject>().Where(t => (long)t["user_id"] == userId && InPeriod(t, query["from"], query["to"])
                                                                && (query["_purpose"] != "0" || string.IsNullOrEmpty((string)t["comment"]))
                                                                && (query["_tags"] != "!used" || !Tags(t).Contains("used")))
                    .OrderByDescending(t => (string)t["start"]?["time"]).Take(int.Parse(query["_limit"] ?? "1000")).ToList();
                return query["_group"] == "_count()" ? Reply.Json(new JsonObject { ["_count()"] = found.Count }) : Reply.Json(new JsonArray(found.Select(t => t.DeepClone()).ToArray()));
            }

            if (call == "google/maps/distance")
            {
                double[] Point(string text) => text.Split(',').Select(p => double.Parse(p, CultureInfo.InvariantCulture)).ToArray();
                var from = Point(query["from"]);
                var to = Point(query["to"]);
                var maps = store.Section("maps");
                var metres = Maps.Distance((from[0], from[1]), (to[0], to[1])) * ((double?)maps["routeFactor"] ?? 1.0);
                return Reply.Json(new JsonObject { ["from"] = query["from"], ["to"] = query["to"], ["distance"] = (long)metres, ["duration"] = (long)(metres / (((double?)maps["speedKmh"] ?? 50.0) / 3.6)) });
            }

            match = Regex.Match(call, @"^driverlogs/(\d+)(?:/(costs|tags|tags/used|merge|split|user_id))?$");
            var trip = match.Success ? trips.OfType<JsonObject>().FirstOrDefault(t => (long)t["id"] == long.Parse(match.Groups[1].Value)) : null;
            if (trip == null)
            {
                return Error(404, "Not Found", "No such call or trip: " + call);
            }
            switch (match.Groups[2].Value)
            {
                case "costs":
                    return Reply.Json(DataStore.List(trip, "costs").DeepClone());
                case "tags" when method == "POST":
                    if (!Tags(trip).Contains(query["tag"]))
                    {
                        DataStore.List(trip, "tags").Add(query["tag"]);
                    }
                    return Reply.Json(trip.DeepClone(), changed: true);
                case "tags/used" when method == "DELETE":
                    var tags = DataStore.List(trip, "tags");
                    foreach (var used in tags.Where(t => (string)t == "used").ToList())
                    {
                        tags.Remove(used);
                    }
                    return Reply.Json(trip.DeepClone(), changed: true);
                case "" when method == "PATCH":
                    foreach (var value in JsonNode.Parse(body).AsObject())
                    {
                        trip[value.Key] = value.Key == "tools" || value.Key == "trailer" || value.Key == "offroad" || value.Key == "closed"
                            ? (JsonNode)((long)value.Value != 0) : value.Value?.DeepClone();
                    }
                    return Reply.Json(trip.DeepClone(), changed: true);
                case "user_id" when method == "PATCH":
                    var oldUser = (long)trip["user_id"];
                    trip["user_id"] = (long)JsonNode.Parse(body)["user_id"];
                    return Reply.Json(new JsonObject { ["old_user"] = oldUser, ["new_user"] = trip["user_id"].DeepClone() }, changed: true);
                case "merge":
                    var others = query["ids"].Split(',', StringSplitOptions.RemoveEmptyEntries).Select(long.Parse)
                        .Select(id => trips.OfType<JsonObject>().First(t => (long)t["id"] == id)).ToList();
                    foreach (var other in others)
                    {
                        trip["end"] = other["end"].DeepClone();
                        trip["distance"] = (double)trip["distance"] + (double)other["distance"];
                        trip["duration"] = (double)trip["duration"] + (double)other["duration"];
                        DataStore.List(trip, "merged_logs").Add(new JsonObject { ["id"] = (long)other["id"], ["user_id"] = (long)other["user_id"] });
                        trips.Remove(other);
                    }
                    return Reply.Json(trip.DeepClone(), changed: true);
                case "split" when method == "POST":
                    var second = trip.DeepClone().AsObject();
                    second["id"] = trips.Max(t => (long)t["id"]) + 1;
                    var startTime = DateTime.Parse((string)trip["start"]["time"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                    var endTime = DateTime.Parse((string)trip["end"]["time"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                    var middle = (startTime + TimeSpan.FromTicks((endTime - startTime).Ticks / 2)).ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
                    trip["end"] = new JsonObject { ["time"] = middle };
                    second["start"] = new JsonObject { ["time"] = middle };
                    foreach (var half in new[] { trip, second })
                    {
                        half["distance"] = (double)half["distance"] / 2;
                        half["duration"] = (double)half["duration"] / 2;
                    }
                    trips.Add(second);
                    return Reply.Json(new JsonArray(trip.DeepClone(), second.DeepClone()), changed: true);
            }
            return Error(404, "Not Found", "No such call: " + method + " " + call);
        }

        private static List<string> Tags(JsonObject trip) => (trip["tags"] as JsonArray)?.Select(t => (string)t).ToList() ?? new List<string>();

        private static bool InPeriod(JsonObject trip, string from, string to)
        {
            var start = (string)trip["start"]?["time"] ?? string.Empty;
            return (string.IsNullOrEmpty(from) || string.CompareOrdinal(start, from) >= 0) && (string.IsNullOrEmpty(to) || string.CompareOrdinal(start, to) <= 0);
        }

        private static Reply Error(int status, string error, string message) =>
            Reply.Json(new JsonObject { ["statusCode"] = status, ["error"] = error, ["message"] = message }, status);
    }
}
