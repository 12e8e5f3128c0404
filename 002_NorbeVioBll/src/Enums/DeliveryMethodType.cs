/*
 * Three delivery methods, numbered 0 to 2 in declaration order.
 */
namespace NorbeVio.Bll.Enums
{
    public enum DeliveryMethodType
    {
        WillBeSent,
        WillBeCollected,
        Courier
    }
}
