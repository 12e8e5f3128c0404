/*
 * License bits combined in one integer. Bits 0x2 and 0x8 have no name.
 */
namespace NorbeVio.Dal.Enums
{
    using System;

    [Flags]
    public enum LicenseInfo
    {
        LicenseStore = 0x1,
        LicenseMap = 0x4,
        LicenseTms = 0x10,
        LicenseService = 0x20,
        LicenseMultiHoursCosts = 0x40,
        LicenseCircuitList = 0x80,
        LicenseGuardSystems = 0x100,
        LicenseHoursAndCostsClient = 0x200,
        LicenseHoursAndCostsIncludeChecklists = 0x400,
        /// <summary>
        /// These four aliases reuse LicenseTms (0x10), so they all test the same bit. Pro and
        /// ModuleLisensOrderEquipment likewise reuse LicenseService.
        /// </summary>
        EmployeeCanRegisterWorkdayStarted = LicenseTms,
        TimeTrackingTMS = LicenseTms,
        computerandcontinousclock = LicenseTms,
        Tid = LicenseTms,
        Pro = LicenseService,
        ModuleLisensOrderEquipment = LicenseService,
        CircuitList = LicenseCircuitList
    }
}
