/*
 * Builds the send-only first message of a sync session: a 60-byte fixed block of client settings
 * and string offsets, followed by the encoded OEM info, AnsattGuid, InstallasjonsGuid, IMEI and
 * password. The constructor fills the platform and OS fields from Xamarin.Forms services and the
 * shared preferences. PrepareForWritingAndCalculateSize encodes the strings, and Write derives the
 * offsets from those byte counts, so preparation must come first.
 */
using System;
using System.IO;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.Services.Device;
using Device = Xamarin.Forms.Device;
using DependencyService = Xamarin.Forms.DependencyService;
using DependencyFetchTarget = Xamarin.Forms.DependencyFetchTarget;

namespace NorbeVio.Sync.BufferObjects {
    public class InitialMessage : BufferedObjectBase {
        public class Constants {
            public const int Version = 102;

            public const int ConnectionType = 7009501;

            public const int OsVersionUnknown = 955; // C_OSTYPEUNKNOWNDEVICE
            public const int OsVersionAndroid = 959; // C_OSTYPEANDROID
            public const int OsVersionIOS = 960; // C_OSTYPEIPHONE
            public const int OsVersionUWP = 961;

            public const int ScreenSizeX = 320;
            public const int ScreenSizeY = 480;
            public const int ProcessorType = 0;
            public const int SizeOfInitialMessage = 60;
        }

        public int Version { get; set; }
		public int ConnectionType { get; set; }
		public long InstallasjonIdFileTime { get; set; }
        public int ProcessorType { get; set; }
        public int OsVersion { get; set; }
        public int ScreenSizeX { get; set; }
        public int ScreenSizeY { get; set; }
        public int BPpc2002 { get; set; }
        public int IdKl { get; set; }

        public string OemInfo { get; set; }
        public string AnsattGuid { get; set; }
        public string InstallasjonsGuid { get; set; }
        public string Imei { get; set; }
        public string Password { get; set; }

        byte[] _oemInfoBytes;
        byte[] _ansGuidBytes;
        byte[] _instGuidBytes;
        byte[] _imeiBytes;
        byte[] _lastPassBytes;

        /// <summary>
        /// The short constructor uses the Constants defaults and an empty IMEI.
        /// </summary>
        public InitialMessage(ISharedPreferences sharedPreferences, long installasjonIdFileTime, int idKl, string ansatteGuid, string instalasjonsGuid, string password) :
            this(sharedPreferences, InitialMessage.Constants.Version, InitialMessage.Constants.ConnectionType, InitialMessage.Constants.ProcessorType, InitialMessage.Constants.ScreenSizeX, InitialMessage.Constants.ScreenSizeY, string.Empty, installasjonIdFileTime, idKl, ansatteGuid, instalasjonsGuid, password) {
        }

        public InitialMessage(ISharedPreferences sharedPreferences, int version, int connectionType, int processorType, int screenX, int screenY, string imei,
			long installasjonIdFileTime, int idKl, string ansatteGuid, string instalasjonsGuid, string password) {

            Version = version;
            // When the preferences force a full sync after a database upgrade, the connection type
            // is sent negated, so 7009501 becomes -7009501.
            if (sharedPreferences.DbUpgradeForceSyncAllData)
            {
                connectionType = -connectionType;
            }
            ConnectionType = connectionType;

            ProcessorType = processorType;
            // Platforms other than Android, iOS and UWP report the unknown OS code.
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    OsVersion = InitialMessage.Constants.OsVersionAndroid;
                    break;
                case Device.iOS:
                    OsVersion = InitialMessage.Constants.OsVersionIOS;
                    break;
                case Device.UWP:
                    OsVersion = InitialMessage.Constants.OsVersionUWP;
                    break;
                default:
                    OsVersion = InitialMessage.Constants.OsVersionUnknown;
                    break;
            }

            ScreenSizeX = screenX;
            ScreenSizeY = screenY;
            // IVersionProvider must be registered with DependencyService before construction,
            // because OsInfo is read from the returned instance.
            var iver = DependencyService.Get<IVersionProvider>(DependencyFetchTarget.GlobalInstance);
            OemInfo = iver.OsInfo;
            Imei = imei;

			InstallasjonIdFileTime = installasjonIdFileTime;
            IdKl = idKl;
            AnsattGuid = ansatteGuid;
            InstallasjonsGuid = instalasjonsGuid;
            Password = password;
        }

		public override int ConstantSize {
			get { return 0; }
		}

		public override int PrepareForWritingAndCalculateSize() {
            _oemInfoBytes = Helper.StringToByteArray(OemInfo ?? string.Empty);
            _ansGuidBytes = Helper.StringToByteArray(AnsattGuid??string.Empty);
            _instGuidBytes = Helper.StringToByteArray(InstallasjonsGuid??string.Empty);
            _imeiBytes = Helper.StringToByteArray(Imei??string.Empty);
            _lastPassBytes = Helper.StringToByteArray(Password);

            // Example: string sizes of 10, 36, 36, 4 and 8 bytes give 60 + 94 = 154.
            return InitialMessage.Constants.SizeOfInitialMessage + _oemInfoBytes.Length + _ansGuidBytes.Length + _instGuidBytes.Length + _imeiBytes.Length + _lastPassBytes.Length;
        }

		public override int Write(BinaryWriter bw) {
            // The fixed block starts with eight Int32 fields and the Int64 file time, 40 bytes in
            // all, and five Int32 offsets bring it to 60.
            bw.Write(Version);
            bw.Write(ConnectionType);
            bw.Write(InstallasjonIdFileTime);
            bw.Write(ProcessorType);
            bw.Write(OsVersion);
            bw.Write(ScreenSizeX);
            bw.Write(ScreenSizeY);
            // The literal 1 is written in the slot where BPpc2002 would go, and the property
            // itself is not sent.
            bw.Write(1); // OLDPPC2002
            bw.Write(IdKl);

            // Offsets count from the message start. The first points to the password, which
            // follows all the other strings, and the next four point to OEM info, AnsattGuid,
            // InstallasjonsGuid and IMEI. With the example sizes these are 146, 60, 70, 106 and
            // 142.
            bw.Write(InitialMessage.Constants.SizeOfInitialMessage + _oemInfoBytes.Length + _ansGuidBytes.Length + _instGuidBytes.Length + _imeiBytes.Length);
            bw.Write(InitialMessage.Constants.SizeOfInitialMessage);
            bw.Write(InitialMessage.Constants.SizeOfInitialMessage + _oemInfoBytes.Length);
            bw.Write(InitialMessage.Constants.SizeOfInitialMessage + _oemInfoBytes.Length + _ansGuidBytes.Length);
            bw.Write(InitialMessage.Constants.SizeOfInitialMessage + _oemInfoBytes.Length + _ansGuidBytes.Length + _instGuidBytes.Length);

            // The string bytes follow in the same order the offsets describe: OEM info,
            // AnsattGuid, InstallasjonsGuid, IMEI, password.
            bw.Write(_oemInfoBytes);
            bw.Write(_ansGuidBytes);
            bw.Write(_instGuidBytes);
            bw.Write(_imeiBytes);
            bw.Write(_lastPassBytes);

            return InitialMessage.Constants.SizeOfInitialMessage + _oemInfoBytes.Length + _ansGuidBytes.Length + _instGuidBytes.Length + _imeiBytes.Length + _lastPassBytes.Length;
        }

		public override void Read(BinaryReader br) {
            throw new NotSupportedException();
        }
	}
}
