/*
 * Carries the inputs for an hours summary report: the date range, the selected employees, an order
 * id and three grouping captions. It also offers a helper that extracts the employee ids used to
 * filter the repository queries. SelectedEmployee is an immutable triple of id, name and
 * back-office id.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Managers.Reports.HoursSummary
{
    public class HoursSummaryReportParameters
    {
        public DateRange Range { get; set; }
        public List<SelectedEmployee> Employees { get; set; }
        public int OrderId { get; set; }
        public string Groupings1Label { get; set; }
        public string Groupings2Label { get; set; }
        public string Groupings3Label { get; set; }

        /// <summary>
        /// Returns a new list on each call, empty when Employees is null. The list keeps selection
        /// order and any duplicate ids.
        /// </summary>
        public List<int> GetEmployeeIds()
        {
            var result = new List<int>();
            if (Employees != null)
            {
                foreach (var employee in Employees)
                {
                    result.Add(employee.Id);
                }
            }
            return result;
        }
    }

    public class SelectedEmployee
    {
        public int Id { get; }
        public string Name { get; }
        public string BackOfficeId { get; }

        public SelectedEmployee(int id, string name, string backOfficeId)
        {
            Id = id;
            Name = name;
            BackOfficeId = backOfficeId;
        }
    }
}
