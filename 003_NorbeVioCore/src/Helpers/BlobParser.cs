using System;
using System.Linq;
using System.Text;

namespace NorbeVio.Core.Helpers
{
    /// <summary>
    /// Reads and writes the blob text format: records are separated by carriage returns and fields
    /// by tabs.
    /// </summary>
    public class BlobParser
    {
        private const char delimiter_record = '\r';
        private const char delimiter_field = '\t';

        /// <summary>
        /// ISO-8859-1 maps each byte 0-255 to exactly one char and back, so the byte and string
        /// forms convert one to one.
        /// </summary>
        private static Encoding ISO = Encoding.GetEncoding("ISO-8859-1");

        /// <summary>
        /// Parses a blob string into a jagged 2d array
        /// </summary>
        /// <param name="containsRecordCount">Whether the first record is to be the number of actual records in the subsequent rows</param>
        public static string[][] ParseBlob(string blobString, bool containsRecordCount=true)
        {
            //parse into whole array regardless of containsRecordCount so we have consistent first and last element rules independently
            var array1 = blobString.Split(delimiter_record).Select(x => x.Split(delimiter_field)).ToArray();

            //remove systematically generated trailing empty element some blobs have where number of rows equal number of actual column records
            //these tend to be: AccountMatrix, AccountCustomer, WorkOrderMaterialMatrix
            if (array1.GetLength(0) > 0)
            {
                // Drops only the last record, and only when it is a single empty field. For
                // example, "3\ra\tb\r" splits into ["3"],["a","b"],[""] and loses only the final
                // [""]. Empty records in between are kept.
                array1 = array1.Where((val, idx) => idx != array1.Length - 1 || val.GetLength(0) > 1 || (val.GetLength(0) == 1 && !string.IsNullOrEmpty(val[0])) ).ToArray();
            }
            
            
            //remove first element if containsRecordCount, since it holds the "record count", which is not a record in subsequent rows
            if (array1.GetLength(0) > 0 & containsRecordCount)
            {
                // The count record is dropped without being compared with the number of rows that
                // follow.
                array1 = array1.Where((val, idx) => idx != 0).ToArray();
            }
            return array1;
        }        

        /// <summary>
        /// Parses a blob byte array into a jagged 2d array
        /// </summary>
        /// <param name="containsRecordCount">Whether the first record is to be the number of actual records in the subsequent rows</param>
        public static string[][] ParseBlob(byte[] blobByteArray, bool containsRecordCount=true)
        {
            // Null bytes become "", which splits into one empty record. The trailing rule removes
            // it, so the result is an empty array.
            string blobString = blobByteArray != null ? ISO.GetString(blobByteArray, 0, blobByteArray.Length) : "";

            return ParseBlob(blobString, containsRecordCount);
        }

        /// <summary>
        /// Saves a jagged 2d array into a blob array
        /// </summary>
        /// <param name="containsRecordCount">Whether the first record is to be the number of actual records in the subsequent rows</param>
        public static string SaveArrayToString(string[][] blobArray, bool containsRecordCount)
        {
            string blobString = "";
            //invalid array
            if (blobArray == null) { return blobString; }

            // The count is the number of rows passed in, written as the first record. This matches
            // what ParseBlob drops when containsRecordCount is true.
            if (containsRecordCount)
            {
                var noOfRows = blobArray.GetLength(0);
                blobString = noOfRows.ToString();
            }

            foreach (var row in blobArray)
            {
                // A separator is added only once there is text, so the blob never starts with
                // '\r'.
                if (!string.IsNullOrEmpty(blobString))
                {
                    blobString = blobString + delimiter_record;
                }
                blobString = blobString + string.Join(delimiter_field.ToString(), row);
            }

            return blobString;
        }

        public static byte[] SaveArrayToBlob(string[][] blobArray, bool containsRecordCount)
        {
            var blobString = SaveArrayToString(blobArray, containsRecordCount);
            // Chars that ISO-8859-1 cannot represent do not keep their value in the bytes.
            return ISO.GetBytes(blobString);
        }

        public static string EncodeByteArray(byte[] byteArray)
        {
            if (byteArray == null) { return string.Empty; }

            // Null gives "", and DecodeByteArray maps "" or null back to an empty array.
            return ISO.GetString(byteArray, 0, byteArray.Length);
        }

        public static byte[] DecodeByteArray(string stringValue)
        {
            if (!string.IsNullOrEmpty(stringValue))
            {
                return ISO.GetBytes(stringValue);
            }

            return new byte[0];
        }
    }
}
