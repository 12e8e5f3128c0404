/*
 * Forwards every IQuoteOrderManager call unchanged to the manager read through `_lazy.Value`,
 * adding no logic of its own. The constructor only passes the factory to ContainerObjectWrapper,
 * so when and how often the factory runs is settled there. Each method returns exactly what the
 * inner manager returns and adds no try/catch, so exceptions pass straight through. Callers can
 * therefore hold this wrapper anywhere an IQuoteOrderManager is expected.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;
using NorbeVio.Core.Navigation;
using NorbeVio.Dal.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NorbeVio.Bll.Managers
{
    public class QuoteOrderManagerWrapper : ContainerObjectWrapper<IQuoteOrderManager>, IQuoteOrderManager
    {
        /// <summary>
        /// This class never calls the factory itself; it hands it to the base class, and the
        /// methods below reach the manager only through `_lazy.Value`.
        /// </summary>
        public QuoteOrderManagerWrapper(Func<IQuoteOrderManager> factory) : base(factory) { }

        public QuoteOrderModel GetQuoteOrder(int id)
        {
            return _lazy.Value.GetQuoteOrder(id);
        }

        public double GetQuotePrice(int quoteId)
        {
            return _lazy.Value.GetQuotePrice(quoteId);
        }

        /// <summary>
        /// The report bytes go through as given; any handling of a null or empty array is left to
        /// the inner manager.
        /// </summary>
        public void UpdateQuoteAmountLimitExceededStatus(int quoteId, QuoteOrderAmountLimitExceededStatus newState, byte[] quoteReport)
        {
            _lazy.Value.UpdateQuoteAmountLimitExceededStatus(quoteId, newState, quoteReport);
        }

        public void RejectQuote(QuoteOrderModel quoteModel, CategoryModel rejectReason, byte[] quoteReport)
        {
            _lazy.Value.RejectQuote(quoteModel, rejectReason, quoteReport);
        }

        public double GetQuoteTotal(int quoteId, QuoteOrderPricingType pricingType, QuoteOrderGrouping quoteOrderGrouping)
        {
            return _lazy.Value.GetQuoteTotal(quoteId, pricingType, quoteOrderGrouping);
        }

        /// <summary>
        /// A null fixedPrice is forwarded as null, because this wrapper supplies no default.
        /// </summary>
        public double GetCostMargin(int quoteId, QuoteOrderPricingType pricingType, QuoteOrderGrouping quoteOrderGrouping, double? fixedPrice)
        {
            return _lazy.Value.GetCostMargin(quoteId, pricingType, quoteOrderGrouping, fixedPrice);
        }

        public List<PickerItemModel> GetTermsOfPaymentPickerItems()
        {
            return _lazy.Value.GetTermsOfPaymentPickerItems();
        }

        public QuoteOrderTermsOfPayment GetTermsOfPayment(int termsOfPaymentId)
        {
            return _lazy.Value.GetTermsOfPayment(termsOfPaymentId);
        }

        public int CountTotalQuoteOrders()
        {
            return _lazy.Value.CountTotalQuoteOrders();
        }

        public int CountOverdueQuotes()
        {
            return _lazy.Value.CountOverdueQuotes();
        }

        public int SaveQuoteOrderModel(QuoteOrderModel quoteOrderModel)
        {
            return _lazy.Value.SaveQuoteOrderModel(quoteOrderModel);
        }

        public List<GroupingExpensesModel> GetGroupingRunningExpences(int quoteOrderId, QuoteOrderGrouping grouping)
        {
            return _lazy.Value.GetGroupingRunningExpences(quoteOrderId, grouping);
        }

        public void AcceptQuote(int quoteId, byte[] quoteReport)
        {
            _lazy.Value.AcceptQuote(quoteId, quoteReport);
        }

        public bool HasEntriesWithoutPrice(int quoteId)
        {
            return _lazy.Value.HasEntriesWithoutPrice(quoteId);
        }

        public void MarkQuoteOrderAsChanged(int quoteId)
        {
            _lazy.Value.MarkQuoteOrderAsChanged(quoteId);
        }

        /// <summary>
        /// The inner task is returned without being awaited. An exception thrown synchronously by
        /// the inner call surfaces here, and a faulted task surfaces when the caller awaits it.
        /// </summary>
        public Task<bool> CheckQuoteRequirementsBeforeAccept(int quoteId, IDialogService dialogService)
        {
            return _lazy.Value.CheckQuoteRequirementsBeforeAccept(quoteId, dialogService);
        }
    }
}
