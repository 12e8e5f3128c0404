using NorbeVio.Dal.Interfaces.Base;

namespace NorbeVio.Dal.Models
{
    /// <summary>
    /// Supplier with a local Id and the back-system ID as text.
    /// </summary>
    public class Supplier : ISetDefaultValuesWhenNull
    {
        #region Constructors
        public Supplier()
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
            if (this.IdBaksystem == null)
            {
                this.IdBaksystem = string.Empty;
            }
            if (this.Name == null)
            {
                this.Name = string.Empty;
            }
        }
        #endregion

        #region Properties

        public int Id { get; set; }

        public string IdBaksystem { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// An int flag; a nonzero value means the supplier is allowed in quotes.
        /// </summary>
        public int MayBeUsedInQuotes { get; set; }

        public int NumberOfArticles { get; set; }
        #endregion
    }
}
