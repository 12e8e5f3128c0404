/*
 * Order sections as single bits from 1 to 0x800, with ALLE_ORIGINALE as 0. The enum is not marked
 * [Flags], so ToString of a combination returns a number.
 */
namespace NorbeVio.Dal.Enums
{
    public enum Elements
    {
        ALLE_ORIGINALE = 0,
        ORDRE_INFO = 1,
        KUNDE = 2,
        BESKRIVELSE = 4,
        MATERIELL = 8,
        TID = 0x10,
        SLUTTKONTROLL = 0x20,
        MELDING = 0x40,
        DOKUMENTER = 0x80,
        ANLEGG = 0x100,
        SERVICE_TASKS = 0x200,
        INNST_HISTORY = 0x400,
        APPOINTMENTS = 0x800,
    }
}
