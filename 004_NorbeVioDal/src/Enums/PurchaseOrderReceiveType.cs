/*
 * Purchase order receive kinds stored as 0 to 22, with no gaps and no aliases. Every member has an
 * explicit value, so a new member needs 23 or above to keep the stored numbers valid.
 */
namespace NorbeVio.Dal.Enums
{
    public enum PurchaseOrderReceiveType
    {
        PurchaseOrder = 0,
        PackingList = 1,
        ReceptionSyncAddedInOffice = 2,
        ReceptionSyncTakenInOffice = 3,
        ReceptionSyncAddedByOtherPda = 4,
        ReceptionSyncTakenByOtherPda = 5,
        NotReceive = 6,
        ItemsAddedByOtherPda = 7,
        ItemsAddedInOffice = 8,
        ItemsTakenByOtherPda = 9,
        ItemsTakenInOffice = 10,
        Pakkseddel = 11,
        WithoutAttachment = 12,
        All = 13,
        NewPurchaseOrderReceipt = 14,
        OpenPurchaseOrderReceipt = 15,
        WholesalerStoreSendOpenPurchaseOrderReceipt = 16,
        Lagerforflytning = 17,
        Lagersalg = 18,
        LagerflyttingMaterialer = 19,
        LagersalgMaterialer = 20,
        ReceptionInApp = 21,
        ReceptionSyncPda = 22
    }
}
