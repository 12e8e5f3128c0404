/*
 * Latitude and longitude pair under the short keys lat and lng, which differ from the latitude and
 * longitude keys GuardPosition uses.
 */
using System.Runtime.Serialization;

namespace NorbeVio.Dal.Models.TravelLog.Guard
{
    [DataContract]
    public class GuardCoordinates
    {
        [DataMember(Name = "lat")]
        public double Latitude { get; set; }
        [DataMember(Name = "lng")]
        public double Longitude { get; set; }
    }
}
