/*
 * One end point of a Guard trip: time and odometer kept as strings, a location name, and a nested
 * GuardPosition. GuardTrip uses it for both start and end.
 */
using System.Runtime.Serialization;

namespace NorbeVio.Dal.Models.TravelLog.Guard
{
    [DataContract]
    public class GuardLocation
    {
        [DataMember(Name = "time")]
        public string Time { get; set; }       // string (date-time)
        [DataMember(Name = "location")]
        public string Location { get; set; }
        [DataMember(Name = "position")]
        public GuardPosition Position { get; set; }
        [DataMember(Name = "odometer")]
        public string Odometer { get; set; }
    }
}
