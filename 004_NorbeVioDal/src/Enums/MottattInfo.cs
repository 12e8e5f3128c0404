/*
 * Receipt states stored as 0 to 4. IkkeMottatt (0) is the default.
 */
namespace NorbeVio.Dal.Enums
{
    public enum MottattInfo
    {
        IkkeMottatt = 0,
        Mottatt = 1,
        DelvisMottatt = 2,
        AllReceived = 3,
        NeitherSendtNorMottatt = 4
    }
}
