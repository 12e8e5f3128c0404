/*
 * Builds hour-summary queries over a date range, a set of employees and an optional order.
 * GetSummary returns the view's rows, and GetTotals sums hours, km and other per employee.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class ReportHoursSummaryRepository : BaseRepositoryAsync<VReportHoursSummary>, IReportHoursSummaryRepository
    {
        public List<VReportHoursSummary> GetSummary(DateTime @from, DateTime to, List<int> employeeIds, int orderId)
        {
            // Turns the ids into a SQL list, so [3, 7] becomes "(3,7)"; an empty list yields "()".
            var e = $"({string.Join(",", employeeIds)})";
            // An order id of 0 means no order filter; both date bounds below are inclusive.
            var oId = orderId != 0 ? $" AND OrderId = {orderId}" : string.Empty;
            return GetRows<VReportHoursSummary>("SELECT * FROM ReportHoursSummaryView " +
                                               $" WHERE Date >= '{DateHelper.GetDbDateString(from)}' AND Date <= '{DateHelper.GetDbDateString(to)}' {oId}" +
                                               $" AND EmployeeID IN {e}");
        }

        public List<VReportHoursSummaryTotals> GetTotals(DateTime @from, DateTime to, List<int> employeeIds, int orderId)
        {
            var e = $"({string.Join(",", employeeIds)})";
            // The totals view names its order column IdOrdre, not OrderId.
            var oId = orderId != 0 ? $" AND IdOrdre = {orderId}" : string.Empty;
            // SQLite's total() gives 0.0 rather than NULL when an employee's group has no non-null
            // values.
            return GetRows<VReportHoursSummaryTotals>("SELECT EmployeeID, total(Hours) as Hours, total(Km) as Km, total(Other) as Other " +
                                                    "FROM ReportHoursSummaryTotalsView " +
                                                    $" WHERE Date >= '{DateHelper.GetDbDateString(from)}' AND Date <= '{DateHelper.GetDbDateString(to)}' {oId}" +
                                                    $" AND EmployeeID IN {e} GROUP BY EmployeeID");
        }
    }
}
