using NorbeVio.Dal.Interfaces.Base;

namespace NorbeVio.Dal.Models
{
    /// <summary>
    /// Same shape as TxtHva and TxtOppgave: a standard text tied to a text type through
    /// FR_TekstType. It has no primary key.
    /// </summary>
    public class TxtHvor : ISetDefaultValuesWhenNull
    {
        #region Constructors
        public TxtHvor()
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
            // Only Tekst can be null; FR_TekstType stays 0 unless it is set.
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
