/*
 * Bit flags for settings kept in one integer, combined with | and tested with & or HasFlag. Each
 * name owns one bit from 1 to 0x1000000, and 0x400 has no name. Flag256 and CheckLogIn are
 * aliases, so setting either one sets the bit of AutoSyncMultipleEquipmentEdit or of
 * AutoSyncIsForcefullyLoggedOutCheck.
 */
namespace NorbeVio.Dal.Enums
{
    using System;

    [Flags]
    public enum AutoSyncInnstillinger
    {
        /// <summary>
        /// Zero means no bit is set, so HasFlag(None) is true for every value.
        /// </summary>
        None = 0,
        AutoSyncAskFirst = 1,
        AutoSyncAfterPurchaseOrder = 2,
        AutoSyncOrderFinished = 4,
        AutoSyncActivateOrder = 8,
        AutoSyncTaskStatusChanged = 16,
        AutoSyncTravelTimer = 32,
        AutoSyncIsForcefullyLoggedOutCheck = 64,
        AutoSyncPlannedDates = 128,
        AutoSyncMultipleEquipmentEdit = 256,
        AutoSyncHCLicenseDecidingChecklist = 512,
        Flag256 = AutoSyncMultipleEquipmentEdit,
        OrdreGjelder_Arbeider = 0x800,
        ResetResourcePlannerWorkdayToOriginalWorkday = 0x1000,
        SyncMark = 0x2000,
        notUpdateOrderDeviceProjectCalendarOnRegisterComplete = 0x4000,
        TaskTimerStatus = 0x8000,
        ForceNfcChange = 0x10000,
        HoursCalculation = 0x20000,
        CorrectDateForOrderOperationStatus = 0x40000,
        App = 0x80000,
        Ordre = 0x100000,
        ShowAddEquipmentButtonOnEquipmentListInSelectionModeInDetails = 0x200000,
        CheckLogIn = AutoSyncIsForcefullyLoggedOutCheck,
        InnskrevetStartDato = 0x400000,
        NoShowAllInstallationForCustomer = 0x800000,
        SyncOrderOnSignature = 0x1000000
    }
}
