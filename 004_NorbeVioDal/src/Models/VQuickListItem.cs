/*
 * Maps rows of QuickListItemView for sqlite-net. It carries the same item fields as QuickListItem
 * and adds fields named for the employee, the code and the income category. As in QuickListItem,
 * StartTime and StopTime are kept as text, and StartTimeDT and StopTimeDT convert them through
 * DateHelper. Unlike QuickListItem, no key is declared here. The constructor empties all eleven
 * string properties, so text bound from a new object is empty rather than null.
 */
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    [Table("QuickListItemView")]
    public class VQuickListItem : ISetDefaultValuesWhenNull
    {
        #region Constructors

        public VQuickListItem()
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
            // Every string property in the class is covered, so none is null right after
            // construction. A NULL column read later by sqlite-net can still leave one null until
            // this is called again.
            if (this.StartTime == null)
            {
                this.StartTime = string.Empty;
            }
            if (this.StopTime == null)
            {
                this.StopTime = string.Empty;
            }
            if (this.LonnsartID == null)
            {
                this.LonnsartID = string.Empty;
            }
            if (this.Beskrivelse == null)
            {
                this.Beskrivelse = string.Empty;
            }
            if (this.IncomeCategoryID == null)
            {
                this.IncomeCategoryID = string.Empty;
            }
            if (this.IncomeCategoryName == null)
            {
                this.IncomeCategoryName = string.Empty;
            }
            if (this.IncomeCategoryDescription == null)
            {
                this.IncomeCategoryDescription = string.Empty;
            }
            if (this.AnsattID == null)
            {
                this.AnsattID = string.Empty;
            }
            if (this.Navn == null)
            {
                this.Navn = string.Empty;
            }
            if (this.Info == null)
            {
                this.Info = string.Empty;
            }
            if (this.EmployeeDepartmentName == null)
            {
                this.EmployeeDepartmentName = string.Empty;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Not a column. The getter parses StartTime with DateHelper.GetNullableDateTime and the
        /// setter writes back the result of DateHelper.GetDbTimeString, so the value lives only in
        /// StartTime.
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
                StartTime = DateHelper.GetDbTimeString(value);
            }
        }

        /// <summary>
        /// The same round trip as StartTimeDT, but over StopTime.
        /// </summary>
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

        /// <summary>
        /// Holds the QuickListItem key value, but it is not marked as a key in this view model.
        /// </summary>
        public int ID_QuickListItem { get; set; }

        public int FR_QuickList { get; set; }

        public int FR_Ansatt { get; set; }

        public int FR_Lonnsart { get; set; }

        public int FR_IncomeCategory { get; set; }

        public int Position { get; set; }

        public double Quantity { get; set; }

        public string StartTime { get; set; }

        public string StopTime { get; set; }

        //data from income category
        public string LonnsartID { get; set; }

        public string Beskrivelse { get; set; }

        public int Enhet { get; set; }

        public int HoursType { get; set; }

        public string IncomeCategoryID { get; set; }

        public string IncomeCategoryName { get; set; }

        public string IncomeCategoryDescription { get; set; }

        public string AnsattID { get; set; }

        public string Navn { get; set; }

        /// <summary>
        /// An int read from the view. Nothing in this class checks or applies it.
        /// </summary>
        public int MaxWeekForward { get; set; }

        //used on Favourites Arrivals
        public string Info { get; set; }

        public string EmployeeDepartmentName { get; set; }

        /// <summary>
        /// These three bools come straight from the view. Each is false when its column is absent
        /// or holds zero.
        /// </summary>
        public bool AnsatteDbConsistent { get; set; }

        public bool LonnsartDbConsistent { get; set; }

        public bool IncomeCategoryDbConsistent { get; set; }

        #endregion
    }
}
