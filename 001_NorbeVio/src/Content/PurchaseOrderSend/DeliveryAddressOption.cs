/*
 * Sources a purchase order delivery address can come from, numbered 0 to 4.
 */
namespace NorbeVio.Content.PurchaseOrderSend
{
    public enum DeliveryAddressOption
    {
        ProjectAgreement = 0,
        OrderWorkLocation = 1,
        WholesalersStore = 2,
        LastUsed = 3,
        Other = 4
    }
}
