/*
 * One cost line of a Guard trip, a comment plus an amount; GuardTrip holds a list of these under
 * costs.
 */
using System.Runtime.Serialization;

namespace NorbeVio.Dal.Models.TravelLog.Guard
{
    [DataContract]
    public class GuardCost
    {
        [DataMember(Name = "comment")]
        public string Comment { get; set; }
        [DataMember(Name = "amount")]
        public double Amount { get; set; }
    }
}
