/*
 * Maps one holiday row for sqlite-net, keyed by ID_Holiday, with the date kept as text. DateValue
 * converts that text to and from a nullable DateTime through DateHelper and is not stored itself.
 * The constructor fills a null Date and Description with empty strings.
 */
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces.Base;
using SQLite;
using System;

namespace NorbeVio.Dal.Models
{
    public class Holiday : ISetDefaultValuesWhenNull
    {
        #region Db Columns

        [PrimaryKey]
        public Int32 ID_Holiday { get; set; }
        public String Date { get; set; }
        public String Description { get; set; }

        #endregion

        #region Constructor

        public Holiday()
        {
            SetDefaultValuesWhenNull();
        }

        #endregion

        #region Custom Properties

        [Ignore]
        public DateTime? DateValue
        {
            get { return DateHelper.GetNullableDateTime(Date); }
            // The nullable value goes straight to GetDbDateTimeString, so what a null writes into
            // Date is decided there; unlike the Installation date setters, there is no HasValue
            // check here.
            set { Date = DateHelper.GetDbDateTimeString(value, false); }
        }

        #endregion

        #region Custom Methods

        public void SetDefaultValuesWhenNull()
        {
            if (Date == null)
                Date = string.Empty;
            if (Description == null)
                Description = string.Empty;
        }

        #endregion
    }
}
