/*
 * Maps a sqlite-net row pairing FR_Kategori with FR_Lager, keyed by ID_LagerKategori, which
 * callers supply.
 */
using SQLite;

namespace NorbeVio.Dal.Models
{
    public class LagerKategori
    {
        [PrimaryKey]
        public int ID_LagerKategori { get; set; }

        public int FR_Kategori { get; set; }

        public int FR_Lager { get; set; }
    }
}
