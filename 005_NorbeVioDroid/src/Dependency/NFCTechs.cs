/*
 * Collects the fully qualified Android NFC tag-technology class names as string constants. Code
 * can compare them against the technology list a discovered tag reports without repeating the
 * literals.
 */
namespace NorbeVio.Droid.Dependency
{
    public sealed class NFCTechs
    {
        public const string IsoDep = "android.nfc.tech.IsoDep";
        public const string NfcA = "android.nfc.tech.NfcA";
        public const string NfcB = "android.nfc.tech.NfcB";
        public const string NfcF = "android.nfc.tech.NfcF";
        public const string NfcV = "android.nfc.tech.NfcV";
        public const string Ndef = "android.nfc.tech.Ndef";
        public const string NdefFormatable = "android.nfc.tech.NdefFormatable";
        public const string MifareClassic = "android.nfc.tech.MifareClassic";
        public const string MifareUltralight = "android.nfc.tech.MifareUltralight";
    }
}
