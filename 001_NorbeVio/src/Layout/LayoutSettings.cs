/*
 * Decides whether the tablet layout applies from the stored LayoutMode preference: a forced Tablet
 * or Phone mode wins, and auto-detect compares the device idiom to Phone. The idiom is read on the
 * main thread once, on first use, and then cached.
 */
using System;
using Plugin.DeviceInfo;
using Plugin.DeviceInfo.Abstractions;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.Helpers;

namespace NorbeVio.Layout
{
    public class LayoutSettings
    {
        private readonly ISharedPreferences _sharedPreferences;

        /// <summary>
        /// Result blocks the calling thread until the main thread returns the idiom.
        /// </summary>
        private readonly Lazy<Idiom> _deviceIdiomLazy = new Lazy<Idiom>(() => ThreadHelper.BeginInvokeOnMainThread(() => CrossDeviceInfo.Current.Idiom).Result);

        public LayoutSettings(ISharedPreferences sharedPreferences)
        {
            _sharedPreferences = sharedPreferences;
        }

        public bool IsTabletModeEnabled
        {
            get
            {
                switch (_sharedPreferences.LayoutMode)
                {
                    case LayoutMode.AutoDetect:
                        // Any idiom other than Phone, such as tablet or desktop, enables tablet
                        // mode.
                        return DeviceIdiom != Idiom.Phone;
                    case LayoutMode.Tablet:
                        return true;
                    case LayoutMode.Phone:
                    default:
                        return false;
                }
            }
        }

        public Idiom DeviceIdiom => _deviceIdiomLazy.Value;
    }
}
