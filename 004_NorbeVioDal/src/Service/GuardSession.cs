/*
 * Keeps session state for the data layer: the user, Hawk credentials, workplace addresses and
 * timestamp correction are static and shared across the process, while the credentials provider
 * belongs to each instance.
 */
using NorbeVio.Dal.Interfaces.Service;
using NorbeVio.Dal.Models.TravelLog.Guard;
using NorbeVio.Dal.Service.Hawk;
using System.Collections.Generic;

namespace NorbeVio.Dal.Service
{
    public class GuardSession
    {
        public static GuardUser GuardUser { get; set; }
        public static HawkCredentials HawkCredentials { get; set; }
        public static List<GuardWorkplaceAddress> WorkplaceAddresses { get; set; }
        public ICredentialsProvider CredentialsProvider { get; set; }        
        public static long TimestampCorrection { get; set; }
    }
}
