/*
 * Three transport codes numbered 0 to 2, in the same order as the web service's TransportCodes
 * enum, so int casts between the two line up.
 */
namespace NorbeVio.Bll.Enums
{
    public enum TransportCode
    {
        Send,
        Fetch,
        Courier
    }
}
