/*
 * Carries every input needed to create absences for one employee over a date range, fixed at
 * construction, including how weekends are handled and the three grouping values.
 */
using System;
using NorbeVio.Bll.Enums;

namespace NorbeVio.Bll.Models
{
    public class AbsencesCreationModel
    {
        /// <summary>
        /// Every argument is stored as given, with no check of range or order, so ToDate may come
        /// before FromDate; the grouping values are passed in the order kb1, kb2, phase.
        /// </summary>
        public AbsencesCreationModel(int orderId, int employeeId, int costElementId, DateTime fromDate, DateTime toDate, WeekendOptions weekendOption, string infoText, string kb1, string kb2, string phase)
        {
            OrderId = orderId;
            EmployeeId = employeeId;
            CostElementId = costElementId;
            FromDate = fromDate;
            ToDate = toDate;
            WeekendOption = weekendOption;
            InfoText = infoText;
            Kb1 = kb1;
            Kb2 = kb2;
            Phase = phase;
        }
        public int OrderId { get; }
        public int EmployeeId { get; }
        public int CostElementId { get; }
        public DateTime FromDate { get; }
        public DateTime ToDate { get; }
        public WeekendOptions WeekendOption { get; }
        public string InfoText { get; }
        public string Phase { get; }
        public string Kb1 { get; }
        public string Kb2 { get; }
    }
}
