/*
 * Converts between .NET values and a byte-level format of zero-terminated Latin-1 strings,
 * little-endian integers and Windows file times, and builds SQL hex literals from byte buffers.
 * String helpers share one encoding, so text written by StringToByteArray reads back through
 * StringFromByteArray or StringFromBinaryReader. Date strings in "yyyy-MM-dd HH:mm:ss" form are
 * turned into file-time longs and back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using NorbeVio.Core.Logging;

namespace NorbeVio.Sync
{
    public static class Helper
    {
        /// <summary>
        /// ISO-8859-1 maps each byte to exactly one char, so a byte count equals a character count.
        /// </summary>
        private static readonly Encoding Enc = Encoding.GetEncoding("ISO-8859-1");

        public static byte[] StringToByteArray(string text)
        {
            try
            {
                Enc.GetBytes(text ?? string.Empty);
                // Appends a single 0 byte as terminator, so "AB" becomes 41 42 00.
                return (new List<byte>(Enc.GetBytes(text ?? string.Empty)) { 0 }).ToArray();
            }
            catch (Exception e)
            {
                Logger.Error($"Error when calling StringToByteArray. Just skipping error and returning byte[0]{Environment.NewLine}text={text}{Environment.NewLine}", e);
                return new byte[0];
            }
        }

        /// <summary>
        /// Scans from startFrom to the first 0 byte or the buffer end and decodes only that span; a
        /// 0 at startFrom, or startFrom at or past the end, gives an empty string.
        /// </summary>
        public static string StringFromByteArray(byte[] byteArray, int startFrom)
        {
            var offset = startFrom;
            for (; offset < byteArray.Length && byteArray[offset] != 0; offset++)
            { }
            if (offset > startFrom)
            {
                var buffer = new byte[offset - startFrom];
                Array.Copy(byteArray, startFrom, buffer, 0, offset - startFrom);
                return Enc.GetString(buffer, 0, buffer.Length);
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads and consumes bytes through the 0 terminator, which is not part of the result;
        /// BinaryReader throws EndOfStreamException if the stream ends first.
        /// </summary>
        public static string StringFromBinaryReader(BinaryReader br)
        {
            var bytes = new List<byte>();
            var oneByte = br.ReadByte();
            while (oneByte != 0)
            {
                bytes.Add(oneByte);
                oneByte = br.ReadByte();
            }
            var array = bytes.ToArray();
            return Enc.GetString(array, 0, array.Length);
        }

        public static long GetFiletimeFromString(string text)
        {
            var result = 0L;
            if (string.IsNullOrEmpty(text)) return result;
            try
            {
                // Quotes are stripped so SQL-style values such as '2020-01-02 03:04:05' parse.
                text = text.Trim('\'');
                if (!DateTime.TryParseExact(text, "yyyy-MM-dd HH:mm:ss",
                        CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AssumeUniversal,
                        out var dateTime))
                {
                    // The fallback uses the current culture and no UTC assumption, so
                    // ToFileTimeUtc treats its result as local time.
                    DateTime.TryParse(text, out dateTime);
                }
                // If both parses fail, dateTime is DateTime.MinValue, which lies before the
                // file-time epoch, so this throws and the method returns 0.
                result = dateTime.ToFileTimeUtc();
            }
            catch (Exception e)
            {
                Logger.Warning($"Error when calling GetFiletimeFromString. Just skipping error and returning 0{Environment.NewLine}text={text}{Environment.NewLine}", e);
            }

            return result;
        }

        public static long GetFiletimeFromDateTime(DateTime dateTime)
        {
            // Round-trips through text, so fractional seconds are dropped and the wall-clock value
            // is read as UTC whatever the Kind.
            return GetFiletimeFromString(dateTime.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        public static string GetStringFromFileTime(long fileTime)
        {
            return DateTime.FromFileTimeUtc(fileTime).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public static DateTime GetDateFromFileTime(long fileTime)
        {
            return DateTime.FromFileTimeUtc(fileTime);
        }

        /// <summary>
        /// Indexing a byte array always yields 0 to 255 here.
        /// </summary>
        public static int GetByte(byte[] byteBuffer, int fromByte)
        {
            int result = byteBuffer[fromByte];
            if (result < 0)
            {
                result = 256 + result;
            }

            return result;
        }

        /// <summary>
        /// Little-endian: bytes 01 02 00 00 give 513, and a top byte of 0x80 or more gives a
        /// negative int.
        /// </summary>
        public static int GetInt(byte[] byteBuffer, int fromByte)
        {
            return (int)
                   (
                       GetByte(byteBuffer, fromByte)
                       | GetByte(byteBuffer, fromByte + 1) << 8
                       | GetByte(byteBuffer, fromByte + 2) << 16
                       | GetByte(byteBuffer, fromByte + 3) << 24
                   );
        }

        /// <summary>
        /// Same little-endian order over eight bytes; each byte is widened to long before shifting
        /// so shifts past 31 bits keep their value.
        /// </summary>
        public static long GetLong(byte[] byteBuffer, int fromByte)
        {
            return (long)
                   (
                       (long)GetByte(byteBuffer, fromByte)
                       | (long)GetByte(byteBuffer, fromByte + 1) << 8
                       | (long)GetByte(byteBuffer, fromByte + 2) << 16
                       | (long)GetByte(byteBuffer, fromByte + 3) << 24
                       | (long)GetByte(byteBuffer, fromByte + 4) << 32
                       | (long)GetByte(byteBuffer, fromByte + 5) << 40
                       | (long)GetByte(byteBuffer, fromByte + 6) << 48
                       | (long)GetByte(byteBuffer, fromByte + 7) << 56
                   );
        }

        /// <summary>
        /// Emits a SQL hex literal with two uppercase digits per byte, so bytes 0A FF give x'0AFF'.
        /// </summary>
        public static string GetBinaryDataForSql(byte[] data, int dataLength, int iStartPosInBuffer)
        {
            var sb = new StringBuilder(dataLength * 2 + 20);
            sb.Append("x'");
            for (var i = 0; i < dataLength; i++)
            {
                var data1 = GetByte(data, iStartPosInBuffer + i).ToString("X");
                var cc = data1.Length == 0 ? "00" : (data1.Length == 1 ? "0" + data1 : data1); //Get hex string.
                sb.Append(cc);
            }

            sb.Append("'");
            return sb.ToString();
        }

        /// <summary>
        /// Throws if source is null or shorter than three characters.
        /// </summary>
        public static string RemoveEhm(string source)
        {
            // Drops the first 3 chars of the source.
            return source.Substring(3);
        }
    }
}
