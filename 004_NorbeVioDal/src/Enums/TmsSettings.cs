/*
 * Time tracking settings as bit flags, one bit each from 1 to 262144 with none skipped. The later
 * names alias earlier bits, so pairs such as GPS and StartDayGps test the same bit. ExactMinutes,
 * SecondsInTimes and UseSeconds also share one bit.
 */
namespace NorbeVio.Dal.Enums
{
    using System;

    [Flags]
    public enum TmsSettings
    {
        On = 1,
        AllowManualAdjustments = 2,
        UseSeconds = 4,
        StartDayPassword = 8,
        StartDayGps = 16,
        StartDayGpsUseLastPosition = 32,
        StartDayOdometer = 64,
        EndDayPassword = 128,
        EndDayGps = 256,
        EndDayGpsUseLastPosition = 512,
        EndDayOdometer = 1024,
        StartWorkGps = 2048,
        StartWorkGpsUseLastPosition = 4096,
        StartTravelGps = 8192,
        StartTravelGpsUseLastPosition = 16384,
        StartBreakGps = 32768,
        StartBreakGpsUseLastPosition = 65536,
        OrderWorkTimerRequired = 131072,
        TmsAndContinuousTimersInUse = On,
        TimestampAllow = AllowManualAdjustments,
        SecondsInTimes = UseSeconds,
        ExactMinutes = UseSeconds,
        PasswordIsRequiredForStartDay = StartDayPassword,
        GPS = StartDayGps,
        StartStopReq = StartWorkGps,
        StartStopBtn = StartWorkGpsUseLastPosition,
        RestTimerStopReq = StartTravelGps,
        RestTimerStopBtn = StartTravelGpsUseLastPosition,
        BreakStopReq = StartBreakGps,
        BreakStopBtn = StartBreakGpsUseLastPosition,
        /// <summary>
        /// TimestampLock is a new bit (0x40000), not an alias, even though it follows the aliases.
        /// </summary>
        TimestampLock = 262144,
    }
}
