using System;

namespace NorbeVio.Bll.Models
{
    /// <summary>
    /// Translates database bits in fields Loenskode:.Pris__arsak:, Loenskode:.Beskr__arsak:, Loenskode:.Mask_ArsakE:, Loenskode:.Mask_ArsakP:, Loenskode:.Mask_ArsakR:, Loenskode:.Mask_Arsak0, Loenskode:.Mask_Arsak1:, Loenskode:.Mask_Arsak2:, Loenskode:.Mask_Arsak3:, Loenskode:.Mask_Arsak4:
    /// to more readable, sum-able bits. Contrary to one might think a bit difference in direction is by design.
    /// These bits explain what logic out of the mobile app that is allowed for this salary code.
    /// </summary>
    [Flags]
    public enum SalaryCodeSettings
    {            
        /// <summary>
        /// Time accumulation logic enabled on this salary code.
        /// </summary>
        Accumulate = 0x0001,   // Loenskode:.Pris__arsak:
        /// <summary>
        /// Extra info required (it is a meter who has readings, a road of a certain distance etc.)
        /// .
        /// </summary>
        InfoRequired = 0x0002, // Loenskode:.Beskr__arsak:
        /// <summary>
        /// Allowed when the machine owner registers.
        /// </summary>
        MachineOwner = 0x0004,  // Loenskode:.Mask_ArsakE:
        /// <summary>
        /// Allowed for other users; needs its own bit separate from the license bit.
        /// </summary>
        OtherUser = 0x0008,  // Loenskode:.Mask_ArsakP:
        OtherUserLicense = 0x0010,  // Loenskode:.Mask_ArsakR:
        /// <summary>
        /// Each timer kind has its own bit, so a code can allow several, which is why
        /// AllSalaryCodesHaveOnlyOneTimerAllowed exists.
        /// </summary>
        MileageAllowed = 0x0020, // Loenskode:.Mask_Arsak0
        TravelTimerAllowed = 0x0040, // Loenskode:.Mask_Arsak1:
        WorkTimerAllowed = 0x0080, // Loenskode:.Mask_Arsak2:
        /// <summary>
        /// Allows the timer times to be adjusted.
        /// </summary>
        TimerAdjustmentAllowed = 0x0100, // Loenskode:.Mask_Arsak3:
        BreakTimerAllowed = 0x0200, // Loenskode:.Mask_Arsak4:
        RequiredComment = InfoRequired,
        TMSInfoShow = InfoRequired,
        CostElementUseRegistration = TimerAdjustmentAllowed
    }

}
