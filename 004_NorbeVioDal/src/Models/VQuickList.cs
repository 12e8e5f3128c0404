using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    /// <summary>
    /// DAL Class to hold a specific View
    /// </summary>
    [Table("QuickListView")]
    public class VQuickList : ISetDefaultValuesWhenNull
    {
        #region Constructors
        public VQuickList()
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
            // Name is the only text column.
            if (this.Name == null)
            {
                this.Name = string.Empty;
            }
        }
        #endregion

        #region Properties
        public int ID_QuickList { get; set; }

        public string Name { get; set; }

        public int ItemsCount { get; set; }
        #endregion
    }
}
