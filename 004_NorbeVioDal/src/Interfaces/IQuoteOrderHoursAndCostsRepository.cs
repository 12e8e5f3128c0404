using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using System.Collections.Generic;

namespace NorbeVio.Dal.Interfaces
{
    /// <summary>
    /// Sums are returned as float, so large totals can lose precision.
    /// </summary>
    public interface IQuoteOrderHoursAndCostsRepository: IBaseRepository<QuoteOrderHoursAndCosts>
    {
        /// <summary>
        /// Calculates the sum of all hours prices for a specified quote
        /// </summary>
        /// <param name="quoteId">Id of a quote</param>
        /// <returns>Calculated sum</returns>
        float GetPriceSum(int quoteId);

        /// <summary>
        /// Calculates the sum of all hours costs for a specified quote
        /// </summary>
        /// <param name="quoteId">Id of a quote</param>
        /// <returns>Calculated sum</returns>
        float GetCostSum(int quoteId);

        /// <summary>
        /// Retrieves all hours/costs for a specified quote and grouping level
        /// </summary>
        /// <param name="quoteOrderId">Id of a quote</param>
        /// <param name="groupingLevel">Grouping level</param>
        /// <returns>List of grouped expenses</returns>
        List<GroupingExpenses> GetGroupingsExpences(int quoteOrderId, GroupingLevel groupingLevel);
    }
}
