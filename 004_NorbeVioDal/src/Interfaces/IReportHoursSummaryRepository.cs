/*
 * Adds two queries that take the same date range, employee id list and order id: summary rows, and
 * their totals.
 */
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Interfaces.Base;
using System;
using System.Collections.Generic;

namespace NorbeVio.Dal.Interfaces
{
    public interface IReportHoursSummaryRepository : IBaseRepository<VReportHoursSummary>
    {
        List<VReportHoursSummary> GetSummary(DateTime from, DateTime to, List<int> employeeIds, int orderId);
        List<VReportHoursSummaryTotals> GetTotals(DateTime from, DateTime to, List<int> employeeIds, int orderId);
    }
}
