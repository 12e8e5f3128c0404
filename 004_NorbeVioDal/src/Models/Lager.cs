/*
 * Maps one store row for sqlite-net, keyed by LagerNr, with Innstillinger holding a bit set that
 * four read-only properties each test for one bit. The constructor fills a null name and
 * back-system id with empty strings.
 */
using NorbeVio.Dal.Interfaces.Base;
using SQLite;
using System;

namespace NorbeVio.Dal.Models
{
    public class Lager : ISetDefaultValuesWhenNull
    {
        #region Db Columns

        [PrimaryKey]
        public Int32 LagerNr { get; set; }
        public String LagerNavn { get; set; }
        public String IdBaksystem { get; set; }
        /// <summary>
        /// This is a bit set whose values are listed in the comment below; the flag properties are
        /// read-only, so a setting is changed by setting or clearing its bit in this column.
        /// </summary>
        public Int32 Innstillinger { get; set; }
        public Boolean EndOfLifeStore { get; set; }

        #endregion

        #region Custom Properties
        
        /* INNSTILLINGER: Innstillinger
             1:  Vis Lager                                                   (Ja/Nei
             2:  Telling tillatt (sletter endringer og lar deg endre antall) (Ja/Nei
             4:  Vis antall og endring ved telling                           (Ja/Nei
             8:  Ignorer leverandør i eget lager                             (Ja/Nei)
        */
        
        public Boolean VisLager
        {
            // For example, Innstillinger 5 (binary 101) gives VisLager true, TellingTillatt false
            // and VisAntallVedTelling true. These getters have no setter, so sqlite-net does not
            // map them as columns.
            get { return (Innstillinger & 1) != 0; }
        }

        public Boolean TellingTillatt
        {
            get { return (Innstillinger & 2) != 0; }
        }

        public Boolean VisAntallVedTelling
        {
            get { return (Innstillinger & 4) != 0; }
        }

        public Boolean IgnoreSupplierInOwnStore
        {
            get { return (Innstillinger & 8) != 0; }
        }

        #endregion

        #region Constructor

        public Lager()
        {
            SetDefaultValuesWhenNull();
        }

        #endregion
        
        #region Custom Methods

        public void SetDefaultValuesWhenNull()
        {
            if (LagerNavn == null)
                LagerNavn = string.Empty;

            if (IdBaksystem == null)
                IdBaksystem = string.Empty;
        }

        #endregion
    }
}
