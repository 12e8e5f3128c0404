using System.Runtime.Serialization;

namespace NorbeVio.Dal.Models.TravelLog.Guard
{
    /// <summary>
    /// Position nested inside GuardLocation.
    /// </summary>
    [DataContract]
    public class GuardPosition
    {
        [DataMember(Name = "latitude")]
        public double Latitude { get; set; }        // double
        [DataMember(Name = "longitude")]
        public double Longitude { get; set; }       // double
    }
}
