/*
 * Repository contract for Appointment rows. It adds task counts, tracking of the active task, and
 * updates keyed by order id.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.Results;
using System;

namespace NorbeVio.Dal.Interfaces
{
    public interface IAppointmentRepository : IBaseRepository<Appointment>
    {
        int GetOpenTasks();
        int GetOverdueTasks();
        MyTasksResult GetTaskInfo (int orderId);
        /// <summary>
        /// This and the next member take the same order id and date. One is named for task dates,
        /// the other for task states.
        /// </summary>
        void SetRealStartDateUpdateTasksDates(int orderId, DateTime date);
        void SetRealStartDateUpdateTasksStates(int orderId, DateTime date);
        int GetActiveTaskId();
        void ClearAllActiveTasks();
        int NumberOfAppintmentsLinkedToOrder(int orderId);
        /// <summary>
        /// finishDate is nullable, and a bool passes replanTasks.
        /// </summary>
        void UpdateAppointmentsOnFinishOrder(int orderId, DateTime? finishDate, bool replanTasks);
        void SetOrderTasksAsDeleted(int orderid);
        /// <summary>
        /// Returns the start as a string, not a DateTime, so callers must parse it.
        /// </summary>
        string GetStartOfLastTaskByOrderId(int orderId);
        void UpdateOrderAppointmentsWithOrderDates(int orderId, DateTime? orderStartDate, DateTime? orderFinishDate);
    }
}
