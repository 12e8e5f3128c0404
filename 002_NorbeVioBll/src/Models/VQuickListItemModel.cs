/*
 * Flat model of one quick list entry. It holds the ids, names and numbers of its cost element,
 * income category and employee, along with quantity and time values and three consistency flags.
 * The start and stop times also have formatted text forms.
 */
using System;
using NorbeVio.Bll.Converters;

namespace NorbeVio.Bll.Models
{
    public class VQuickListItemModel
    {
        public int QuickListItemId { get; set; }
        public int FrQuickList { get; set; }        
        public int FrCostElement { get; set; }
        public string CostElementIdBaksystem { get; set; }
        public string CostElementDescription { get; set; }
        public int FrIncomeCategory { get; set; }
        public string IncomeCategoryName { get; set; }
        public string IncomeCategoryId { get; set; }
        public int FrEmployee { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeeId { get; set; }
        public double Quantity { get; set; }
        public int Unit { get; set; }
        public int HoursType { get; set; }
        public int MaxWeekForward { get; set; }
        public string Info { get; set; }
        public string EmployeeDepartmentName { get; set; }
        public DateTime? StartTime { get; set; }
        public DateTime? StopTime { get; set; }
        /// <summary>
        /// Formats only the time of day through FormatTimeSpanHoursMinutes and drops the date part;
        /// a missing time gives an empty string rather than null.
        /// </summary>
        public string StartTimeFormatted => StartTime?.TimeOfDay.FormatTimeSpanHoursMinutes() ?? string.Empty;
        public string StopTimeFormatted => StopTime?.TimeOfDay.FormatTimeSpanHoursMinutes() ?? string.Empty;

        public bool EmployeeDbConsistent { get; set; }
        public bool CostElementDbConsistent { get; set; }
        public bool IncomeCategoryDbConsistent { get; set; }
    }
}
