// Stand-in for Poz1.NFCForms (the cross-platform NFC plug-in), shared part: the members the UI (001) calls.
// The Android part (CustomNfcForms, fed by the host's NFC intents) lives in stubs/Android.
using System;
using NdefLibrary.Ndef;

namespace Poz1.NFCForms.Abstract
{
    public class NfcFormsTag
    {
        public NdefMessage NdefMessage { get; set; }
    }

    public interface INfcForms
    {
        event EventHandler<NfcFormsTag> NewTag;

        void WriteTag(NdefMessage message);
    }
}
