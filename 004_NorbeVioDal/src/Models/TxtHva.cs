using NorbeVio.Dal.Interfaces.Base;

namespace NorbeVio.Dal.Models
{
    /// <summary>
    /// Standard text linked to a text type through FR_TekstType. It has no primary key, so rows can
    /// only be inserted or queried.
    /// </summary>
    public class TxtHva : ISetDefaultValuesWhenNull
    {
        #region Constructors
        public TxtHva()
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
            // Only Tekst can be null; FR_TekstType is an int and defaults to 0.
            if (this.Tekst == null)
            {
                this.Tekst = string.Empty;
            }
        }
        #endregion


        #region Properties
        public string Tekst { get; set; }

        public int FR_TekstType { get; set; }

        #endregion
    }
}
