/*
 * Sums price and cost over a quote's QuoteOrderHoursAndCosts rows, both overall and per grouping
 * column, with the quote id bound as a parameter.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    class QuoteOrderHoursAndCostsRepository : BaseRepositoryAsync<QuoteOrderHoursAndCosts>, IQuoteOrderHoursAndCostsRepository
    {
        /// <summary>
        /// TOTAL returns 0.0 rather than NULL when the quote has no rows, so the float scalar is 0.
        /// GetCostSum below works the same way on Cost.
        /// </summary>
        public float GetPriceSum(int quoteId)
        {
            return ExecuteScalar<float>("SELECT TOTAL(Price * Quantity) AS Price FROM QuoteOrderHoursAndCosts WHERE FR_QuoteOrder = ?", quoteId);
        }

        public float GetCostSum(int quoteId)
        {
            return ExecuteScalar<float>("SELECT TOTAL(Cost * Quantity) AS Cost FROM QuoteOrderHoursAndCosts WHERE FR_QuoteOrder = ?", quoteId);
        }

        /// <summary>
        /// Maps the enum to one of three fixed column names, so only those names are placed into
        /// the SQL text; any other value throws before a query runs. Each group's Price is the sum
        /// of Price × Quantity. For example, rows in group A with 10 × 2 and 5 × 1 give A = 25.
        /// </summary>
        public List<GroupingExpenses> GetGroupingsExpences(int quoteOrderId, GroupingLevel groupingLevel)
        {
            string groupingCol;
            switch (groupingLevel)
            {
                case GroupingLevel.Grouping1:
                    groupingCol = "Grouping1";
                    break;

                case GroupingLevel.Grouping2:
                    groupingCol = "Grouping2";
                    break;

                case GroupingLevel.Grouping3:
                    groupingCol = "Grouping3";
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(groupingLevel), groupingLevel, null);
            }

            return GetRows<GroupingExpenses>(
                $"SELECT {groupingCol} AS Grouping, SUM(Price * Quantity) AS Price FROM QuoteOrderHoursAndCosts WHERE FR_QuoteOrder = ? group by {groupingCol}", quoteOrderId);
        }
    }
}
