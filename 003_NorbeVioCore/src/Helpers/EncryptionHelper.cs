/*
 * Recognises and produces sync passwords that are reversed, XOR-ed character by character with a
 * repeating key and prefixed with a fixed marker; IsSyncPasswordEncrypted only checks for that
 * marker.
 */
using System;

namespace NorbeVio.Core.Helpers
{
    public class EncryptionHelper
    {
        public static bool IsSyncPasswordEncrypted(string inputString)
        {
            return !String.IsNullOrEmpty(inputString) && inputString.StartsWith("EP#$PE");
        }

        /// <summary>
        /// Converts the provided string to an encrypted string
        /// </summary>
        /// <param name="inputString">String to encrypt</param>
        /// <param name="codeKey">key for password encryption</param>
        /// <returns>an encrypted string</returns>
        public static string EncryptSyncPassword(string inputString, string codeKey)
        {
            String encryptedString = "";
            char codechar;
            // Null or empty input comes back as is, without the marker.
            if (String.IsNullOrEmpty(inputString))
            {
                return inputString;
            }

            var tempString = inputString.ToCharArray();
            Array.Reverse(tempString); // reverse user password string before encryption
            String reverseString = new string(tempString);

            for (int i = 0; i < reverseString.Length; i++)
            {
                // The key repeats: with a three-character key, positions 0, 3 and 6 share key
                // character 0.
                codechar = codeKey[i % codeKey.Length];
                char encryptedChar = (char)(reverseString[i] ^ codechar);
                // A zero result, which happens when a character equals its key character, is
                // replaced by the unchanged character, so the output never holds a null char.
                if (encryptedChar > 0)
                {
                    encryptedString = encryptedString + char.ToString(encryptedChar);
                }
                else
                {
                    encryptedString = encryptedString + char.ToString(reverseString[i]);
                }
            }
            encryptedString = "EP#$PE" + encryptedString;          

            return encryptedString;
        }
    }
}
