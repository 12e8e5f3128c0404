using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    /// <summary>
    /// Local state for an appointment, keyed by AppointmentId.
    /// </summary>
    public class LocalAppointment : ISetDefaultValuesWhenNull
    {
        #region Constructors
        public LocalAppointment()
        {
            //setting all values
            //default values to avoid any null values
            this.SetDefaultValuesWhenNull();
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Set default values for each property than is null
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            // FinishDate is kept as text; after defaulting, an empty string stands for no date.
            if (this.LocalId == null)
            {
                this.LocalId = string.Empty;
            }
            if (this.FinishDate == null)
            {
                this.FinishDate = string.Empty;
            }
        }
        #endregion

        #region Properties

        [PrimaryKey]//in order to know what is the key
        public int AppointmentId { get; set; }

        public string LocalId { get; set; }

        public string FinishDate { get; set; }

        /// <summary>
        /// Stored as an int rather than a bool, so any nonzero value must be treated as set.
        /// </summary>
        public int IsOrderAppointment { get; set; }

        #endregion
    }
}
