/*
 * Declares quote reads by search text or id, deletion, and per-quote checks and totals.
 */
using NorbeVio.Bll.Models;
using System.Collections.Generic;

namespace NorbeVio.Bll.Interfaces
{
    public interface IQuoteManager
    {
        List<QuoteModel> GetQuotes(string searchText);

        void DeleteQuote(QuoteModel quoteModel);

        bool HasEntriesWithoutPrice(int quoteId);

        /// <summary>
        /// Totals for hours and costs and for materials are returned as float, one quote at a time.
        /// </summary>
        float GetTotalHoursAndCostPricesByQuote(int quoteId);
        float GetTotalMaterialPricesByQuote(int quoteId);

        bool HasUnsyncedHoursAndCotsQuote(int quoteId);

        bool HasUnsyncedMaterialQuote(int quoteId);

        QuoteModel GetQuoteModel(int quoteId);
    }
}
