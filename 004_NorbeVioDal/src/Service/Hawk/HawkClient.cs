/*
 * Produces Hawk Authorization header values for outgoing requests. GenerateAuthorizationHeader
 * fetches credentials from the provider on each call and derives a corrected Unix timestamp in
 * seconds and a random six-character nonce. It then gets the MAC from Hawk.CalculateMAC and
 * formats the fields. GetTimestampFromHeader reads the ts value back out of such a header.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace NorbeVio.Dal.Service.Hawk
{
    public class HawkClient
    {
        private IHawkCredentialsProvider CredentialsProvider { get; }

        public HawkClient(IHawkCredentialsProvider credentialsProvider)
        {
            CredentialsProvider = credentialsProvider;
        }

        public string GenerateAuthorizationHeader(Uri uri, string method, string hash, string ext, string app, string dlg)
        {
            var c = CredentialsProvider.GetCredentials();
            // GuardSession.TimestampCorrection is added to the local clock in milliseconds before
            // integer division to seconds, so a total of 1700 ms becomes 1.
            var ts = (CurrentTimeMillis() + GuardSession.TimestampCorrection) / Hawk.MillisecondsInSeconds;
            var nonce = GenerateRandomString(6);
            var mac = Hawk.CalculateMAC(c, Hawk.AuthType.Header, ts, uri, nonce, method, hash, ext, app, dlg);
            var result = new StringBuilder(1024);
            result.Append("Hawk id=\"");
            result.Append(c.KeyId);
            result.Append("\", ts=\"");
            result.Append(ts);
            result.Append("\", nonce=\"");
            result.Append(nonce);
            // hash and ext appear in the header only when set, matching how CalculateMAC uses
            // them; an empty ext is left out as well.
            if (hash != null)
            {
                result.Append("\", hash=\"");
                result.Append(hash);
            }

            if (ext != null && !"".Equals(ext))
            {
                result.Append("\", ext=\"");
                result.Append(ext);
            }
            result.Append("\", mac=\"");
            result.Append(mac);
            result.Append('"');
            return result.ToString();
        }

        public static long CurrentTimeMillis()
        {
            return (long)(DateTime.UtcNow - Jan1st1970).TotalMilliseconds;
        }

        private static readonly DateTime Jan1st1970 = new DateTime
            (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);


        private string GenerateRandomString(int length)
        {
            var buffer = new StringBuilder(length);
            var randomByte = new byte[1];
            // Rejection sampling keeps every character equally likely. With 62 candidates, 256 %
            // 62 = 8, so limit is 248 and bytes 248 to 255 are drawn again.
            var limit = 256 - 256 % Candidates.Length;
            for (int i = 0; i < length; i++)
            {
                do
                {
                    RandomSource.GetBytes(randomByte);
                } while (randomByte[0] >= limit);

                buffer.Append(Candidates[randomByte[0] % Candidates.Length]);
            }
            return buffer.ToString();
        }

        private static string Candidates =
            "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        private static readonly RandomNumberGenerator RandomSource = RandomNumberGenerator.Create();

        private static Regex timestampPattern = new Regex("ts=\"(\\d+)\"");


        /// <summary>
        /// Takes the digits of the first ts="digits" match. A missing field or a value too large
        /// for long throws ArgumentException.
        /// </summary>
        public long GetTimestampFromHeader(string parameter)
        {
            var m = timestampPattern.Match(parameter);
            if (m.Success)
            {
                if (long.TryParse(m.Groups[1].Value, out var t))
                {
                    return t;
                }
            }

            throw new ArgumentException("Wrong header format");
        }
    }
}
