#pragma warning disable 1591
namespace NorbeVio.Bll.Models
{
    using System;

    /// <summary>
    /// The model that handles the VQuote data all over the application.
    /// Used to pass data from and to the UI.
    /// </summary>
    public class QuoteModel
    {
        public int QuoteId { get; set; }

        public int CustomerId { get; set; }

        public int EmployeeId { get; set; }

        public string Name { get; set; }

        public Enums.QuoteOrderStatus Status { get; set; }

        public string IdBackoffice { get; set; }
        
        /// <summary>
        /// CreateDate and ValidUntilDate are nullable here, unlike the same-named DateTime
        /// properties on QuoteOrderModel, so a quote row may have neither date.
        /// </summary>
        public DateTime? CreateDate { get; set; }
        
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

        public int WorkplaceLatitude { get; set; }

        public int WorkplaceLongitude { get; set; }
        
        public DateTime? ValidUntilDate { get; set; }
        
        public Enums.QuoteOrderAmountLimitExceededStatus AmountLimitExceededStatus { get; set; }

        // Used for sorting:
        public int SortQuoteId { get; set; }

        /// <summary>
        /// These sort keys are kept apart from the displayed QuoteId and workplace address fields,
        /// so the sort order can use values that differ from what is shown.
        /// </summary>
        public string SortAddress1 { get; set; }

        public string SortAddress2 { get; set; }

        public string OrderDescriptionLine { get; set; }
    }
}
#pragma warning restore 1591
