/*
 * Maps a favourite item row to SQLite through sqlite-net, with item data, prices, a Favoritt flag
 * and a usage counter. The constructor runs SetDefaultValuesWhenNull, so all seven string columns
 * start empty. UpdateDateTime reads and writes the text column Datolagttil through
 * DateHelper.ConvertToSqlDate and ConvertToSqlDateText.
 */
namespace NorbeVio.Dal.Models
{
    using System;

    using Core;

    using Dal.Interfaces.Base;

    using SQLite;

    public class Favorittvare : ISetDefaultValuesWhenNull
    {
        #region Constructors

        public Favorittvare()
        {
            SetDefaultValuesWhenNull();
        }

        #endregion

        public void SetDefaultValuesWhenNull()
        {
            if (Varenummer == null) Varenummer = string.Empty;
            if (Varenummer2 == null) Varenummer2 = string.Empty;
            if (Varegruppe == null) Varegruppe = string.Empty;
            if (Beskrivelse == null) Beskrivelse = string.Empty;
            if (Enhet == null) Enhet = string.Empty;
            if (Datolagttil == null) Datolagttil = string.Empty;
            if (URL == null) URL = string.Empty;
        }

        [MaxLength(255)]
        public String Varenummer { get; set; }
        [MaxLength(255)]
        public String Varenummer2 { get; set; }
        [MaxLength(50)]
        public String Varegruppe { get; set; }
        public Int32 FR_Grossist { get; set; }
        [MaxLength(110)]
        public String Beskrivelse { get; set; }
        /// <summary>
        /// Enhet allows 10 characters here, against 4 for the column of the same name in
        /// BestillingVare and EgetLager.
        /// </summary>
        [MaxLength(10)]
        public String Enhet { get; set; }
        [MaxLength(255)]
        public String Datolagttil { get; set; }
        public Boolean Favoritt { get; set; }
        public Int32 AntallBrukt { get; set; }
        public Double Pris { get; set; }
        public Double KostPris { get; set; }
        public Double BestillingsEnhet { get; set; }
        public Double MVASats { get; set; }
        [MaxLength(255)]
        public String URL { get; set; }
        public Int32 Status { get; set; }

        #region Extended

        /// <summary>
        /// SQLite assigns this key on insert and sqlite-net writes it back to the object, so new
        /// objects should leave it at zero.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public Int32 IdFavorittvare { get; set; }

        /// <summary>
        /// Used to convert db string in Datolagttil property to DateTime
        /// </summary>
        [Ignore]
        public DateTime UpdateDateTime
        {
            // Each read parses Datolagttil again, so the empty string set by the constructor
            // reaches ConvertToSqlDate unchanged.
            get
            {
                return DateHelper.ConvertToSqlDate(Datolagttil);
            }
            set
            {
                Datolagttil = DateHelper.ConvertToSqlDateText(value);
            }
        }

        #endregion
    }
}
