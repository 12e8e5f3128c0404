// Stand-in for NdefLibrary (NFC Data Exchange Format records): the members the UI (001) uses. Text and URI
// records are encoded and decoded as the NFC Forum's record type definitions lay them out.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NdefLibrary.Ndef
{
    public class NdefMessage : List<NdefRecord>
    {
    }

    public class NdefRecord
    {
        /// <summary>
        /// Only two format values exist here. The real enum also has the MIME, absolute URI,
        /// external, unknown, unchanged and reserved formats.
        /// </summary>
        public enum TypeNameFormatType
        {
            Empty = 0,
            NfcRtd = 1
        }

        public NdefRecord()
        {
        }

        public NdefRecord(TypeNameFormatType typeNameFormat, byte[] type)
        {
            TypeNameFormat = typeNameFormat;
            Type = type;
        }

        public NdefRecord(NdefRecord other)
        {
            TypeNameFormat = other.TypeNameFormat;
            Type = other.Type;
            Payload = other.Payload;
        }

        public TypeNameFormatType TypeNameFormat { get; set; }

        public byte[] Type { get; set; }

        public byte[] Payload { get; set; }

        /// <summary>
        /// checkForSubtypes is ignored, and only URI and text records are recognised. The real
        /// method also knows other record types, such as Smart Posters.
        /// </summary>
        public Type CheckSpecializedType(bool checkForSubtypes)
        {
            if (TypeNameFormat == TypeNameFormatType.NfcRtd && Type != null)
            {
                if (Type.SequenceEqual(NdefUriRecord.UriType))
                    return typeof(NdefUriRecord);
                if (Type.SequenceEqual(NdefTextRecord.TextType))
                    return typeof(NdefTextRecord);
            }

            return typeof(NdefRecord);
        }
    }

    public class NdefTextRecord : NdefRecord
    {
        internal static readonly byte[] TextType = { (byte)'T' };

        public NdefTextRecord() : base(TypeNameFormatType.NfcRtd, TextType)
        {
            Payload = new byte[] { 0 };
        }

        public NdefTextRecord(NdefRecord other) : base(other)
        {
        }

        // Status byte: bit 7 set for UTF-16 text, bits 0-5 the language code's length.
        public string LanguageCode
        {
            get => Encoding.ASCII.GetString(Payload, 1, Payload[0] & 0x3F);
            set => Encode(value, Text);
        }

        public string Text
        {
            get
            {
                var offset = 1 + (Payload[0] & 0x3F);
                var encoding = (Payload[0] & 0x80) != 0 ? Encoding.BigEndianUnicode : Encoding.UTF8;
                return encoding.GetString(Payload, offset, Payload.Length - offset);
            }
            set => Encode(LanguageCode, value);
        }

        /// <summary>
        /// The text is always written as UTF-8 and the UTF-16 bit is cleared. A record read as
        /// UTF-16 becomes UTF-8 once Text or LanguageCode is set, while the real class keeps a
        /// separate text-encoding setting.
        /// </summary>
        private void Encode(string languageCode, string text)
        {
            var language = Encoding.ASCII.GetBytes(languageCode ?? string.Empty);
            var body = Encoding.UTF8.GetBytes(text ?? string.Empty);
            Payload = new[] { (byte)(language.Length & 0x3F) }.Concat(language).Concat(body).ToArray();
        }
    }

    public class NdefUriRecord : NdefRecord
    {
        internal static readonly byte[] UriType = { (byte)'U' };

        private static readonly string[] Prefixes =
        {
            "", "http://www.", "https://www.", "http://", "https://", "tel:", "mailto:", "ftp://anonymous:anonymous@",
            "ftp://ftp.", "ftps://", "sftp://", "smb://", "nfs://", "ftp://", "dav://", "news:", "telnet://", "imap:",
            "rtsp://", "urn:", "pop:", "sip:", "sips:", "tftp:", "btspp://", "btl2cap://", "btgoep://", "tcpobex://",
            "irdaobex://", "file://", "urn:epc:id:", "urn:epc:tag:", "urn:epc:pat:", "urn:epc:raw:", "urn:epc:", "urn:nfc:"
        };

        public NdefUriRecord() : base(TypeNameFormatType.NfcRtd, UriType)
        {
            Payload = new byte[] { 0 };
        }

        public NdefUriRecord(NdefRecord other) : base(other)
        {
        }

        public string Uri
        {
            get
            {
                var prefix = Payload[0] < Prefixes.Length ? Prefixes[Payload[0]] : string.Empty;
                return prefix + Encoding.UTF8.GetString(Payload, 1, Payload.Length - 1);
            }
            set
            {
                value = value ?? string.Empty;
                var code = Enumerable.Range(1, Prefixes.Length - 1)
                    .Where(i => value.StartsWith(Prefixes[i], StringComparison.Ordinal))
                    .OrderByDescending(i => Prefixes[i].Length)
                    .FirstOrDefault();
                Payload = new[] { (byte)code }.Concat(Encoding.UTF8.GetBytes(value.Substring(Prefixes[code].Length))).ToArray();
            }
        }
    }
}
