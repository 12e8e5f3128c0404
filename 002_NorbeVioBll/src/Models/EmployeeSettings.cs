using System;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Models
{
    /// <summary>
    /// Translates database bits in fields Ansatt.:SMSProsjektleder, Ansatt.:MayFR_Timing, Ansatt.:MayFR_Lisens and Varehus.:VisPerAnsatt to more readable, sum-able bits.
    /// Contrary to one might think a bit difference in direction is by design.
    /// These bits explain what logic out of the mobile app that is allowed for this employee.
    /// </summary>
    [Flags]
    public enum EmployeeSettings
    {
        /// <summary>
        /// This employee may be ProjectLeader.
        /// </summary>
        ProjectLeader = 0x0001, // Ansatt.:SMSProsjektleder
        /// <summary>
        /// Logic allowing time registration on this employee.
        /// </summary>
        TimeAllowed = 0x0002,   // Ansatt.:MayFR_Timing
        /// <summary>
        /// License to do timing is on the account assigned to this employee.
        /// </summary>
        TimeAllowedLicense = 0x0004,    // Ansatt.:MayFR_Lisens
        /// <summary>
        /// Stock use is allowed.
        /// </summary>
        OwnStore = 0x0008,   // Varehus.:VisPerAnsatt
        /// <summary>
        /// License for the phone version of this app is on the account assigned to this employee.
        /// </summary>
        PhoneEdition = 0x0010,  // Ansatt.:TelVersjon
        /// <summary>
        /// The values are single bits, so they can be combined, such as 0x0001 | 0x0002 = 0x0003;
        /// new values need a free power of two.
        /// </summary>
        AllDepartments = 0x0020,
        /// <summary>
        /// License1 and License2 take separate bits, so both can be set at once.
        /// </summary>
        License1 = 0x0040,
        License2 = 0x0080
    }

}
