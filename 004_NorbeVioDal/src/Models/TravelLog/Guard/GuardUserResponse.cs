/*
 * Data contract pairing an old and a new 64-bit user id, serialized as old_user and new_user
 * respectively.
 */
using System.Runtime.Serialization;

namespace NorbeVio.Dal.Models.TravelLog.Guard
{
    [DataContract]
    public class GuardUserResponse
    {
        [DataMember(Name = "old_user")]
        public long OldUserId { get; set; }

        [DataMember(Name = "new_user")]
        public long NewUserId { get; set; }
    }
}
