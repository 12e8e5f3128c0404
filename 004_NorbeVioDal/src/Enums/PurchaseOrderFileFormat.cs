/*
 * Purchase order file formats stored as 0 to 23, with no name for 2. Every member has an explicit
 * number, so reordering the lines does not change any stored value.
 */
namespace NorbeVio.Dal.Enums
{
    public enum PurchaseOrderFileFormat
    {
        Unknown = 0,
        EfoNelfo11 = 1,
        EfoNelfo30 = 3,
        Elgros = 4,
        OtraLink = 5,
        EfoNelfo40 = 6,
        VvsXml = 7,
        EfoNelfo40Xml = 8,
        EDIFACT = 9,
        SolarWEB = 10,
        BrodreneDahlWEB = 11,
        OnninenNoWEB = 12,
        OnninenSeWEB = 13,
        BerggardAmundsenWEB = 14,
        FennorixWEB = 15,
        EfoNelfo50 = 16,
        Handyman = 17,
        OtraWEB = 18,
        AhlsellWEB = 19,
        Order = 20,
        Cumulative = 21,
        UtetFileCsv = 22,
        EBYGGnO = 23,
    }
}
