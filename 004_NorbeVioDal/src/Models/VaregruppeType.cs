using NorbeVio.Dal.Interfaces.Base;

namespace NorbeVio.Dal.Models
{
    /// <summary>
    /// DAL Class reflecting table VaregruppeType
    /// </summary>
    public class VaregruppeType : ISetDefaultValuesWhenNull
    {
        #region Constructors
        /// <summary>
        /// Kind of item group, which Varegruppe points to through FR_VaregruppeType.
        /// </summary>
        public VaregruppeType()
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
            // Navn is the only reference field, so it is the only one defaulted.
            if (this.Navn == null)
            {
                this.Navn = string.Empty;
            }
        }
        #endregion


        #region Properties
        /// <summary>
        /// Not marked as primary key, so SQLite-net cannot update or delete a row by this ID.
        /// </summary>
        public int ID_VaregruppeType { get; set; }

        public string Navn { get; set; }

        public int VareNrType { get; set; }
        #endregion
    }
}
