/*
 * Rights and settings as bit flags in one integer. Each name owns one bit, from 1 (HPCStock) to
 * 0x8000000 with no gaps, so a new right takes 0x10000000. MultipleAdressLines reuses
 * UseAddress34's bit 131072 and is the only alias.
 */
namespace NorbeVio.Dal.Enums
{
    using System;

    [Flags]
    public enum SettingsRights
    {
        HPCStock = 1,
        HPCStockWarning = 2,
        HPCHoursAndCost = 4,
        HPCHoursAndCostWarning = 8,
        HPCOrder = 16,
        HPCDispacthToWholesaler = 32,
        HPCConnectToOrders = 64,
        UpdateStock = 128,
        CustomerPrice = 256,
        SignatureRequired = 512,
        HPCHoursAndCostLicense = 1024,
        CustomerSignatureLocked = 2048,
        ChngeAllChecklist = 4096,
        ExitWithoutChecklist = 8192,
        OrderSignatureRequired = 16384,
        SocketScannerEnabled = 32768,
        ResourcePlannerLicence = 65536,
        UseAddress34 = 131072,
        AllowSetOrderToFree = 262144,
        AllowNewOrderWithKnownIDUndefined = 524288,
        PurchaseToCompanyStore = 1048576,
        HPC_INTERNETT = 0x200000,
        Hours = 0x400000,
        KalenderAllowOnlyViewWhenAssigned = 0x800000,
        Lisenser = 0x1000000,
        Ressursplan = 0x2000000,
        RessursplanleggerAvailable = 0x4000000,
        MultipleAdressLines = UseAddress34,
        /// <summary>
        /// Despite its name, None_showInCalendar is a set bit, not zero. No member has the value 0.
        /// </summary>
        None_showInCalendar = 0x8000000
    }
}
