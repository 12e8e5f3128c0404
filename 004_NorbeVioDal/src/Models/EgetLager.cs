/*
 * Maps a stock item row to SQLite through sqlite-net, holding item data, prices, stock levels and
 * a count state. The constructor runs SetDefaultValuesWhenNull, so the seven string columns start
 * empty. LastUsedDate is an ignored nullable view over the text column DatoSistBrukt. ID_EgetLager
 * is an auto-incremented key.
 */
namespace NorbeVio.Dal.Models
{
    using System;

    using Core;

    using SQLite;

    using Dal.Interfaces.Base;

    public class EgetLager : ISetDefaultValuesWhenNull
    {
        #region Constructors

        public EgetLager()
        {
            SetDefaultValuesWhenNull();
        }

        #endregion

        public void SetDefaultValuesWhenNull()
        {
            if (VareNummer == null) VareNummer = string.Empty;
            if (Beskrivelse == null) Beskrivelse = string.Empty;
            if (Enhet == null) Enhet = string.Empty;
            if (VareNummer2 == null) VareNummer2 = string.Empty;
            if (VareGruppe == null) VareGruppe = string.Empty;
            if (URL == null) URL = string.Empty;
            if (DatoSistBrukt == null) DatoSistBrukt = string.Empty;
        }

        [MaxLength(255)]
        public String VareNummer { get; set; }
        public Int32 FR_Grossist { get; set; }
        [MaxLength(110)]
        public String Beskrivelse { get; set; }
        [MaxLength(4)]
        public String Enhet { get; set; }
        public Double Pris { get; set; }
        public Double MVASats { get; set; }
        /// <summary>
        /// Beholdning can hold fractions, while BeholdningMaks and BeholdningMin can only hold
        /// whole numbers.
        /// </summary>
        public Double Beholdning { get; set; }
        public Int32 BeholdningMaks { get; set; }
        public Int32 BeholdningMin { get; set; }
        public Boolean Lagerstyres { get; set; }
        public Double BestillingsEnhet { get; set; }
        [MaxLength(255)]
        public String VareNummer2 { get; set; }
        [MaxLength(20)]
        public String VareGruppe { get; set; }
        public Double KostPris { get; set; }
        [MaxLength(255)]
        public String URL { get; set; }
        [MaxLength(255)]
        public String DatoSistBrukt { get; set; }
        public Boolean IsCounted { get; set; }
        public Double CountQuantity { get; set; }

        #region Extended

        /// <summary>
        /// Reads go through DateHelper.GetNullableDateTime, so DatoSistBrukt may read back as null.
        /// Writes store the nullable value's GetDbDateTimeString text.
        /// </summary>
        [Ignore]
        public DateTime? LastUsedDate
        {
            get
            {
                return DateHelper.GetNullableDateTime(DatoSistBrukt);
            }
            set
            {
                DatoSistBrukt = value.GetDbDateTimeString();
            }
        }

        /// <summary>
        /// SQLite assigns this key on insert. It is declared last but is still the table key.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public Int32 ID_EgetLager { get; set; }
        
        #endregion
    }
}
