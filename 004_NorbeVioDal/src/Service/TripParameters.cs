/*
 * Carries the date range, result limit and three filter flags that GetTripsAsync turns into one of
 * six trip queries.
 */
using System;
namespace NorbeVio.Dal.Service
{
    public class TripParameters
    {
        public DateTime FromTime { get; set; }
        public DateTime ToTime { get; set; }
        public int Limit { get; set; }
        public bool ShowUsedTrips { get; set; }
        public bool ShowOnlyTripsWithoutPurpose { get; set; }
        public bool ShowOnlyDriverlessTrips { get; set; }
    }
}
