/*
 * Holds the key id, shared key and HMAC algorithm that HawkClient and Hawk.CalculateMAC use to
 * sign requests.
 */
namespace NorbeVio.Dal.Service.Hawk
{
    public class HawkCredentials
    {
        public string KeyId { get; set; }
        public string Key { get; set; }
        public Algorithm HawkAlgorithm { get; set; }


        public enum Algorithm
        {
            SHA1,
            SHA256
        }
    }
}
