/*
 * Builds the normalized request string of the Hawk HTTP authentication scheme and signs it with
 * HMAC from BouncyCastle. CalculateMAC checks its inputs, then writes newline-terminated fields in
 * a fixed order. It hands the text to CalculateMac, which picks SHA-1 or SHA-256 from the
 * credentials and returns the Base64 MAC. GetPort and NullToEmpty normalize the port and the
 * optional fields so the same request always yields the same string.
 */
using System;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Macs;
using Org.BouncyCastle.Crypto.Parameters;

namespace NorbeVio.Dal.Service.Hawk
{
    public class Hawk
    {
        public static readonly string HawkVersion = "1";
        private static readonly int DefaultHttpPort = 80;
        private static readonly int DefaultHttpsPort = 443;
        public static readonly long MillisecondsInSeconds = 1000;


        public enum AuthType
        {
            Header,
            Bewit
        }

        /// <summary>
        /// The receiver must rebuild this exact string to verify the MAC. Any change to field
        /// order, casing or escaping therefore makes the MAC stop matching.
        /// </summary>
        public static string CalculateMAC(HawkCredentials credentials, AuthType authType, long timestamp, Uri uri,
            string nonce, string method, string hash, string ext, string app, string dlg)
        {
            CheckNotNull(credentials, "Credentials are required but not supplied");
            CheckNotNull(timestamp, "Timestamp is required but not supplied");
            CheckNotNull(uri, "URI is required but not supplied");
            CheckNotNull(authType, "Authentication type is required but not supplied");

            // Only header auth requires a nonce and a method. A bewit always signs the method GET
            // and leaves the nonce line empty.
            if (authType.Equals(AuthType.Header))
            {
                CheckNotNull(nonce, "Nonce is required but not supplied");
                CheckNotNull(method, "Method is required but not supplied");
            }

            var buffer = new StringBuilder(1024);
            buffer.Append("hawk.");
            buffer.Append(HawkVersion);
            buffer.Append('.');
            // The first line is hawk.1.header or hawk.1.bewit.
            buffer.Append(authType.ToString().ToLower());
            buffer.Append('\n');
            buffer.Append(timestamp);
            buffer.Append('\n');
            if (authType.Equals(AuthType.Header))
            {
                buffer.Append(nonce);
            }

            buffer.Append('\n');
            if (authType.Equals(AuthType.Bewit))
            {
                buffer.Append("GET");
            }
            else
            {
                buffer.Append(method.ToUpper());
            }

            buffer.Append('\n');
            buffer.Append(uri.PathAndQuery);
            buffer.Append('\n');
            // The host is lowercased, while the path and query keep their case.
            buffer.Append(uri.Host.ToLower());
            buffer.Append('\n');
            buffer.Append(GetPort(uri));
            buffer.Append('\n');
            if (authType.Equals(AuthType.Header) && hash != null)
            {
                buffer.Append(hash);
            }

            buffer.Append('\n');
            // Backslashes are doubled before newlines are replaced, so ext cannot add extra lines.
            // An ext of a, newline, b is written as the four characters a, backslash, n, b.
            buffer.Append(NullToEmpty(ext).Replace("\\", "\\\\").Replace("\n", "\\n"));
            buffer.Append('\n');
            // The app and dlg lines are written only when app is given; a dlg without an app is
            // ignored.
            if (app != null)
            {
                buffer.Append(app);
                buffer.Append('\n');
                buffer.Append(NullToEmpty(dlg));
                buffer.Append('\n');
            }

            return CalculateMac(credentials, buffer.ToString());
        }

        /// <summary>
        /// Any algorithm other than SHA1 uses SHA-256. The key is the UTF-8 bytes of
        /// credentials.Key, and the 20- or 32-byte MAC comes back as 28 or 44 Base64 characters.
        /// </summary>
        private static string CalculateMac(HawkCredentials credentials, string text)
        {
            HMac hmac;
            if (credentials.HawkAlgorithm == HawkCredentials.Algorithm.SHA1)
            {
                hmac = new HMac(new Sha1Digest());
            }
            else
            {
                hmac = new HMac(new Sha256Digest());
            }

            hmac.Init(new KeyParameter(Encoding.UTF8.GetBytes(credentials.Key)));

            var resBuf = new byte[hmac.GetMacSize()];
            var textBytes = Encoding.UTF8.GetBytes(text);
            hmac.BlockUpdate(textBytes, 0, textBytes.Length);
            hmac.DoFinal(resBuf, 0);

            return Convert.ToBase64String(resBuf);
        }


        private static object CheckNotNull(Object reference, String errorMessage)
        {
            if (reference == null)
            {
                throw new HawkException(errorMessage);
            }
            return reference;
        }


        private static string NullToEmpty(string value)
        {
            return value == null ? string.Empty : value;
        }

        /// <summary>
        /// When Uri reports port -1, http maps to 80 and https to 443; any other scheme throws
        /// HawkException.
        /// </summary>
        private static int GetPort(Uri uri)
        {
            var port = uri.Port;
            if (port == -1)
            {
                if ("http".Equals(uri.Scheme))
                {
                    port = DefaultHttpPort;
                }
                else if ("https".Equals(uri.Scheme))
                {
                    port = DefaultHttpsPort;
                }
                else
                {
                    throw new HawkException("Unknown URI scheme \"" + uri.Scheme + "\"");
                }
            }

            return port;
        }
    }
}
