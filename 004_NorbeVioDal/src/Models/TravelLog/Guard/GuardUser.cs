/*
 * Data contract with four properties whose wire names are fixed by DataMember as id, hawk_id, key
 * and algorithm, so renaming a property leaves the serialized form unchanged.
 */
using System.Runtime.Serialization;

namespace NorbeVio.Dal.Models.TravelLog.Guard
{
    [DataContract]
    public class GuardUser
    {
        [DataMember(Name = "id")]
        public long Id { get; set; }
        [DataMember(Name = "hawk_id")]
        public string HawkId { get; set; }
        [DataMember(Name = "key")]
        public string Key { get; set; }
        [DataMember(Name = "algorithm")]
        public string Algorithm { get; set; }
    }
}
