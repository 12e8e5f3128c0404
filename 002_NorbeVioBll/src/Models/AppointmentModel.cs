/*
 * Plain data holder for one appointment of an order: only settable properties with no logic, and
 * change flag and task status reuse data-layer enums.
 */
using System;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Models
{
    /// <summary>
    /// An appointment (task) of an order, with its dates as DateTime values.
    /// </summary>
    public class AppointmentModel
    {
        public int Id { get; set; }
        public int OrderId { get; set; }
        public int EmployeeId { get; set; }
        public string Subject { get; set; }
        public string Location { get; set; }
        public string Description { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime FinishDate { get; set; }
        /// <summary>
        /// Nullable, unlike the planned dates, so an appointment may carry no actual times.
        /// </summary>
        public DateTime? ActualStartDate { get; set; }
        public DateTime? ActualFinishDate { get; set; }
        public AppointmentChangeFlag ChangeFlag { get; set; }
        public AppointmentTaskStatus TaskStatus { get; set; }
    }
}
