/*
 * Holds the full editable state of a quote or order, including customer and workplace addresses,
 * grouping setup, categories, status and dates, pricing, signature and report bytes. A subset of
 * these settings moves to and from QuoteInfoModel. GetInfo builds a new QuoteInfoModel from the
 * current values, and UpdateInfo copies one back, so that subset can be read, changed and written
 * back without touching the rest of the quote. GetFormattedQuoteId picks the id to display.
 */
namespace NorbeVio.Bll.Models
{
    using System;
    using System.Collections.Generic;
    using Dal.Models;
    using Enums;

    /// <summary>
    /// The model that handles the QuoteOrder data all over the application.
    /// Used to pass data from and to the UI.
    /// </summary>
    public class QuoteOrderModel
    {
        public int QuoteOrderId { get; set; }

        public int CustomerId { get; set; }

        public int EmployeeId { get; set; }

        public int ContractId { get; set; }

        public int InstallationId { get; set; }

        public int ResponsibleEmployeeId { get; set; }

        public string BackofficeId { get; set; }

        public string Name { get; set; }

        public string CustomerBackofficeId { get; set; }

        public string CustomerName { get; set; }
        
        public string CustomerAddressName { get; set; }

        public string CustomerAddress1 { get; set; }

        public string CustomerAddress2 { get; set; }

        public string CustomerAddress3 { get; set; }

        public string CustomerAddress4 { get; set; }

        public string CustomerStreetNumber { get; set; }

        public string CustomerPostcode { get; set; }

        public string CustomerTown { get; set; }

        public string CustomerCountry { get; set; }

        public int CustomerBusiness { get; set; }

        public string CustomerCompanyNumber { get; set; }

        public int CustomerLatitude { get; set; }

        public int CustomerLongitude { get; set; }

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
        
        public bool IsGroupingsRequired { get; set; }

        public bool IsGrouping1InUse { get; set; }

        public bool IsGrouping2InUse { get; set; }

        public bool IsGrouping3InUse { get; set; }

        /// <summary>
        /// The per-grouping default values are not part of QuoteInfoModel, so UpdateInfo leaves
        /// them as they are.
        /// </summary>
        public string Grouping1DefaultValue { get; set; }

        public string Grouping2DefaultValue { get; set; }

        public string Grouping3DefaultValue { get; set; }

        /// <summary>
        /// UpdateInfo assigns the caller's collections directly, so afterwards this model and the
        /// info model refer to the same list objects.
        /// </summary>
        public IReadOnlyCollection<GroupingValue> Grouping1List { get; set; }

        public IReadOnlyCollection<GroupingValue> Grouping2List { get; set; }

        public IReadOnlyCollection<GroupingValue> Grouping3List { get; set; }

        /// <summary>
        /// CustomerSignature and CustomerSignatureName are separate; nothing here keeps this name
        /// in step with SignatureModel.CustomerName.
        /// </summary>
        public SignatureModel CustomerSignature { get; set; }

        public string CustomerSignatureName { get; set; }

        public int MainCategoryId { get; set; }

        public int ExtraCategory1Id { get; set; }

        public int ExtraCategory2Id { get; set; }

        public QuoteOrderStatus Status { get; set; }

        public DateTime CreateDate { get; set; }

        public DateTime StatusChangedDate { get; set; }

        public DateTime ValidUntilDate { get; set; }

        public string RecipientName { get; set; }

        public string RecipientEmail { get; set; }

        public string RecipientPhone { get; set; }

        public int TermsOfPaymentId { get; set; }

        public int ReasonToRejectId { get; set; }

        public int RepairCauseId { get; set; }

        public int InstallationServiceLevelId { get; set; }

        /// <summary>
        /// UpdateInfo does not set this flag, so the caller must mark the quote as changed after an
        /// info update if that is needed.
        /// </summary>
        public bool IsChanged { get; set; }

        public QuoteOrderOrderType QuoteOrderType { get; set; }

        public double FixedPrice { get; set; }

        public QuoteOrderPricingType PricingType { get; set; }

        /// <summary>
        /// PlannedStartDate and PlannedFinishDate are nullable, unlike the other dates here, so a
        /// quote can exist without a plan.
        /// </summary>
        public DateTime? PlannedStartDate { get; set; }

        public DateTime? PlannedFinishDate { get; set; }

        public QuoteOrderGrouping GroupingForPricing { get; set; }

        public string CustomerReference { get; set; }

        public string Requisition { get; set; }

        public string MainOrder { get; set; }

        public string CustomerDefectDescription { get; set; }

        public QuoteOrderAmountLimitExceededStatus AmountLimitExceededStatus { get; set; }

        public QuoteOrderDocumentDetails DocumentDetails { get; set; }

        /// <summary>
        /// Raw report bytes; null until assigned.
        /// </summary>
        public byte[] QuoteReport { get; set; }
        
        public int DepartmentId { get; set; }

        public DateTime SignatureDate { get; set; }

        public int OrderId { get; set; }

        /// <summary>
        /// Updates quote's properties with info model values.
        /// </summary>
        /// <param name="quoteInfoModel">Info model values.</param>
        public void UpdateInfo(QuoteInfoModel quoteInfoModel)
        {
            // A null quoteInfoModel throws NullReferenceException on this first read, before any
            // property changes. Status, addresses, ids and the other fields outside the info model
            // are not touched.
            IsGroupingsRequired = quoteInfoModel.IsGroupingsRequired;
            IsGrouping1InUse = quoteInfoModel.IsGrouping1InUse;
            IsGrouping2InUse = quoteInfoModel.IsGrouping2InUse;
            IsGrouping3InUse = quoteInfoModel.IsGrouping3InUse;
            Grouping1List = quoteInfoModel.Grouping1List;
            Grouping2List = quoteInfoModel.Grouping2List;
            Grouping3List = quoteInfoModel.Grouping3List;
            PricingType = quoteInfoModel.PricingType;
            FixedPrice = quoteInfoModel.FixedPrice;
            GroupingForPricing = quoteInfoModel.GroupingForPricing;
            ValidUntilDate = quoteInfoModel.ValidUntilDate;
            RecipientName = quoteInfoModel.RecipientName;
            RecipientEmail = quoteInfoModel.RecipientEmail;
            RecipientPhone = quoteInfoModel.RecipientPhone;
            TermsOfPaymentId = quoteInfoModel.TermsOfPaymentId;
            DocumentDetails = quoteInfoModel.DocumentDetails;

            // Round trip: calling UpdateInfo(GetInfo()) writes back the same 17 values that
            // GetInfo read, leaving the quote unchanged.
            OrderId = quoteInfoModel.LinkedOrderId;
        }

        /// <summary>
        /// Gets quote's info values in info model.
        /// </summary>
        /// <returns>Info model with values.</returns>
        public QuoteInfoModel GetInfo()
        {
            // Returns a new QuoteInfoModel on each call; the grouping lists are shared with this
            // model rather than copied.
            return new QuoteInfoModel
            {
                IsGroupingsRequired = IsGroupingsRequired,
                IsGrouping1InUse = IsGrouping1InUse,
                IsGrouping2InUse = IsGrouping2InUse,
                IsGrouping3InUse = IsGrouping3InUse,
                Grouping1List = Grouping1List,
                Grouping2List = Grouping2List,
                Grouping3List = Grouping3List,
                PricingType = PricingType,
                FixedPrice = FixedPrice,
                GroupingForPricing = GroupingForPricing,
                ValidUntilDate = ValidUntilDate,
                RecipientName = RecipientName,
                RecipientEmail = RecipientEmail,
                RecipientPhone = RecipientPhone,
                TermsOfPaymentId = TermsOfPaymentId,
                DocumentDetails = DocumentDetails,

                LinkedOrderId = OrderId
            };
        }
    
        /// <summary>
        /// Shows BackofficeId when it is not null or empty, otherwise the absolute value of
        /// QuoteOrderId. For example, a null BackofficeId with QuoteOrderId -42 gives "42", and a
        /// BackofficeId of "Q7" gives "Q7". A whitespace-only BackofficeId counts as present.
        /// Math.Abs throws OverflowException when QuoteOrderId is int.MinValue.
        /// </summary>
        public string GetFormattedQuoteId() => !string.IsNullOrEmpty(BackofficeId) ? BackofficeId : Math.Abs(QuoteOrderId).ToString();
    }
}
