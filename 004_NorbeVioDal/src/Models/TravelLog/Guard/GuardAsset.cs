/*
 * Shape of an asset record exchanged with the Guard service under DataContract serialization. Only
 * members marked DataMember are read or written, and each Name fixes the serialized key. A key
 * missing from the input leaves a number at 0 and a string at null.
 */
using System;
using System.Runtime.Serialization;

namespace NorbeVio.Dal.Models.TravelLog.Guard
{
    [DataContract]
    public class GuardAsset
    {

        [DataMember(Name = "id")]
        public long Id { get; set; }
        /// <summary>
        /// The property name is lower camel case, unlike the others, but its serialized key is
        /// customer_id either way.
        /// </summary>
        [DataMember(Name = "customer_id")]
        public long customerId { get; set; }
        [DataMember(Name = "tracker_id")]
        public long TrackerId { get; set; }
        [DataMember(Name = "user_id")]
        public long UserId { get; set; }
        [DataMember(Name = "user_name")]
        public string UserName { get; set; }
        [DataMember(Name = "name")]
        public string Name { get; set; }
        [DataMember(Name = "registration_id")]
        public string RegistrationId { get; set; }
        [DataMember(Name = "type")]
        public string Type { get; set; }
        [DataMember(Name = "make")]
        public string Make { get; set; }
        [DataMember(Name = "model")]
        public string Model { get; set; }
        [DataMember(Name = "color")]
        public string Color { get; set; }
        /// <summary>
        /// Kept as text, so no date parsing happens here.
        /// </summary>
        [DataMember(Name = "created")]
        public string Created { get; set; }
    }
}
