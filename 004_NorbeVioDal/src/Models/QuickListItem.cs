using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    /// <summary>
    /// One hours entry in a quick list. Start and stop times are stored as text.
    /// </summary>
    public class QuickListItem : ISetDefaultValuesWhenNull
    {
        #region Constructors
        public QuickListItem()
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
            if (this.StartTime == null)
            {
                this.StartTime = string.Empty;
            }
            if (this.StopTime == null)
            {
                this.StopTime = string.Empty;
            }
            if (this.Info == null)
            {
                this.Info = string.Empty;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Not stored; it reads and writes StartTime. An empty StartTime goes through
        /// GetNullableDateTime.
        /// </summary>
        [Ignore]
        public System.DateTime? StartTimeDT
        {
            get
            {
                return DateHelper.GetNullableDateTime(StartTime);
            }
            set
            {
                // A null value is passed straight to GetDbTimeString, so what gets stored for a
                // cleared time depends on that helper.
                StartTime = DateHelper.GetDbTimeString(value);
            }
        }

        [Ignore]
        public System.DateTime? StopTimeDT
        {
            get
            {
                return DateHelper.GetNullableDateTime(StopTime);
            }
            set
            {
                StopTime = DateHelper.GetDbTimeString(value);
            }
        }

        [PrimaryKey]//in order to know what is the key
        //Value is always auto increment number
        //PK is local, is NOT linked to the Master Database
        [AutoIncrement]
        public int ID_QuickListItem { get; set; }

        public int FR_QuickList { get; set; }

        public int FR_Ansatt { get; set; }

        public int FR_Lonnsart { get; set; }

        public double Quantity { get; set; }

        public int Position { get; set; }

        [MaxLength(255)]
        public string StartTime { get; set; }

        [MaxLength(255)]
        public string StopTime { get; set; }

        public int FR_IncomeCategory { get; set; }

        //used on Favourites Arrivals
        [MaxLength(8192)]
        public string Info { get; set; }

        #endregion
    }
}
