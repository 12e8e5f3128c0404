/*
 * Subset of GuardTrip's keys under the same serialized names, but with different numeric types for
 * several of them.
 */
using System.Runtime.Serialization;

namespace NorbeVio.Dal.Models.TravelLog.Guard
{
    [DataContract]
    public class GuardUpdateTrip
    {
        [DataMember(Name = "user_id")]
        public long UserId { get; set; }
        [DataMember(Name = "comment")]
        public string Comment { get; set; }
        [DataMember(Name = "diet")]
        public double Diet { get; set; }
        /// <summary>
        /// tools, trailer, offroad and closed are longs here where GuardTrip uses bools, so copying
        /// from GuardTrip must turn each flag into a number.
        /// </summary>
        [DataMember(Name = "tools")]
        public long Tools { get; set; }
        [DataMember(Name = "trailer")]
        public long Trailer { get; set; }
        [DataMember(Name = "offroad")]
        public long Offroad { get; set; }
        [DataMember(Name = "passengers")]
        public int Passengers { get; set; }
        [DataMember(Name = "toll")]
        public double Toll { get; set; }
        [DataMember(Name = "toll_comment")]
        public string TollComment { get; set; }
        [DataMember(Name = "private")]
        public int PrivateTrip { get; set; }
        [DataMember(Name = "closed")]
        public long Closed { get; set; }
        /// <summary>
        /// distance_private is an int here and a long in GuardTrip, so copying it needs an explicit
        /// cast.
        /// </summary>
        [DataMember(Name = "distance_private")]
        public int DistancePrivate { get; set; }

    }
}
