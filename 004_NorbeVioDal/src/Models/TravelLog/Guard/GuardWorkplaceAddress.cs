/*
 * Data contract type declaring no data members, so serializing it carries no values.
 */
using System.Runtime.Serialization;

namespace NorbeVio.Dal.Models.TravelLog.Guard
{
    [DataContract]
    public class GuardWorkplaceAddress
    {
    }
}
