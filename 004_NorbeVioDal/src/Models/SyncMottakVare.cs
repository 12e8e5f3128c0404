/*
 * Holds one item line for sqlite-net in a table named after the class. It has its own
 * auto-increment key ID_SyncMottakVare and a separate, non-key IdBestilling value. The constructor
 * calls SetDefaultValuesWhenNull, so all seven string properties start as empty strings, while the
 * numeric and bool properties start at zero and false.
 */
using NorbeVio.Dal.Interfaces.Base;

namespace NorbeVio.Dal.Models
{
    public class SyncMottakVare : ISetDefaultValuesWhenNull
    {
        #region Constructors

        public SyncMottakVare()
        {
            SetDefaultValuesWhenNull();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Only null properties are changed, so a repeat call after sqlite-net has filled the
        /// object keeps the loaded text.
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            if (VareNummer == null)
            {
                VareNummer = string.Empty;
            }
            if (Beskrivelse == null)
            {
                Beskrivelse = string.Empty;
            }
            if (Enhet == null)
            {
                Enhet = string.Empty;
            }
            if (VareNummer2 == null)
            {
                VareNummer2 = string.Empty;
            }
            if (VareGruppe == null)
            {
                VareGruppe = string.Empty;
            }
            if (URL == null)
            {
                URL = string.Empty;
            }
            if (OriginalVareNummer == null)
            {
                OriginalVareNummer = string.Empty;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// This is not a key, so nothing here stops several rows from sharing the same
        /// IdBestilling. Only ID_SyncMottakVare is marked primary.
        /// </summary>
        public int IdBestilling { get; set; }

        /// <summary>
        /// Leave this at 0 when inserting. sqlite-net assigns the next number and writes it back
        /// into this property after the insert.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int ID_SyncMottakVare { get; set; }

        [SQLite.MaxLength(255)]
        public string VareNummer { get; set; }

        public int FR_Grossist { get; set; }

        [SQLite.MaxLength(110)]
        public string Beskrivelse { get; set; }

        [SQLite.MaxLength(4)]
        public string Enhet { get; set; }

        public double Pris { get; set; }

        public double MVASats { get; set; }

        public double Antall { get; set; }

        public int Mottatt { get; set; }

        public double AntallBruk { get; set; }

        public int Lagersted { get; set; }

        public double RestAntall { get; set; }

        public double BestillingsEnhet { get; set; }

        [SQLite.MaxLength(50)]
        public string VareNummer2 { get; set; }

        [SQLite.MaxLength(50)]
        public string VareGruppe { get; set; }

        public double KostPris { get; set; }

        [SQLite.MaxLength(255)]
        public string URL { get; set; }

        public int LinjeNummer { get; set; }

        public double AntallPakkseddel { get; set; }

        /// <summary>
        /// Declared with a length of 50, matching VareNummer2 and VareGruppe in this class rather
        /// than the 255 of VareNummer. Like the other strings, it defaults to empty.
        /// </summary>
        [SQLite.MaxLength(50)]
        public string OriginalVareNummer { get; set; }

        /// <summary>
        /// A plain bool with no default logic, so it stays false until something sets it.
        /// </summary>
        public bool ItemAlreadyOnOrder { get; set; }
        #endregion
    }
}
