/*
 * Returns the first address the device's host name resolves to, as text.
 */
using System.Net;
using NorbeVio.Bll.Interfaces;

[assembly: Xamarin.Forms.Dependency(typeof(NorbeVio.Droid.Dependency.Network))]
namespace NorbeVio.Droid.Dependency
{
    public class Network : INetwork
    {
        public string GetIPAddress()
        {
            var ips = Dns.GetHostAddresses(Dns.GetHostName());

            // The first entry may be IPv4 or IPv6; an empty result gives null.
            if (ips != null && ips.Length > 0 && ips[0] != null)
            {
                return ips[0].ToString();
            }

            return null;
        }
    }
}
