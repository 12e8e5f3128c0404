/*
 * Data contract carrying one 64-bit user id, serialized under the name user_id.
 */
using System.Runtime.Serialization;

namespace NorbeVio.Dal.Models.TravelLog.Guard
{
    [DataContract]
    public class GuardUserId
    {
        [DataMember(Name = "user_id")]
        public long UserId { get; set; }
    }
}
