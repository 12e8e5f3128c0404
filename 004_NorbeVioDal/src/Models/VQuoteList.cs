/*
 * Maps rows of QuoteListView for sqlite-net. Each row carries ids, customer and workplace address
 * text, status values and sort fields for one quote order. CreateDate and ValidUntil are stored as
 * text, and CreateDateTime and ValidUntilDate convert them to and from DateTime? through
 * DateHelper without storing anything of their own. The constructor runs SetDefaultValuesWhenNull,
 * so all eighteen string properties start empty, which also means the date getters are first
 * handed an empty string rather than null.
 */
using System;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces.Base;
using SQLite;

namespace NorbeVio.Dal.Models
{
    /// <summary>
    /// DAL Class to hold a specific view from DB
    /// </summary>
    [Table("QuoteListView")]
    public class VQuoteList : ISetDefaultValuesWhenNull
    {
        #region Constructors
        /// <summary>
        /// Runs before sqlite-net or a caller assigns any property, so every string property is
        /// empty until a value arrives.
        /// </summary>
        public VQuoteList()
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
            // Only nulls are replaced, so values already present survive a repeat call.
            if (this.IdBackoffice == null)
            {
                this.IdBackoffice = string.Empty;
            }
            if (this.Name == null)
            {
                this.Name = string.Empty;
            }
            if (this.CreateDate == null)
            {
                this.CreateDate = string.Empty;
            }
            if (this.CustomerBackofficeId == null)
            {
                this.CustomerBackofficeId = string.Empty;
            }
            if (this.CustomerName == null)
            {
                this.CustomerName = string.Empty;
            }
            if (this.WorkplaceAddressName == null)
            {
                this.WorkplaceAddressName = string.Empty;
            }
            if (this.WorkplaceAddress1 == null)
            {
                this.WorkplaceAddress1 = string.Empty;
            }
            if (this.WorkplaceAddress2 == null)
            {
                this.WorkplaceAddress2 = string.Empty;
            }
            if (this.WorkplaceAddress3 == null)
            {
                this.WorkplaceAddress3 = string.Empty;
            }
            if (this.WorkplaceAddress4 == null)
            {
                this.WorkplaceAddress4 = string.Empty;
            }
            if (this.WorkplaceStreetNo == null)
            {
                this.WorkplaceStreetNo = string.Empty;
            }
            if (this.WorkplacePostcode == null)
            {
                this.WorkplacePostcode = string.Empty;
            }
            if (this.WorkplaceTown == null)
            {
                this.WorkplaceTown = string.Empty;
            }
            if (this.WorkplaceCountry == null)
            {
                this.WorkplaceCountry = string.Empty;
            }
            // ValidUntil and CreateDate are set to empty text here, which is also what the date
            // setters write for null, so a date that was cleared and one that was never set look
            // the same.
            if (this.ValidUntil == null)
            {
                this.ValidUntil = string.Empty;
            }
            if (this.SortAddress1 == null)
            {
                this.SortAddress1 = string.Empty;
            }
            if (this.SortAddress2 == null)
            {
                this.SortAddress2 = string.Empty;
            }
            if (this.OrderDescriptionLine == null)
            {
                this.OrderDescriptionLine = string.Empty;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Reading parses ValidUntil with DateHelper.ConvertToSqlDate. Writing a value formats it
        /// with DateHelper.GetDbDateTimeString, so a later read parses exactly the text the setter
        /// produced.
        /// </summary>
        [Ignore]
        public DateTime? ValidUntilDate
        {
            get
            {
                return DateHelper.ConvertToSqlDate(ValidUntil);
            }
            set
            {
                // Assigning null stores an empty string, which clears the date.
                ValidUntil = value.HasValue ? DateHelper.GetDbDateTimeString(value.Value) : string.Empty;
            }
        }

        /// <summary>
        /// Not stored; it mirrors CreateDate. As with ValidUntilDate, assigning null clears the date.
        /// </summary>
        [Ignore]
        public DateTime? CreateDateTime
        {
            get
            {
                return DateHelper.ConvertToSqlDate(CreateDate);
            }
            // Uses the same branch as ValidUntilDate: a value is formatted with
            // GetDbDateTimeString, and ConvertToSqlDate parses that text back on the next read.
            set
            {
                CreateDate = value.HasValue ? DateHelper.GetDbDateTimeString(value.Value) : string.Empty;
            }
        }

        public int ID_QuoteOrder { get; set; }

        public int FR_Kunde { get; set; }

        public int FR_Ansatte { get; set; }

        public string IdBackoffice { get; set; }

        public string Name { get; set; }

        public int Status { get; set; }

        public string CreateDate { get; set; }

        public string CustomerBackofficeId { get; set; }

        public string CustomerName { get; set; }

        public string WorkplaceAddressName { get; set; }

        public string WorkplaceAddress1 { get; set; }

        public string WorkplaceAddress2 { get; set; }

        public string WorkplaceAddress3 { get; set; }

        public string WorkplaceAddress4 { get; set; }

        public string WorkplaceStreetNo { get; set; }

        public string WorkplacePostcode { get; set; }

        public string WorkplaceTown { get; set; }

        public string WorkplaceCountry { get; set; }

        /// <summary>
        /// Both coordinates are ints, and this class applies no scaling to them.
        /// </summary>
        public int WorkplaceLatitude { get; set; }

        public int WorkplaceLongitude { get; set; }

        public string ValidUntil { get; set; }

        public int AmountLimitExceededStatus { get; set; }

        /// <summary>
        /// SortQuoteId, SortAddress1 and SortAddress2 arrive from the view as ready values. Nothing
        /// here derives them from the other fields.
        /// </summary>
        public int SortQuoteId { get; set; }

        public string SortAddress1 { get; set; }

        public string SortAddress2 { get; set; }

        public string OrderDescriptionLine { get; set; }

        #endregion
    }
}
