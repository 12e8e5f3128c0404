/*
 * Error body with a numeric status code, a short error label and a longer message, each under its
 * own serialized key.
 */
using System.Runtime.Serialization;

namespace NorbeVio.Dal.Models.TravelLog.Guard
{
    [DataContract]
    public class GuardError
    {
        [DataMember(Name = "statusCode")]
        public int StatusCode { get; set; }
        [DataMember(Name = "error")]
        public string Error { get; set; }
        [DataMember(Name = "message")]
        public string Message { get; set; }
    }
}
