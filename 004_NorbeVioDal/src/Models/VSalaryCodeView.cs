/*
 * LonnsArt row extended with its category name and six bool flags, read from SalaryCodeView. The
 * base class's properties are mapped alongside these.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("SalaryCodeView")]
    [SkipInit]
    public class VSalaryCodeView : LonnsArt
    {
        public string CategoryName { get; set; }
        public bool MileageAllowed { get; set; }
        public bool TravelTimerAllowed { get; set; }
        public bool WorkTimerAllowed { get; set; }
        public bool BreakTimerAllowed { get; set; }
        public bool OtherUserLicense { get; set; }
        public bool MachineOwner { get; set; }
    }
}
