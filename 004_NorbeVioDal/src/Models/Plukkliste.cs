using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    /// <summary>
    /// Class to hold PickingList Data
    /// </summary>
    public class Plukkliste : ISetDefaultValuesWhenNull
    {
        #region Constructors
        public Plukkliste()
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
            if (this.Navn == null)
            {
                this.Navn = string.Empty;
            }
            if (this.Referanse == null)
            {
                this.Referanse = string.Empty;
            }
        }
        #endregion


        #region Properties
        [PrimaryKey]//in order to know what is the key
        public int IdPlukk { get; set; }

        public string Navn { get; set; }

        public int Mal { get; set; }

        public int IdOrdre { get; set; }

        /// <summary>
        /// Referanse is capped at 30 characters in the local column.
        /// </summary>
        [MaxLength(30)]
        public string Referanse { get; set; }
        #endregion
    }
}
