/*
 * Declares the business-layer contract for hours-and-cost lines on a quote order. It covers
 * reading a line by id, adding, updating and deleting lines, listing a quote's lines with sorting
 * and search filters, and marking lines as added to an order.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.SearchParameters;

namespace NorbeVio.Bll.Interfaces
{
    public interface IQuoteOrderHoursAndCostsManager
    {
        QuoteOrderHoursAndCostsModel GetQuoteOrderHoursAndCostsById(int id);
        void AddQuoteOrderHoursAndCosts(QuoteOrderHoursAndCostsModel model);
        void UpdateQuoteOrderHoursAndCosts(QuoteOrderHoursAndCostsModel model);
        List<QuoteOrderHoursAndCostsModel> GetQuoteHoursAndCostsByQuoteId(int quoteId, SortingInfo sorting, HcSearchParameters searchParams);
        List<QuoteOrderHoursAndCostsModel> GetQuoteHoursAndCostsNotAddedToOrderByQuoteId(int quoteId);
        void DeleteQuoteHoursAndCost(QuoteOrderHoursAndCostsModel selectedModel);
        /// <summary>
        /// Takes only the line's id. GetQuoteHoursAndCostsNotAddedToOrderByQuoteId works per quote
        /// instead.
        /// </summary>
        void MarkAsAddedToOrder(int id);
        IEnumerable<SalaryCode> GetAssignedSalaryCodes(int quoteOrderId);
    }
}
