/*
 * Holds one line made of supplier, order, store and item references as text, plus price, cost
 * price, VAT rate, quantity, remaining quantity, order unit and line numbers. No property carries
 * [PrimaryKey], so sqlite-net has no key to match rows on for key-based get, update or delete. The
 * constructor replaces every null string with an empty one, including the one property marked
 * [Ignore].
 */
using NorbeVio.Dal.Interfaces.Base;
using SQLite;
using System;

namespace NorbeVio.Dal.Models
{
    public class Mottak : ISetDefaultValuesWhenNull
    {
        #region Db Columns

        /// <summary>
        /// [Ignore] keeps this property out of the table even though it sits among the columns; it
        /// is still defaulted to empty, so it is only null if set that way later.
        /// </summary>
        [Ignore]
        public String SelgersOrdrenummer { get; set; }
        public String Dato { get; set; }
        public String GrossistID { get; set; }
        public String GrossistReferanse { get; set; }
        public String OrdreNr { get; set; }
        /// <summary>
        /// LagerNr is text here while Lager.LagerNr is an integer key, so matching the two needs a
        /// conversion.
        /// </summary>
        public String LagerNr { get; set; }
        public String VareNummer { get; set; }
        public String VareNummer2 { get; set; }
        public String VareGruppe { get; set; }
        public String URL { get; set; }
        public Int32 FR_Grossist { get; set; }
        public String Beskrivelse { get; set; }
        public String Enhet { get; set; }
        /// <summary>
        /// Pris and Kostpris are separate columns, so a line keeps both a price and a cost price.
        /// </summary>
        public Double Pris { get; set; }
        public Double Kostpris { get; set; }
        public Double MVASats { get; set; }
        public Double Antall { get; set; }
        public Double RestAntall { get; set; }
        public Double BestillingsEnhet { get; set; }
        public Int32 Opprinnelse { get; set; }
        public Int32 LinjeNummer { get; set; }
        public String GrossistLinjeNummer { get; set; }

        #endregion
        
        #region Constructor

        public Mottak()
        {
            SetDefaultValuesWhenNull();
        }

        #endregion
        
        #region Custom Methods

        /// <summary>
        /// Each string property, stored or ignored, becomes empty when null; the Double and Int32
        /// fields start at zero and are not touched.
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            if (SelgersOrdrenummer == null)
                SelgersOrdrenummer = string.Empty;

            if (Dato == null)
                Dato = string.Empty;

            if (GrossistID == null)
                GrossistID = string.Empty;

            if (GrossistReferanse == null)
                GrossistReferanse = string.Empty;

            if (OrdreNr == null)
                OrdreNr = string.Empty;

            if (LagerNr == null)
                LagerNr = string.Empty;

            if (VareNummer == null)
                VareNummer = string.Empty;

            if (VareNummer2 == null)
                VareNummer2 = string.Empty;

            if (VareGruppe == null)
                VareGruppe = string.Empty;

            if (URL == null)
                URL = string.Empty;

            if (Beskrivelse == null)
                Beskrivelse = string.Empty;

            if (Enhet == null)
                Enhet = string.Empty;

            if (GrossistLinjeNummer == null)
                GrossistLinjeNummer = string.Empty;
        }

        #endregion
    }
}
