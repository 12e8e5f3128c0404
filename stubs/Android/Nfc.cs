// Stand-in for the Android part of Poz1.NFCForms (CustomNfcForms): reads the NDEF message of the tag an NFC intent
// carries and raises NewTag; WriteTag writes a message to the tag being handled.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Host;
using Android.Nfc;
using NdefLibrary.Ndef;
using Poz1.NFCForms.Abstract;

namespace Poz1.NFCForms
{
    public class CustomNfcForms : INfcForms
    {
        private Tag _currentTag;

        public event EventHandler<NfcFormsTag> NewTag;

        public void OnNewIntent(object sender, Intent intent)
        {
            var tag = (Tag)intent.GetParcelableExtra(NfcAdapter.ExtraTag);
            _currentTag = tag;
            try
            {
                NewTag?.Invoke(sender, new NfcFormsTag { NdefMessage = Read(tag.NdefMessage) });
            }
            finally
            {
                _currentTag = null;
            }
        }

        public void WriteTag(NdefMessage message)
        {
            var tag = _currentTag ?? throw new IOException("No NFC tag in range.");
            // The encoded bytes only replace the Tag object's NdefMessage in memory, and the
            // records are then logged. Nothing checks tag capacity or write protection, which can
            // make a write to a physical tag fail.
            tag.NdefMessage = Write(message);
            Phone.Log("NFC tag written: " + string.Join(", ", Enumerable.Range(0, message.Count).Select(r => message[r].Type?.SequenceEqual(new[] { (byte)'U' }) == true
                ? new NdefUriRecord(message[r]).Uri : message[r].Type?.SequenceEqual(new[] { (byte)'T' }) == true ? new NdefTextRecord(message[r]).Text : message[r].Payload?.Length + " bytes")));
        }

        /// <summary>Splits an NDEF message into its records (short or long, with or without an id).</summary>
        private static NdefMessage Read(byte[] data)
        {
            var message = new NdefMessage();
            var i = 0;
            while (data != null && i < data.Length)
            {
                var header = data[i++];
                var typeLength = data[i++];
                int payloadLength;
                if ((header & 0x10) != 0)
                {
                    payloadLength = data[i++];
                }
                else
                {
                    payloadLength = data[i] << 24 | data[i + 1] << 16 | data[i + 2] << 8 | data[i + 3];
                    i += 4;
                }
                var idLength = (header & 0x08) != 0 ? data[i++] : 0;
                var type = data.Skip(i).Take(typeLength).ToArray();
                i += typeLength + idLength;
                var payload = data.Skip(i).Take(payloadLength).ToArray();
                i += payloadLength;
                message.Add(new NdefRecord((NdefRecord.TypeNameFormatType)(header & 0x07), type) { Payload = payload });
                if ((header & 0x40) != 0)
                {
                    break;
                }
            }
            return message;
        }

        private static byte[] Write(NdefMessage message)
        {
            var bytes = new List<byte>();
            for (var r = 0; r < message.Count; r++)
            {
                var record = message[r];
                var payload = record.Payload ?? new byte[0];
                var type = record.Type ?? new byte[0];
                var shortRecord = payload.Length < 256;
                bytes.Add((byte)((r == 0 ? 0x80 : 0) | (r == message.Count - 1 ? 0x40 : 0) | (shortRecord ? 0x10 : 0) | ((int)record.TypeNameFormat & 0x07)));
                bytes.Add((byte)type.Length);
                if (shortRecord)
                {
                    bytes.Add((byte)payload.Length);
                }
                else
                {
                    bytes.AddRange(new[] { (byte)(payload.Length >> 24), (byte)(payload.Length >> 16), (byte)(payload.Length >> 8), (byte)payload.Length });
                }
                bytes.AddRange(type);
                bytes.AddRange(payload);
            }
            return bytes.ToArray();
        }
    }
}
