/*
 * Reads LagerView rows: LagerNr, a name and back-office id, four boolean flags and an integer
 * EndOfLifeStore; no primary key is declared.
 */
using NorbeVio.Dal.DevTools;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [TableAttribute("LagerView")]
    [SkipInit]
    public class VLager
    {
        public int LagerNr { get; set; }

        public string LagerNavn { get; set; }

        public string IdBaksystem { get; set; }

        public bool VisLager { get; set; }

        public bool TellingTillatt { get; set; }

        public bool VisAntallVedTelling { get; set; }

        public bool IgnorerGrossist { get; set; }

        public int EndOfLifeStore { get; set; }
    }
}
