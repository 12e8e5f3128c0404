/*
 * Maps the SyncLagerStatus table for sqlite-net and carries the stock fields of one item together
 * with DatoSistBrukt, which is kept as text. The constructor calls SetDefaultValuesWhenNull, so
 * all seven string properties begin empty instead of null, numbers start at zero and Lagerstyres
 * starts at false. No primary key is declared, so sqlite-net calls that find a row by key have no
 * key to use for this type.
 */
using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    /// <summary>
    /// DAL Object for Synchronization purposes
    /// </summary>
    [Table("SyncLagerStatus")]
    public class SyncLagerStatus : ISetDefaultValuesWhenNull
    {
        #region Constructors
        public SyncLagerStatus()
        {
            //setting all values
            //default values to avoid any null values
            this.SetDefaultValuesWhenNull();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Set default values for each property than is null
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            // Each check only fills a null, so calling this again after sqlite-net has populated
            // the object leaves loaded values intact.
            if (this.VareNummer == null)
            {
                this.VareNummer = string.Empty;
            }
            if (this.Beskrivelse == null)
            {
                this.Beskrivelse = string.Empty;
            }
            if (this.Enhet == null)
            {
                this.Enhet = string.Empty;
            }
            if (this.VareNummer2 == null)
            {
                this.VareNummer2 = string.Empty;
            }
            if (this.VareGruppe == null)
            {
                this.VareGruppe = string.Empty;
            }
            if (this.URL == null)
            {
                this.URL = string.Empty;
            }
            // DatoSistBrukt is a string column rather than a DateTime, so an unset value stays as
            // empty text and not as a default DateTime.
            if (this.DatoSistBrukt == null)
            {
                this.DatoSistBrukt = string.Empty;
            }
        }
        #endregion

        #region Properties

        [MaxLength(255)]
        public string VareNummer { get; set; }

        public int FR_Grossist { get; set; }

        [MaxLength(110)]
        public string Beskrivelse { get; set; }

        [MaxLength(4)]
        public string Enhet { get; set; }

        public double Pris { get; set; }

        public double MVASats { get; set; }

        public double Beholdning { get; set; }

        public int BeholdningMaks { get; set; }

        public int BeholdningMin { get; set; }

        public bool Lagerstyres { get; set; }

        /// <summary>
        /// This is a double here, while SyncLagerEndring declares BestillingsEnhet as int, so
        /// copying from this type into SyncLagerEndring needs an explicit cast.
        /// </summary>
        public double BestillingsEnhet { get; set; }

        /// <summary>
        /// Declared with a length of 20, whereas SyncLagerEndring gives VareNummer2 a length of
        /// 255.
        /// </summary>
        [MaxLength(20)]
        public string VareNummer2 { get; set; }

        [MaxLength(20)]
        public string VareGruppe { get; set; }

        public double KostPris { get; set; }

        [MaxLength(255)]
        public string URL { get; set; }

        [MaxLength(255)]
        public string DatoSistBrukt { get; set; }
        #endregion
    }
}
