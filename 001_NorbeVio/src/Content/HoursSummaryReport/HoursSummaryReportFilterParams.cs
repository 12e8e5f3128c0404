using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Managers.Reports.HoursSummary;
using NorbeVio.Bll.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NorbeVio.Content.HoursSummaryReport
{
    public class HoursSummaryReportFilterParams
    {
        public HoursSummaryReportPeriod Period { get; set; }
        public DateRange Range { get; set; }
        public List<SelectedEmployee> Employees { get; set; }
        public Func<HoursSummaryReportFilterParams, Task> SubmitCallback { get; set; }

        public List<int> GetEmployeeIds()
        {
            var ids = new List<int>();
            if (Employees != null)
            {
                foreach(var employee in Employees)
                {
                    ids.Add(employee.Id);
                }
            }
            return ids;
        }
    }
}
