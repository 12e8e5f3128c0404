/*
 * Implements IQuoteOrderHoursAndCostsManager by handing every call, unchanged, to the manager held
 * in the inherited _lazy field. The base class receives the factory given to the constructor, so
 * callers depend on the interface while the concrete manager and its repositories come from that
 * factory. The wrapper adds no logic, so its results, side effects and failures are those of the
 * wrapped manager.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.SearchParameters;
using NorbeVio.Core.Composition;

namespace NorbeVio.Bll.Managers
{
    public class QuoteOrderHoursAndCostsManagerWrapper : ContainerObjectWrapper<IQuoteOrderHoursAndCostsManager>,
        IQuoteOrderHoursAndCostsManager
    {
        /// <summary>
        /// The factory goes straight to the base class; the wrapper itself stores nothing.
        /// </summary>
        public QuoteOrderHoursAndCostsManagerWrapper(Func<IQuoteOrderHoursAndCostsManager> factory) : base(factory)
        {
        }

        public QuoteOrderHoursAndCostsModel GetQuoteOrderHoursAndCostsById(int id)
        {
            return _lazy.Value.GetQuoteOrderHoursAndCostsById(id);
        }

        public void AddQuoteOrderHoursAndCosts(QuoteOrderHoursAndCostsModel model)
        {
            _lazy.Value.AddQuoteOrderHoursAndCosts(model);
        }

        public void UpdateQuoteOrderHoursAndCosts(QuoteOrderHoursAndCostsModel model)
        {
            _lazy.Value.UpdateQuoteOrderHoursAndCosts(model);
        }

        public List<QuoteOrderHoursAndCostsModel> GetQuoteHoursAndCostsByQuoteId(int quoteId, SortingInfo sorting,
            HcSearchParameters searchParams)
        {
            // Null sorting and search parameters pass through as they are and are handled by the
            // wrapped manager.
            return _lazy.Value.GetQuoteHoursAndCostsByQuoteId(quoteId, sorting, searchParams);
        }

        public List<QuoteOrderHoursAndCostsModel> GetQuoteHoursAndCostsNotAddedToOrderByQuoteId(int quoteId)
        {
            return _lazy.Value.GetQuoteHoursAndCostsNotAddedToOrderByQuoteId(quoteId);
        }

        public void DeleteQuoteHoursAndCost(QuoteOrderHoursAndCostsModel selectedModel)
        {
            // Also flags the parent quote order as changed, as the wrapped manager does.
            _lazy.Value.DeleteQuoteHoursAndCost(selectedModel);
        }

        public void MarkAsAddedToOrder(int id)
        {
            _lazy.Value.MarkAsAddedToOrder(id);
        }

        public IEnumerable<SalaryCode> GetAssignedSalaryCodes(int quoteOrderId)
        {
            return _lazy.Value.GetAssignedSalaryCodes(quoteOrderId);
        }
    }
}
