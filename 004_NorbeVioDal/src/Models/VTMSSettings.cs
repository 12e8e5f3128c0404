/*
 * Switches read as bools from TMSSettingsView: whether the settings are on, and whether manual
 * adjustments and seconds are used. For start and end of day and for starting work, travel and
 * breaks, they say whether GPS is taken and whether the last position is used instead. Only start
 * and end of day have odometer switches, and only start of day has a password switch.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("TMSSettingsView")]
    [SkipInit]
    public class VTMSSettings
    {
        public bool TMSSettingsOn { get; set; }
        public bool AllowManualAdjustments { get; set; }
        public bool UseSeconds { get; set; }
        public bool StartDayPassword { get; set; }
        public bool StartDayGPS { get; set; }
        public bool StartDayGPSUseLastPosition { get; set; }
        public bool StartDayOdometer { get; set; }
        public bool EndDayGPS { get; set; }
        public bool EndDayGPSUseLastPosition { get; set; }
        public bool EndDayOdometer { get; set; }
        public bool StartWorkGPS { get; set; }
        public bool StartWorkGPSUseLastPosition { get; set; }
        public bool StartTravelGPS { get; set; }
        public bool StartTravelGPSUseLastPosition { get; set; }
        public bool StartBreakGPS { get; set; }
        public bool StartBreakGPSUseLastPosition { get; set; }
        public bool OrderWorkTimerRequiredS { get; set; }
    }
}
