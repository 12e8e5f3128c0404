/*
 * Extends QuoteOrderMaterial with text ids and names for a wholesaler and an installation. Its
 * SetDefaultValuesWhenNull covers the four strings declared here and ten inherited ones, including
 * CreationDate and the three Grouping values. C# runs the QuoteOrderMaterial constructor first and
 * this constructor after it, so the empty-string defaults here are applied last.
 */
using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    /// <summary>
    /// DAL Class to hold a specific view from DB
    /// </summary>
    public class VQuoteOrderMaterialList : QuoteOrderMaterial, ISetDefaultValuesWhenNull
    {
        #region Constructors
        /// <summary>
        /// Runs after the base constructor has finished, so any of the inherited strings listed in
        /// SetDefaultValuesWhenNull that the base left null is emptied here.
        /// </summary>
        public VQuoteOrderMaterialList()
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
            // The first four checks are on properties of this class. From ItemNr on, the checks
            // are on properties declared in QuoteOrderMaterial.
            if (this.WholesalerId == null)
            {
                this.WholesalerId = string.Empty;
            }
            if (this.WholesalerName == null)
            {
                this.WholesalerName = string.Empty;
            }
            if (this.InstallationBaksystemId == null)
            {
                this.InstallationBaksystemId = string.Empty;
            }
            if (this.InstallationName == null)
            {
                this.InstallationName = string.Empty;
            }
            if (this.ItemNr == null)
            {
                this.ItemNr = string.Empty;
            }
            if (this.Description == null)
            {
                this.Description = string.Empty;
            }
            if (this.Unit == null)
            {
                this.Unit = string.Empty;
            }
            if (this.Grouping1 == null)
            {
                this.Grouping1 = string.Empty;
            }
            if (this.Grouping2 == null)
            {
                this.Grouping2 = string.Empty;
            }
            if (this.Grouping3 == null)
            {
                this.Grouping3 = string.Empty;
            }
            if (this.SerialNo == null)
            {
                this.SerialNo = string.Empty;
            }
            if (this.ItemNr2 == null)
            {
                this.ItemNr2 = string.Empty;
            }
            if (this.ItemGroup == null)
            {
                this.ItemGroup = string.Empty;
            }
            // CreationDate is text, like the date columns in the other models, so it also starts
            // as an empty string rather than null.
            if (this.CreationDate == null)
            {
                this.CreationDate = string.Empty;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// The four properties declared here are plain strings with no length attribute. Their only
        /// default handling is the empty string set in SetDefaultValuesWhenNull.
        /// </summary>
        public string WholesalerId { get; set; }

        public string WholesalerName { get; set; }

        public string InstallationBaksystemId { get; set; }

        public string InstallationName { get; set; }

        #endregion
    }
}
