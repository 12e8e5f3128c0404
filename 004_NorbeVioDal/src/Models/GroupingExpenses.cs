using NorbeVio.Dal.Interfaces.Base;

namespace NorbeVio.Dal.Models
{
    /// <summary>
    /// Sum of expenses per grouping. It has no key and no table attribute.
    /// </summary>
    public class GroupingExpenses:ISetDefaultValuesWhenNull
    {
        public GroupingExpenses()
        {
            //setting all values
            //default values to avoid any null values
            this.SetDefaultValuesWhenNull();
        }
        #region Public Methods
        /// <summary>
        /// Set default values for each property than is null
        /// </summary>
        public void SetDefaultValuesWhenNull()
        {
            if (this.Grouping == null)
            {
                this.Grouping = string.Empty;
            }
        }
        #endregion

        #region Properties
        public string Grouping { get; set; }

        /// <summary>
        /// A float holds about 7 significant digits, so large sums lose cents.
        /// </summary>
        public float Price { get; set; }

        #endregion
    }
}
