/*
 * Whole-number cost, distance and duration in a plain class with no serialization or table
 * attributes.
 */
namespace NorbeVio.Dal.Models.TravelLog
{
    public class TripDistance
    {
        public long Cost { get; set; }
        public long Distance { get; set; }
        public long Duration { get; set; }
    }
}
