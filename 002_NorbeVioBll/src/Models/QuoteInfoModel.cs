/*
 * Carries the quote settings that QuoteOrderModel.GetInfo copies out and
 * QuoteOrderModel.UpdateInfo writes back: pricing type and grouping, the three grouping flags and
 * value lists, fixed price, validity, recipient, payment terms and document details.
 */
namespace NorbeVio.Bll.Models
{
    using System;
    using System.Collections.Generic;
    using Dal.Models;
    using Enums;

    public class QuoteInfoModel
    {
        public QuoteOrderPricingType PricingType { get; set; }

        public QuoteOrderGrouping GroupingForPricing { get; set; }
        
        /// <summary>
        /// Maps to QuoteOrderModel.OrderId in both directions; it is the only field whose name
        /// differs between the two classes.
        /// </summary>
        public int LinkedOrderId { get; set; }

        public bool IsGrouping1InUse { get; set; }

        public bool IsGrouping2InUse { get; set; }

        public bool IsGrouping3InUse { get; set; }
        
        public bool IsGroupingsRequired { get; set; }
        
        public double FixedPrice { get; set; }

        public DateTime ValidUntilDate { get; set; }

        public string RecipientName { get; set; }

        public string RecipientEmail { get; set; }

        public string RecipientPhone { get; set; }

        public int TermsOfPaymentId { get; set; }

        public QuoteOrderDocumentDetails DocumentDetails { get; set; }

        /// <summary>
        /// The three lists pass by reference through GetInfo and UpdateInfo, so both models share
        /// the same collection objects.
        /// </summary>
        public IReadOnlyCollection<GroupingValue> Grouping1List { get; set; }

        public IReadOnlyCollection<GroupingValue> Grouping2List { get; set; }

        public IReadOnlyCollection<GroupingValue> Grouping3List { get; set; }
    }
}
