/*
 * Business-layer logic for quote orders: it loads quote entities from repositories and maps them
 * into QuoteOrderModel through CreateModel, writes models back, and moves quotes between statuses.
 * The price of a quote depends on its pricing type. It can be the stored fixed price, the running
 * costs summed from the material and hours-and-costs repositories, or the fixed prices stored in
 * one grouping's values. GetCostMargin compares that price with the summed costs.
 * CheckQuoteRequirementsBeforeAccept puts these checks to the user through dialogs before a quote
 * is accepted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Navigation;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;

namespace NorbeVio.Bll.Managers
{
    /// <summary>
    /// Holds only the four repositories injected at construction and keeps no other state, so each
    /// call reads current data from storage.
    /// </summary>
    public class QuoteOrderManager : IQuoteOrderManager
    {
        private readonly IQuoteOrderRepository _quoteOrderRepository;
        private readonly IQuoteOrderMaterialRepository _quoteOrderMaterialRepository;
        private readonly IQuoteOrderHoursAndCostsRepository _quoteOrderHoursAndCostsRepository;
        private readonly IQuoteOrderTermsOfPaymentRepository _quoteOrderTermsOfPaymentRepository;

        /// <summary>
        /// All four repositories are stored as given, with no null checks, so a missing dependency
        /// only fails when a method first uses it.
        /// </summary>
        public QuoteOrderManager(IQuoteOrderRepository quoteOrderRepository,
            IQuoteOrderMaterialRepository quoteOrderMaterialRepository,
            IQuoteOrderHoursAndCostsRepository quoteOrderHoursAndCostsRepository,
            IQuoteOrderTermsOfPaymentRepository quoteOrderTermsOfPaymentRepository)
        {
            _quoteOrderRepository = quoteOrderRepository;
            _quoteOrderMaterialRepository = quoteOrderMaterialRepository;
            _quoteOrderHoursAndCostsRepository = quoteOrderHoursAndCostsRepository;
            _quoteOrderTermsOfPaymentRepository = quoteOrderTermsOfPaymentRepository;
        }

        /// <summary>
        /// Returns null rather than throwing when no quote has the given id.
        /// </summary>
        public QuoteOrderModel GetQuoteOrder(int id)
        {
            var entity = _quoteOrderRepository.FirstOrDefault(x => x.ID_QuoteOrder == id);
            if (entity != null) return CreateModel(entity);
            return null;
        }

        /// <summary>
        /// Uses the pricing type, fixed price and pricing grouping stored on the quote, unlike
        /// GetCostMargin, which takes them as arguments. CreateModel dereferences the entity, so
        /// the quote must exist.
        /// </summary>
        public double GetQuotePrice(int quoteId)
        {
            //Get Quote
            var entity = _quoteOrderRepository.FirstOrDefault(quote => quote.ID_QuoteOrder == quoteId);
            // The model is built so its enum-typed pricing fields can be read; the raw entity is
            // passed on as well because grouping prices are read from its stored grouping lists.
            var model = CreateModel(entity);
            var pricingType = model.PricingType;

            return GetQuotePriceSum(quoteId, pricingType, model.FixedPrice, model.GroupingForPricing, entity);
        }

        /// <summary>
        /// Central price switch shared by GetQuotePrice and GetCostMargin. The fixed price comes
        /// from the caller, so GetCostMargin can test a price that has not been saved yet.
        /// </summary>
        private double GetQuotePriceSum(int quoteId, QuoteOrderPricingType pricingType, double quoteOrderFixedPrice,
            QuoteOrderGrouping quoteOrderGrouping, QuoteOrder quoteOrderEntity)
        {
            //return price corresponding to pricing type
            switch (pricingType)
            {
                case QuoteOrderPricingType.FixedPrice:
                    return quoteOrderFixedPrice;
                case QuoteOrderPricingType.RunningCosts:
                    return CalculateRunningCostsQuotePrice(quoteId);
                case QuoteOrderPricingType.FixedPriceFromGroupings:
                    //depending on grouping configuration - the sum (e.g. 80000 NKR) have to be split over selected groupings (e.g. 40000 + 40000)
                    return CalculateGroupingsQuotePrice(quoteOrderGrouping, quoteOrderEntity);
                default:
                    // An integer read from storage that matches no enum member ends here as an
                    // exception, not as a zero price.
                    throw new ArgumentOutOfRangeException(nameof(pricingType), pricingType, null);
            }
        }

        /// <summary>
        /// Sums the FixedPrice of every value in the chosen grouping's stored list. A value whose
        /// FixedPrice NumberHelper cannot parse adds 0 through GetValueOrDefault. For example,
        /// values "40000" and "40000" give 80000.
        /// </summary>
        private double CalculateGroupingsQuotePrice(QuoteOrderGrouping quoteOrderGrouping, QuoteOrder quoteOrderEntity)
        {
            switch (quoteOrderGrouping)
            {
                case QuoteOrderGrouping.Grouping1:
                    // The three branches differ only in which stored list they read.
                    var entity = BlobHelper.GetGroupingsValues(quoteOrderEntity.Grouping1List);
                    return entity.Sum(gruppingValue => NumberHelper.GetDouble(gruppingValue.FixedPrice).GetValueOrDefault());
                case QuoteOrderGrouping.Grouping2:
                    var ent2 = BlobHelper.GetGroupingsValues(quoteOrderEntity.Grouping2List);
                    return ent2.Sum(gruppingValue => NumberHelper.GetDouble(gruppingValue.FixedPrice).GetValueOrDefault());
                case QuoteOrderGrouping.Grouping3:
                    var ent3 = BlobHelper.GetGroupingsValues(quoteOrderEntity.Grouping3List);
                    return ent3.Sum(gruppingValue => NumberHelper.GetDouble(gruppingValue.FixedPrice).GetValueOrDefault());

                default:
                    // Any other grouping setting, such as one meaning no grouping, prices the
                    // quote at 0 instead of throwing.
                    return 0;
            }
        }

        /// <summary>
        /// Running costs are the material price sum plus the hours-and-costs price sum for this
        /// quote. For example, 12000 of materials and 8000 of hours give 20000.
        /// </summary>
        private double CalculateRunningCostsQuotePrice(int quoteId)
        {
            var materialSum = _quoteOrderMaterialRepository.GetPriceSum(quoteId);
            var workoutSum = _quoteOrderHoursAndCostsRepository.GetPriceSum(quoteId);
            return materialSum + workoutSum;
        }

        /// <summary>
        /// Returns the computed total the price would come to, not the agreed price. For
        /// fixed-price quotes it therefore returns the running-costs sum, not the stored fixed
        /// price.
        /// </summary>
        public double GetQuoteTotal(int quoteId, QuoteOrderPricingType pricingType, QuoteOrderGrouping quoteOrderGrouping)
        {
            switch (pricingType)
            {
                case QuoteOrderPricingType.FixedPrice:
                case QuoteOrderPricingType.RunningCosts:
                    return CalculateRunningCostsQuotePrice(quoteId);
                case QuoteOrderPricingType.FixedPriceFromGroupings:
                    // Only this branch reads the quote entity, because grouping prices live in its
                    // stored lists; the other branches need only the id.
                    var quote = _quoteOrderRepository.FirstOrDefault(q => q.ID_QuoteOrder == quoteId);
                    return CalculateGroupingsQuotePrice(quoteOrderGrouping, quote);
                default:
                    throw new ArgumentOutOfRangeException(nameof(pricingType), pricingType, null);
            }
        }

        /// <summary>
        /// Returns the contribution margin as a percentage of the price. A non-null fixedPrice
        /// overrides the stored one, so an edited price can be evaluated before it is saved.
        /// </summary>
        public double GetCostMargin(int quoteId, QuoteOrderPricingType pricingType, QuoteOrderGrouping quoteOrderGrouping, double? fixedPrice)
        {
            var entity = _quoteOrderRepository.FirstOrDefault(quote => quote.ID_QuoteOrder == quoteId);
            var model = CreateModel(entity);

            var priceSum = GetQuotePriceSum(quoteId, pricingType, fixedPrice ?? model.FixedPrice, quoteOrderGrouping,
                entity);

            // Costs always come from materials plus hours-and-costs, whatever the pricing type,
            // while the price side follows the pricing type.
            var materialsCost = _quoteOrderMaterialRepository.GetCostSum(quoteId);
            var costsSum = _quoteOrderHoursAndCostsRepository.GetCostSum(quoteId);

            var totalCost = materialsCost + costsSum;

            // Guards the division. A zero price yields 0 rather than infinity or NaN. Example:
            // price 1000 and cost 750 give (1000 - 750) / 1000 * 100 = 25.
            if (priceSum != 0)
            {
                return ((priceSum - totalCost) / priceSum) * 100;
            }

            return 0;
        }

        /// <summary>
        /// Builds picker items from every stored terms-of-payment row. A row with a null or empty
        /// name is shown with the localized general-terms text instead.
        /// </summary>
        public List<PickerItemModel> GetTermsOfPaymentPickerItems()
            => _quoteOrderTermsOfPaymentRepository.Get().ToList().Select(payment =>
                new PickerItemModel(payment.ID_QuoteOrderTermsOfPayment, string.IsNullOrEmpty(payment.Name) ? SharedStrings.QuoteInfo_OnlyGeneralTerms : payment.Name)).ToList();

        public QuoteOrderTermsOfPayment GetTermsOfPayment(int termsOfPaymentId)
            => _quoteOrderTermsOfPaymentRepository.FindById(termsOfPaymentId);

        public void MarkQuoteOrderAsChanged(int quoteId)
        {
            _quoteOrderRepository.MarkQuoteAsChanged(quoteId);
        }

        /// <summary>
        /// Creates or updates a quote from the model and returns its id. A default (0) QuoteOrderId
        /// means a new quote: a fresh entity gets its id from GetNextId and is saved with Create.
        /// Otherwise the existing entity is loaded and overwritten with Update.
        /// </summary>
        public int SaveQuoteOrderModel(QuoteOrderModel quoteOrderModel)
        {
            var quoteOrderId = quoteOrderModel.QuoteOrderId;
            // For an existing id, FindById must return an entity, since every following line
            // writes to it.
            var entity = quoteOrderId == default
                ? new QuoteOrder()
                : _quoteOrderRepository.FindById(quoteOrderId);

            entity.ID_QuoteOrder = quoteOrderId == default ? _quoteOrderRepository.GetNextId() : quoteOrderId;
            entity.FR_AnsattResponsible = quoteOrderModel.ResponsibleEmployeeId;
            entity.FR_Department = quoteOrderModel.DepartmentId;
            entity.FR_Kunde = quoteOrderModel.CustomerId;
            entity.FR_Ansatte = quoteOrderModel.EmployeeId;
            entity.FR_Contract = quoteOrderModel.ContractId;
            entity.FR_Installation = quoteOrderModel.InstallationId;
            entity.Name = quoteOrderModel.Name;

            entity.CustomerBackofficeId = quoteOrderModel.CustomerBackofficeId;
            entity.CustomerName = quoteOrderModel.CustomerName;
            entity.CustomerAddressName = quoteOrderModel.CustomerAddressName;
            entity.CustomerAddress1 = quoteOrderModel.CustomerAddress1;
            entity.CustomerAddress2 = quoteOrderModel.CustomerAddress2;
            entity.CustomerAddress3 = quoteOrderModel.CustomerAddress3;
            entity.CustomerAddress4 = quoteOrderModel.CustomerAddress4;
            entity.CustomerStreetNo = quoteOrderModel.CustomerStreetNumber;
            entity.CustomerPostcode = quoteOrderModel.CustomerPostcode;
            entity.CustomerTown = quoteOrderModel.CustomerTown;
            entity.CustomerCountry = quoteOrderModel.CustomerCountry;
            entity.CustomerBusiness = quoteOrderModel.CustomerBusiness;
            entity.CustomerCompanyNo = quoteOrderModel.CustomerCompanyNumber;
            entity.CustomerLatitude = quoteOrderModel.CustomerLatitude;
            entity.CustomerLongitude = quoteOrderModel.CustomerLongitude;

            entity.WorkplaceAddressName = quoteOrderModel.WorkplaceAddressName;
            entity.WorkplaceAddress1 = quoteOrderModel.WorkplaceAddress1;
            entity.WorkplaceAddress2 = quoteOrderModel.WorkplaceAddress2;
            entity.WorkplaceAddress3 = quoteOrderModel.WorkplaceAddress3;
            entity.WorkplaceAddress4 = quoteOrderModel.WorkplaceAddress4;
            entity.WorkplaceStreetNo = quoteOrderModel.WorkplaceStreetNo;
            entity.WorkplacePostcode = quoteOrderModel.WorkplacePostcode;
            entity.WorkplaceTown = quoteOrderModel.WorkplaceTown;
            entity.WorkplaceCountry = quoteOrderModel.WorkplaceCountry;
            entity.WorkplaceLatitude = quoteOrderModel.WorkplaceLatitude;
            entity.WorkplaceLongitude = quoteOrderModel.WorkplaceLongitude;

            // The entity stores these flags as integers, 1 for true and 0 for false; CreateModel
            // reads them back by comparing with 1.
            entity.GroupingsRequired = quoteOrderModel.IsGroupingsRequired ? 1 : 0;
            entity.Grouping1InUse = quoteOrderModel.IsGrouping1InUse ? 1 : 0;
            entity.Grouping2InUse = quoteOrderModel.IsGrouping2InUse ? 1 : 0;
            entity.Grouping3InUse = quoteOrderModel.IsGrouping3InUse ? 1 : 0;
            entity.CustomerDefectDescription = quoteOrderModel.CustomerDefectDescription ?? string.Empty;
            entity.FR_InstallationServiceLevel = quoteOrderModel.InstallationServiceLevelId;

            entity.Grouping1DefaultValue = quoteOrderModel.Grouping1DefaultValue;
            entity.Grouping2DefaultValue = quoteOrderModel.Grouping2DefaultValue;
            entity.Grouping3DefaultValue = quoteOrderModel.Grouping3DefaultValue;

            entity.Grouping1Values = quoteOrderModel.Grouping1List;
            entity.Grouping2Values = quoteOrderModel.Grouping2List;
            entity.Grouping3Values = quoteOrderModel.Grouping3List;

            // A missing signature is stored as an empty byte array and an empty name, not as
            // nulls.
            entity.CustomerSignature = quoteOrderModel.CustomerSignature?.SignatureBytes ?? new byte[0];
            entity.CustomerSignatureName = quoteOrderModel.CustomerSignature?.CustomerName ?? string.Empty;

            entity.FR_MainCategory = quoteOrderModel.MainCategoryId;
            entity.FR_ExtraCategory1 = quoteOrderModel.ExtraCategory1Id;
            entity.FR_ExtraCategory2 = quoteOrderModel.ExtraCategory2Id;
            // Enum values are stored as their integer values and cast back in CreateModel, so
            // renumbering these enums changes how saved quotes read.
            entity.Status = (int)quoteOrderModel.Status;
            entity.CreateDateTime = quoteOrderModel.CreateDate;
            entity.StatusChangedDateTime = quoteOrderModel.StatusChangedDate;
            entity.FR_RepairCause = quoteOrderModel.RepairCauseId;
            entity.FR_InstallationServiceLevel = quoteOrderModel.InstallationServiceLevelId;
            entity.PlannedStartDateTime = quoteOrderModel.PlannedStartDate;
            entity.PlannedFinishDateTime = quoteOrderModel.PlannedFinishDate;
            entity.CustomerReference = quoteOrderModel.CustomerReference;
            entity.Requisition = quoteOrderModel.Requisition;
            entity.MainOrder = quoteOrderModel.MainOrder;
            entity.CustomerDefectDescription = quoteOrderModel.CustomerDefectDescription;
            entity.QuoteOrderType = (int)quoteOrderModel.QuoteOrderType;
            entity.PricingType = (int)quoteOrderModel.PricingType;
            entity.FixedPrice = quoteOrderModel.FixedPrice;
            entity.GroupingForPricing = (int)quoteOrderModel.GroupingForPricing;
            entity.ValidUntilDate = quoteOrderModel.ValidUntilDate;
            entity.RecipientName = quoteOrderModel.RecipientName;
            entity.RecipientEmail = quoteOrderModel.RecipientEmail;
            entity.RecipientPhone = quoteOrderModel.RecipientPhone;
            entity.FR_TermsOfPayment = quoteOrderModel.TermsOfPaymentId;
            entity.DocumentDetails = (int)quoteOrderModel.DocumentDetails;
            entity.QuoteOrderType = (int) quoteOrderModel.QuoteOrderType;
            entity.SignatureDateTime = quoteOrderModel.SignatureDate;

            // Runs after all fields are copied, so it sees the final values before the entity is
            // stored.
            entity.SetDefaultValuesWhenNull();
            // Flags the row as locally changed on both the create and the update path.
            entity.Changed = 1;

            // Uses the id read from the model at the start, not entity.ID_QuoteOrder, which has
            // already been set to the new id for a new quote.
            if (quoteOrderId != 0)
            {
                _quoteOrderRepository.Update(entity);
            }
            else
            {
                _quoteOrderRepository.Create(entity);
            }

            // Runs after Create or Update, so the row it marks already exists in storage.
            MarkQuoteOrderAsChanged(entity.ID_QuoteOrder);

            // Returns the id the quote was saved under, so a caller that passed 0 learns the id
            // assigned by GetNextId.
            return entity.ID_QuoteOrder;
        }

        /// <summary>
        /// Returns the running-cost price per grouping value at one grouping level. Hours and
        /// materials are merged and summed per grouping key.
        /// </summary>
        public List<GroupingExpensesModel> GetGroupingRunningExpences(int quoteOrderId, QuoteOrderGrouping grouping)
        {
            GroupingLevel level;

            // Maps the quote's grouping choice to the repository's level enum. Any choice other
            // than the three groupings throws, because there is no level to query.
            switch (grouping)
            {
                case QuoteOrderGrouping.Grouping1:
                    level = GroupingLevel.Grouping1;
                    break;
                case QuoteOrderGrouping.Grouping2:
                    level = GroupingLevel.Grouping2;
                    break;
                case QuoteOrderGrouping.Grouping3:
                    level = GroupingLevel.Grouping3;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(grouping), grouping, null);
            }

            var hours = _quoteOrderHoursAndCostsRepository.GetGroupingsExpences(quoteOrderId, level);
            var materials = _quoteOrderMaterialRepository.GetGroupingsExpences(quoteOrderId, level);

            // Union yields distinct elements under the element type's default equality before
            // GroupBy collects all rows for one grouping into a single price sum. For example,
            // hours of 500 and materials of 300 under the same grouping give one entry of 800.
            return hours.Union(materials).GroupBy(expenses => expenses.Grouping).Select(
                    expenseses => new GroupingExpensesModel(expenseses.Key,
                        expenseses.Sum(expenses => expenses.Price)))
                .ToList();
        }


        /// <summary>
        /// Sets the status to Accepted, stamps the status change with local time, stores the
        /// generated report bytes, saves, and then marks the quote as changed. FindById must find
        /// the quote.
        /// </summary>
        public void AcceptQuote(int quoteId, byte[] quoteReport)
        {
            var quote = _quoteOrderRepository.FindById(quoteId);
            quote.StatusChangedDateTime = DateTime.Now;
            quote.Status = (int)QuoteOrderStatus.Accepted;

            quote.QuoteReport = quoteReport;
            _quoteOrderRepository.Update(quote);

            _quoteOrderRepository.MarkQuoteAsChanged(quoteId);
        }

        /// <summary>
        /// True when any hours-and-costs or material row of this quote is not yet price-synced.
        /// Hours store the flag as a bool, while materials store it as an integer where 0 means not
        /// synced.
        /// </summary>
        public bool HasEntriesWithoutPrice(int quoteId)
        {
            var isHoursHasNotSynced = _quoteOrderHoursAndCostsRepository.Any(
                quote => quote.PricesSynced == false && quote.FR_QuoteOrder == quoteId);
            var isMaterialsHasNotSynced = _quoteOrderMaterialRepository.Any(
                quote => quote.PricesSynced == 0 && quote.FR_QuoteOrder == quoteId);
            return isMaterialsHasNotSynced || isHoursHasNotSynced;

        }

        /// <summary>
        /// Saves a new amount-limit status together with the report bytes for that state and sets
        /// the Changed flag.
        /// </summary>
        public void UpdateQuoteAmountLimitExceededStatus(int quoteId, QuoteOrderAmountLimitExceededStatus newState, byte[] quoteReport)
        {
            var quote = _quoteOrderRepository.FindById(quoteId);
            quote.AmountLimitExceededStatus = (int)newState;
            quote.Changed = 1;

            quote.QuoteReport = quoteReport;

            _quoteOrderRepository.MarkQuoteAsChanged(quoteId);
            _quoteOrderRepository.Update(quote);
        }

        /// <summary>
        /// Sets the status to Rejected with the current local time and stores the report. A null
        /// reject reason leaves any earlier FR_ReasonToReject value in place.
        /// </summary>
        public void RejectQuote(QuoteOrderModel quoteModel, CategoryModel rejectReason, byte[] quoteReport)
        {
            var entity = _quoteOrderRepository.FindById(quoteModel.QuoteOrderId);
            entity.StatusChangedDateTime = DateTime.Now;
            entity.Status = (int)QuoteOrderStatus.Rejected;
            entity.Changed = 1;

            if (rejectReason != null)
            {
                entity.FR_ReasonToReject = rejectReason.Id;
            }

            entity.QuoteReport = quoteReport;
            _quoteOrderRepository.Update(entity);
        }

        /// <summary>
        /// Counts only quotes whose status is New, not all stored quotes.
        /// </summary>
        public int CountTotalQuoteOrders()
        {
            return _quoteOrderRepository.Count(q => q.Status == (int)QuoteOrderStatus.New);
        }

        public int CountOverdueQuotes()
        {
            return _quoteOrderRepository.CountOverdueQuotes();
        }

        /// <summary>
        /// Asks the user about pricing problems and returns false only when a warning is declined.
        /// Each dialog's Yes answer lets the accept go ahead.
        /// </summary>
        public async Task<bool> CheckQuoteRequirementsBeforeAccept(int quoteId, IDialogService dialogService)
        {
            var quote = _quoteOrderRepository.FindById(quoteId);
            var isApproved = true;

            // A fixed-price quote with a fixed price of 0 is offered the running-costs sum as its
            // fixed price. On Yes, the value is saved at once, so the margin check below reads the
            // new price from storage.
            if (quote.PricingType == (int)QuoteOrderPricingType.FixedPrice && quote.FixedPrice == 0)
            {
                if (await dialogService.ShowMessage(SharedStrings.QuoteFixedPriceZero, null,
                    SharedStrings.Yes, SharedStrings.No, null))
                {
                    quote.FixedPrice = CalculateRunningCostsQuotePrice(quoteId);
                    _quoteOrderRepository.MarkQuoteAsChanged(quoteId);
                    _quoteOrderRepository.Update(quote);
                }
            }

            // For other pricing types, a computed price of 0 gets its own warning, and the margin
            // check is skipped.
            if (quote.PricingType != (int)QuoteOrderPricingType.FixedPrice && GetQuotePrice(quoteId) == 0)
            {
                if (!await dialogService.ShowMessage(SharedStrings.QuoteNonFixedPriceZero, null,
                    SharedStrings.Yes, SharedStrings.No, null))
                {
                    isApproved = false;
                }
            }
            else if (GetCostMargin(quoteId, (QuoteOrderPricingType) quote.PricingType,
                         (QuoteOrderGrouping) quote.GroupingForPricing, null) <= 0)
            {
                if (!await dialogService.ShowMessage(SharedStrings.QuoteNegativeCM, null,
                    SharedStrings.Yes, SharedStrings.No, null))
                {
                    isApproved = false;
                }
            }

            return isApproved;
        }

        /// <summary>
        /// One-way mapping from entity to model used by every read path here. It reads the grouping
        /// lists through BlobHelper and casts the stored integers back to their enums.
        /// </summary>
        private QuoteOrderModel CreateModel(QuoteOrder entity)
        {
            var model = new QuoteOrderModel
            {
                QuoteOrderId = entity.ID_QuoteOrder,
                CustomerId = entity.FR_Kunde,
                EmployeeId = entity.FR_Ansatte,
                ContractId = entity.FR_Contract,
                InstallationId = entity.FR_Installation,
                ResponsibleEmployeeId = entity.FR_AnsattResponsible,
                BackofficeId = entity.IdBackoffice,
                Name = entity.Name,

                CustomerBackofficeId = entity.CustomerBackofficeId,
                CustomerName = entity.CustomerName,
                CustomerAddressName = entity.CustomerAddressName,
                CustomerAddress1 = entity.CustomerAddress1,
                CustomerAddress2 = entity.CustomerAddress2,
                CustomerAddress3 = entity.CustomerAddress3,
                CustomerAddress4 = entity.CustomerAddress4,
                CustomerStreetNumber = entity.CustomerStreetNo,
                CustomerPostcode = entity.CustomerPostcode,
                CustomerTown = entity.CustomerTown,
                CustomerCountry = entity.CustomerCountry,
                CustomerBusiness = entity.CustomerBusiness,
                CustomerCompanyNumber = entity.CustomerCompanyNo,
                CustomerLatitude = entity.CustomerLatitude,
                CustomerLongitude = entity.CustomerLongitude,

                WorkplaceAddressName = entity.WorkplaceAddressName,
                WorkplaceAddress1 = entity.WorkplaceAddress1,
                WorkplaceAddress2 = entity.WorkplaceAddress2,
                WorkplaceAddress3 = entity.WorkplaceAddress3,
                WorkplaceAddress4 = entity.WorkplaceAddress4,
                WorkplaceStreetNo = entity.WorkplaceStreetNo,
                WorkplacePostcode = entity.WorkplacePostcode,
                WorkplaceTown = entity.WorkplaceTown,
                WorkplaceCountry = entity.WorkplaceCountry,
                WorkplaceLatitude = entity.WorkplaceLatitude,
                WorkplaceLongitude = entity.WorkplaceLongitude,

                IsGroupingsRequired = entity.GroupingsRequired == 1,
                IsGrouping1InUse = entity.Grouping1InUse == 1,
                IsGrouping2InUse = entity.Grouping2InUse == 1,
                IsGrouping3InUse = entity.Grouping3InUse == 1,

                Grouping1DefaultValue = entity.Grouping1DefaultValue,
                Grouping2DefaultValue = entity.Grouping2DefaultValue,
                Grouping3DefaultValue = entity.Grouping3DefaultValue,

                Grouping1List = BlobHelper.GetGroupingsValues(entity.Grouping1List),
                Grouping2List = BlobHelper.GetGroupingsValues(entity.Grouping2List),
                Grouping3List = BlobHelper.GetGroupingsValues(entity.Grouping3List),

                CustomerSignature = new SignatureModel {SignatureBytes = entity.CustomerSignature, CustomerName = entity.CustomerSignatureName},

                MainCategoryId = entity.FR_MainCategory,
                ExtraCategory1Id = entity.FR_ExtraCategory1,
                ExtraCategory2Id = entity.FR_ExtraCategory2,

                Status = (QuoteOrderStatus)entity.Status,
                CreateDate = entity.CreateDateTime,
                StatusChangedDate = entity.StatusChangedDateTime,

                ValidUntilDate = entity.ValidUntilDate,
                RecipientName = entity.RecipientName,
                RecipientEmail = entity.RecipientEmail,
                RecipientPhone = entity.RecipientPhone,
                TermsOfPaymentId = entity.FR_TermsOfPayment,

                ReasonToRejectId = entity.FR_ReasonToReject,
                RepairCauseId = entity.FR_RepairCause,
                InstallationServiceLevelId = entity.FR_InstallationServiceLevel,
                IsChanged = entity.Changed == 1,

                QuoteOrderType = (QuoteOrderOrderType)entity.QuoteOrderType,
                FixedPrice = entity.FixedPrice,
                PricingType = (QuoteOrderPricingType)entity.PricingType,
                PlannedStartDate = entity.PlannedStartDateTime,
                PlannedFinishDate = entity.PlannedFinishDateTime,
                GroupingForPricing = (QuoteOrderGrouping)entity.GroupingForPricing,

                CustomerReference = entity.CustomerReference,
                Requisition = entity.Requisition,
                MainOrder = entity.MainOrder,
                CustomerDefectDescription = entity.CustomerDefectDescription,
                AmountLimitExceededStatus = (QuoteOrderAmountLimitExceededStatus)entity.AmountLimitExceededStatus,
                DocumentDetails = (QuoteOrderDocumentDetails)entity.DocumentDetails,
                QuoteReport = entity.QuoteReport,

                DepartmentId = entity.FR_Department,
                SignatureDate = entity.SignatureDateTime
            };

            // The model is fully built from the entity's current values; later changes to the
            // entity are not reflected in it.
            return model;
        }
    }
}
