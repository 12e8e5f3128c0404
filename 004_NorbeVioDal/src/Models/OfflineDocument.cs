/*
 * Stores one text document in sqlite-net with an auto-assigned key, references to a primary and a
 * secondary record, a data type code and a text date. DateValue converts that date through
 * DateHelper and is not stored. The constructor fills a null Content and Date with empty strings.
 */
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces.Base;
using SQLite;
using System;

namespace NorbeVio.Dal.Models
{
    public class OfflineDocument : ISetDefaultValuesWhenNull
    {
        #region Db Columns

        /// <summary>
        /// With AutoIncrement, SQLite picks the key on insert and sqlite-net writes it back into
        /// this property, so new rows should leave it at 0.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public Int32 ID_OfflineDocument { get; set; }
        public Int32 FR_Record { get; set; }
        public Int32 FR_SecondaryRecord { get; set; }
        public Int32 DataType { get; set; }
        public String Content { get; set; }
        public String Date { get; set; }

        #endregion

        #region Constructor

        public OfflineDocument()
        {
            SetDefaultValuesWhenNull();
        }

        #endregion

        #region Custom Getter/Setter

        [Ignore]
        public DateTime? DateValue
        {
            get { return DateHelper.GetNullableDateTime(Date); }
            // The nullable value goes straight to GetDbDateTimeString, which decides what a null
            // becomes in Date.
            set { Date = DateHelper.GetDbDateTimeString(value, false); }
        }

        #endregion

        #region Custom Methods

        public void SetDefaultValuesWhenNull()
        {
            if (Content == null)
                Content = string.Empty;

            if (Date == null)
                Date = string.Empty;
        }

        #endregion
    }
}
