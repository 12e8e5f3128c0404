/*
 * Adds to the QuoteOrder repository an overdue quote count and a change marker for each quote id.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface IQuoteOrderRepository : IBaseRepository<QuoteOrder>
    {
        int CountOverdueQuotes();

        void MarkQuoteAsChanged(int quoteId);
    }
}
