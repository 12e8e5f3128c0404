/*
 * Holds one row of stock-change data for sqlite-net. With no Table attribute the table takes the
 * class name, and no primary key is declared, so rows are told apart only by their contents. The
 * constructor runs SetDefaultValuesWhenNull, so each of the six string properties starts as an
 * empty string rather than null.
 */
using NorbeVio.Dal.Interfaces.Base;
using System;

namespace NorbeVio.Dal.Models
{
    public class SyncLagerEndring : ISetDefaultValuesWhenNull
    {
        #region Constructors

        public SyncLagerEndring()
        {
            SetDefaultValuesWhenNull();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Only nulls are replaced, so this can be called again after the object is filled without
        /// overwriting values already read. Numeric and bool properties keep their type defaults.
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
        }

        #endregion

        #region Properties

        public int Type { get; set; }

        [SQLite.MaxLength(255)]
        public string VareNummer { get; set; }

        public int FR_Grossist { get; set; }

        [SQLite.MaxLength(110)]
        public string Beskrivelse { get; set; }

        /// <summary>
        /// Declared with a length of 4, the same as Enhet in SyncLagerStatus and SyncMottakVare.
        /// </summary>
        [SQLite.MaxLength(4)]
        public string Enhet { get; set; }

        public double Pris { get; set; }

        public double MVASats { get; set; }

        public double Beholdning { get; set; }

        public int BeholdningMaks { get; set; }

        public int BeholdningMin { get; set; }

        public bool Lagerstyres { get; set; }

        public int BestillingsEnhet { get; set; }

        public int FR_Lager { get; set; }

        [SQLite.MaxLength(255)]
        public string VareNummer2 { get; set; }

        [SQLite.MaxLength(20)]
        public string VareGruppe { get; set; }

        public double KostPris { get; set; }

        [SQLite.MaxLength(255)]
        public string URL { get; set; }

        public int FR_FromStore { get; set; }


        #endregion
    }
}
