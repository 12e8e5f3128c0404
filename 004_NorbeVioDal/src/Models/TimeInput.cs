/*
 * Holds one time entry for sqlite-net and stores its date only as the text column Dato, while Date
 * gives typed access to that text. The constructor sets Dato to empty, so Date never reads a null
 * string.
 */
using System;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    public class TimeInput : ISetDefaultValuesWhenNull
    {
        #region Constructors

        public TimeInput()
        {
            SetDefaultValuesWhenNull();
        }

        #endregion

        #region Public Methods

        public void SetDefaultValuesWhenNull()
        {
            if (Dato == null)
            {
                Dato = string.Empty;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Ignored by sqlite-net. Reads and writes go through DateHelper to and from Dato, so
        /// setting Date replaces the stored text.
        /// </summary>
        [Ignore]
        public DateTime Date
        {
            get
            {
                return DateHelper.ConvertToSqlDate(Dato);
            }
            set
            {
                Dato = DateHelper.ConvertToSqlDateText(value, false);
            }
        }

        public double Antall { get; set; }

        public string Dato { get; set; }

        public int IdAns { get; set; }

        public int HoursType { get; set; }

        #endregion
    }
}
