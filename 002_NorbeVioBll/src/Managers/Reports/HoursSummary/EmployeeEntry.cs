/*
 * Pairs a selected employee with hours-summary rows, each row a key/value dictionary, plus one
 * totals dictionary; the constructor starts the row list empty and leaves the totals null.
 */
using NorbeVio.Resource.LocalizedStrings;
using System.Collections.Generic;

namespace NorbeVio.Bll.Managers.Reports.HoursSummary
{
    public class EmployeeEntry
    {
        public SelectedEmployee Employee { get; set; }

        public List<Dictionary<string, object>> HoursSummary { get; set; }

        public Dictionary<string, object> HoursSummaryTotals { get; set; }

        public EmployeeEntry(SelectedEmployee employee)
        {
            Employee = employee;
            HoursSummary = new List<Dictionary<string, object>>();
        }
    }
}
