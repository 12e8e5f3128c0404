/*
 * Counts overdue quotes and flags quotes as changed through direct SQL on QuoteOrder.
 */
using System;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class QuoteOrderRepository : BaseRepositoryAsync<QuoteOrder>, IQuoteOrderRepository
    {
        /// <summary>
        /// ValidUntil is compared as text against the current time, formatted by DateHelper. The
        /// result is correct only if stored values use that same sortable format. Only Status 0
        /// rows count.
        /// </summary>
        public int CountOverdueQuotes()
        {
            var dateTimeText = DateHelper.ConvertToSqlDateText(DateTime.Now, true);
            return ExecuteScalar<int>("SELECT Count(*) FROM QuoteOrder WHERE Status = 0 AND ValidUntil < '" + dateTimeText + "'");
        }

        /// <summary>
        /// Sets only the Changed flag to 1 and touches no other columns.
        /// </summary>
        public void MarkQuoteAsChanged(int quoteId)
        {
            Execute("UPDATE QuoteOrder SET Changed = 1 WHERE ID_QuoteOrder = ?", quoteId);
        }
    }
}
