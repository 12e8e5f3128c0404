/*
 * Declares the business-layer contract for quote orders. It covers loading and saving, price,
 * total and margin figures, acceptance, rejection and amount-limit status, terms of payment, and
 * counters. Accepting, rejecting and changing the limit status each take a byte array named
 * quoteReport along with the quote.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Navigation;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface IQuoteOrderManager
    {
        QuoteOrderModel GetQuoteOrder(int id);
        double GetQuotePrice(int quoteId);
        void UpdateQuoteAmountLimitExceededStatus(int quoteId, QuoteOrderAmountLimitExceededStatus newState, byte[] quoteReport);
        void RejectQuote(QuoteOrderModel quoteModel, CategoryModel rejectReason, byte[] quoteReport);
        double GetQuoteTotal(int quoteId, QuoteOrderPricingType pricingType, QuoteOrderGrouping quoteOrderGrouping);
        /// <summary>
        /// fixedPrice is nullable, so a margin can be requested with no fixed price given.
        /// </summary>
        double GetCostMargin(int quoteId, QuoteOrderPricingType pricingType, QuoteOrderGrouping quoteOrderGrouping,
            double? fixedPrice);
        List<PickerItemModel> GetTermsOfPaymentPickerItems();
        QuoteOrderTermsOfPayment GetTermsOfPayment(int termsOfPaymentId);
        int CountTotalQuoteOrders();
        int CountOverdueQuotes();
        /// <summary>
        /// Returns an int, while the other write methods here return nothing.
        /// </summary>
        int SaveQuoteOrderModel(QuoteOrderModel quoteOrderModel);
        List<GroupingExpensesModel> GetGroupingRunningExpences(int quoteOrderId, QuoteOrderGrouping grouping);
        void AcceptQuote(int quoteId, byte[] quoteReport);
        bool HasEntriesWithoutPrice(int quoteId);
        void MarkQuoteOrderAsChanged(int quoteId);
        /// <summary>
        /// Asynchronous and given an IDialogService; the caller receives a bool from the
        /// requirement check.
        /// </summary>
        Task<bool> CheckQuoteRequirementsBeforeAccept(int quoteId, IDialogService dialogService);
    }
}
