/*
 * Internal wrapper that reads a count from the key _count(), parentheses included.
 */
using System.Runtime.Serialization;

namespace NorbeVio.Dal.Models.TravelLog.Guard
{
    [DataContract]
    class GuardCount
    {
        [DataMember(Name = "_count()")]
        public int Count { get; set; }
    }
}
