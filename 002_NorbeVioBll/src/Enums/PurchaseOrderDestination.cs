/*
 * Purchase order destinations, numbered 0 to 2.
 */
namespace NorbeVio.Bll.Enums
{
    public enum PurchaseOrderDestination
    {
        PurchasedToOrder,
        PurchasedToOwnStore,
        PurchasedToDepartmentStore
    }
}
