using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    /// <summary>
    /// DAL Class reflecting table TekstType
    /// </summary>
    public class TekstType : ISetDefaultValuesWhenNull
    {
        #region Constructors
        /// <summary>
        /// The constructor fills defaults, so Navn is never null on a new instance.
        /// </summary>
        public TekstType()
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
        }
        #endregion

        #region Properties
        /// <summary>
        /// Only this property is the key; inserting a second text type with the same ID fails.
        /// </summary>
        [PrimaryKey]//in order to know what is the key
        public int ID_Teksttype { get; set; }

        public string Navn { get; set; }
        #endregion
    }
}
