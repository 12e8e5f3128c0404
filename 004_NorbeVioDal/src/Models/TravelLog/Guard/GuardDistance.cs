/*
 * Whole-number distance and duration between from and to places given as text; TripDistance holds
 * the same two measures plus a cost.
 */
using System.Runtime.Serialization;

namespace NorbeVio.Dal.Models.TravelLog.Guard
{
    [DataContract]
    public class GuardDistance
    {
        [DataMember(Name = "from")]
        public string From { get; set; }
        [DataMember(Name = "to")]
        public string To { get; set; }
        [DataMember(Name = "distance")]
        public long Distance { get; set; }
        [DataMember(Name = "duration")]
        public long Duration { get; set; }
    }
}
