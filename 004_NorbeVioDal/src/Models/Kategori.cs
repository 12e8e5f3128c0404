/*
 * Maps one category row for sqlite-net: text defaults for three grouping fields, Int32 settings
 * and flags, and byte-array blobs for checklists, grouping values and salary codes.
 * Grouping1Values to Grouping3Values decode the Verdier_KB1, Verdier_KB2 and Verdier_Fase blobs
 * through BlobHelper.GetGroupingsValues and are not stored themselves. The constructor sets every
 * string to empty and every blob to a zero-length array.
 */
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces.Base;
using SQLite;
using System;
using System.Collections.Generic;

namespace NorbeVio.Dal.Models
{
    public class Kategori : ISetDefaultValuesWhenNull
    {
        #region Db Columns

        [PrimaryKey]
        public Int32 ID_Kategori { get; set; }
        public Int32 Kategoritype { get; set; }
        public String IdBaksystem { get; set; }
        public String Navn { get; set; }
        public String Ledetekst { get; set; }
        public Int32 Innstillinger { get; set; }
        public Int32 KB1 { get; set; }
        public Int32 KB2 { get; set; }
        public Int32 Fase { get; set; }
        public Int32 KBInputKreves { get; set; }
        public String Std_KB1 { get; set; }
        public String Std_KB2 { get; set; }
        public String Std_Fase { get; set; }
        public Byte[] StdSjekklister { get; set; }

        /// <summary>
        /// It is marked Obsolete so that callers use Grouping1Values, but it has no [Ignore], so it
        /// is still a mapped column and remains the data behind that property.
        /// </summary>
        [Obsolete("Use Grouping1Values")]
        public Byte[] Verdier_KB1 { get; set; }

        [Obsolete("Use Grouping2Values")]
        public Byte[] Verdier_KB2 { get; set; }

        [Obsolete("Use Grouping3Values")]
        public Byte[] Verdier_Fase { get; set; }

        public Int32 FR_Avdeling { get; set; }
        public Byte[] StdLonnsArt { get; set; }
        public Int32 KundeSignaturKreves { get; set; }
        public Boolean CategoryHasEvents { get; set; }
        public Int32 FR_QuoteOrderTermsOfPayment { get; set; }
        public Int32 NewOrder { get; set; }
        public Boolean AddChecklistOnlyIfDefinedOnInstallation {get; set;}

        #endregion
        
        #region Constructor

        public Kategori()
        {
            SetDefaultValuesWhenNull();
        }

        #endregion

        #region Custom Properties

        /// <summary>
        /// This property has no setter: change the values by writing Verdier_KB1. Each read calls
        /// BlobHelper again on the current blob.
        /// </summary>
        [Ignore]
        public IReadOnlyCollection<GroupingValue> Grouping1Values {
            get { return BlobHelper.GetGroupingsValues(Verdier_KB1); }
        }

        [Ignore]
        public IReadOnlyCollection<GroupingValue> Grouping2Values {
            get { return BlobHelper.GetGroupingsValues(Verdier_KB2); }
        }

        [Ignore]
        public IReadOnlyCollection<GroupingValue> Grouping3Values {
            get { return BlobHelper.GetGroupingsValues(Verdier_Fase); }
        }

        #endregion

        #region Custom Methods

        /// <summary>
        /// Blobs get empty arrays rather than null, so the Grouping*Values getters hand BlobHelper
        /// a zero-length array when nothing was assigned.
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            if (IdBaksystem == null)
                IdBaksystem = string.Empty;

            if (Navn == null)
                Navn = string.Empty;

            if (Ledetekst == null)
                Ledetekst = string.Empty;

            if (Std_KB1 == null)
                Std_KB1 = string.Empty;

            if (Std_KB2 == null)
                Std_KB2 = string.Empty;

            if (Std_Fase == null)
                Std_Fase = string.Empty;

            if (StdSjekklister == null)
                StdSjekklister = new Byte[0];

            if (Verdier_KB1 == null)
                Verdier_KB1 = new Byte[0];

            if (Verdier_KB2 == null)
                Verdier_KB2 = new Byte[0];

            if (Verdier_Fase == null)
                Verdier_Fase = new Byte[0];

            if (StdLonnsArt == null)
                StdLonnsArt = new Byte[0];
        }

        #endregion
    }
}
