using System;

namespace NorbeVio.Dal.Models
{
    /// <summary>
    /// Salary code options represented by 10-bit vector of flags
    /// </summary>
    [Flags]
    public enum SalaryCodeOptions
    {
        /// <summary>
        /// Akkumuleres the group of holidays?
        /// </summary>
        Akkumuleres = 1 << 0,

        /// <summary>
        /// Need additional info about the holidays
        /// </summary>
        InfoKreves = 1 << 1,

        /// <summary>
        /// Forbid holidays to overlap the holidays of the same group
        /// </summary>
        Maskineier = 1 << 2,

        /// <summary>
        /// Forbid holidays to overlap the holidays of the other groups
        /// </summary>
        Annenbruker = 1 << 3,

        /// <summary>
        /// Prevent holidays from overlapping the specific licence type holidays 
        /// </summary>
        AnnenBrukerLisens = 1 << 4,

        /// <summary>
        /// Shows whether the group allows registration of the mileage
        /// </summary>
        MileageAllowed = 1 << 5,

        /// <summary>
        /// Shows whether the group allows registration of the travel time
        /// </summary>
        TravelTimerAllowed = 1 << 6,

        /// <summary>
        /// Shows whether the group allows registration of the work time
        /// </summary>
        WorkTimerAllowed = 1 << 7,

        /// <summary>
        /// Shows whether the group allows registration of the timer adjustment
        /// </summary>
        TimerAdjustmentAllowed = 1 << 8,

        /// <summary>
        /// Shows whether the group allows registration of the break time
        /// </summary>
        BreakTimerAllowed = 1 << 9
    }
}
