/*
 * Maps an item row with quantities, prices and supplier data to a SQLite table through sqlite-net
 * attributes. The constructor runs SetDefaultValuesWhenNull, so all seven string columns start as
 * empty strings, while numeric columns start at zero. The row's own key is IdBestillingVare, which
 * SQLite assigns. IdBestilling is an ordinary, non-unique column, so many rows can share one
 * value.
 */
namespace NorbeVio.Dal.Models
{
    using System;

    using Dal.Interfaces.Base;

    using SQLite;

    public class BestillingVare : ISetDefaultValuesWhenNull
    {
        #region Constructors

        public BestillingVare()
        {
            SetDefaultValuesWhenNull();
        }

        #endregion

        /// <summary>
        /// Only strings are touched here. Numeric and Boolean properties keep their defaults, and
        /// non-null strings are left unchanged.
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            if (VareNummer == null) VareNummer = string.Empty;
            if (Beskrivelse == null) Beskrivelse = string.Empty;
            if (Enhet == null) Enhet = string.Empty;
            if (VareNummer2 == null) VareNummer2 = string.Empty;
            if (VareGruppe == null) VareGruppe = string.Empty;
            if (URL == null) URL = string.Empty;
            if (OriginalVareNummer == null) OriginalVareNummer = string.Empty;
        }

        public Int32 IdBestilling { get; set; }
        [MaxLength(255)]
        public String VareNummer { get; set; }
        public Int32 FR_Grossist { get; set; }
        [MaxLength(110)]
        public String Beskrivelse { get; set; }
        [MaxLength(4)]
        public String Enhet { get; set; }
        public Double Pris { get; set; }
        public Double MVASats { get; set; }
        public Double Antall { get; set; }
        public Int32 Mottatt { get; set; }
        public Double AntallBruk { get; set; }
        public Int32 Lagersted { get; set; }
        public Double RestAntall { get; set; }
        public Double BestillingsEnhet { get; set; }
        [MaxLength(50)]
        public String VareNummer2 { get; set; }
        [MaxLength(50)]
        public String VareGruppe { get; set; }
        public Double KostPris { get; set; }
        [MaxLength(255)]
        public String URL { get; set; }
        public Int32 LinjeNummer { get; set; }
        public Double AntallPakkseddel { get; set; }
        [MaxLength(50)]
        public String OriginalVareNummer { get; set; }
        public Boolean ItemAlreadyOnOrder { get; set; }

        #region extended

        /// <summary>
        /// With AutoIncrement, sqlite-net leaves this column out of the insert and SQLite assigns
        /// the next id. sqlite-net then writes that id back to the object after Insert.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public Int32 IdBestillingVare { get; set; }

        #endregion
    }
}
