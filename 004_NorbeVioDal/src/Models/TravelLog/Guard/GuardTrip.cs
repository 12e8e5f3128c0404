/*
 * Full trip record from the Guard service. It holds asset and user ids, start and end as nested
 * GuardLocation objects, and an embedded GuardUser and GuardAsset. It also carries the merged
 * logs, costs and tags. GuardUpdateTrip repeats a subset of these keys with different numeric
 * types.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace NorbeVio.Dal.Models.TravelLog.Guard
{
    [DataContract]
    public class GuardTrip
    {
        [DataMember(Name = "id")]
        public long Id { get; set; }
        [DataMember(Name = "asset_id")]
        public long AssetId { get; set; }
        [DataMember(Name = "user_id")]
        public long UserId { get; set; }
        [DataMember(Name = "start")]
        public GuardLocation Start { get; set; }
        [DataMember(Name = "end")]
        public GuardLocation End { get; set; }
        /// <summary>
        /// Distance and duration are doubles, while distance_private is a long, so private and
        /// total distance use different number types.
        /// </summary>
        [DataMember(Name = "distance")]
        public double Distance { get; set; }
        [DataMember(Name = "distance_private")]
        public long DistancePrivate { get; set; }
        [DataMember(Name = "duration")]
        public double Duration { get; set; }
        [DataMember(Name = "comment")]
        public string Comment { get; set; }
        [DataMember(Name = "diet")]
        public double Diet { get; set; }
        /// <summary>
        /// Tools, trailer, offroad and closed are bools here and private is an int. GuardMergedTrip
        /// and GuardUpdateTrip hold all of these keys as numbers.
        /// </summary>
        [DataMember(Name = "tools")]
        public bool Tools { get; set; }
        [DataMember(Name = "trailer")]
        public bool Trailer { get; set; }
        [DataMember(Name = "offroad")]
        public bool Offroad { get; set; }
        [DataMember(Name = "passengers")]
        public int Passengers { get; set; }
        [DataMember(Name = "toll")]
        public double Toll { get; set; }
        [DataMember(Name = "toll_comment")]
        public string TollComment { get; set; }
        [DataMember(Name = "user")]
        public GuardUser User { get; set; }
        [DataMember(Name = "asset")]
        public GuardAsset Asset { get; set; }
        [DataMember(Name = "private")]
        public int PrivateTrip { get; set; }
        [DataMember(Name = "closed")]
        public bool Closed { get; set; } 
        /// <summary>
        /// The three lists stay null when their keys are absent from the input, so readers should
        /// check them before iterating.
        /// </summary>
        [DataMember(Name = "merged_logs")]
        public List<GuardMergedTrip> MergedTrips { get; set; }
        [DataMember(Name = "costs")]
        public List<GuardCost> Costs { get; set; }
        [DataMember(Name = "tags")]
        public List<string> Tags { get; set; }
    }
}
