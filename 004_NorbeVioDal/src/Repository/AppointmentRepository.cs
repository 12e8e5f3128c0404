/*
 * Reads and rewrites the Appointment rows that belong to an order through FR_Ordre. Most writes
 * keep ChangeFlag 3 and otherwise set it to 1. Most reads and writes skip rows whose ChangeFlag is
 * 2, the value SetOrderTasksAsDeleted writes. GetDbDateTimeString turns dates into database text
 * before they reach SQL. SetRealStartDateUpdateTasksStates runs ClearAllActiveTasks first, so at
 * most one row holds TaskStatus 5, which GetActiveTaskId then reads.
 */
#region Using Directives

using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.Results;
using NorbeVio.Dal.Repository.Base;

using System;
using System.Linq;

using static System.Globalization.CultureInfo;
using static NorbeVio.Dal.Core.DateHelper;

#endregion

namespace NorbeVio.Dal.Repository
{
    internal class AppointmentRepository : BaseRepositoryAsync<Appointment>, IAppointmentRepository
    {
        /// <summary>
        /// Reads the ID of a row whose TaskStatus is 5, the status
        /// SetRealStartDateUpdateTasksStates assigns.
        /// </summary>
        public int GetActiveTaskId()
        {
            return ExecuteScalar<int>("SELECT ID_Appointment FROM Appointment WHERE TaskStatus = 5");
        }

        /// <summary>
        /// This count and the overdue count below come ready-made from the Result column of
        /// database views, with no filtering in C#.
        /// </summary>
        public int GetOpenTasks()
        {
            return ExecuteScalar<int>("SELECT Result FROM get_open_tasks");
        }

        public int GetOverdueTasks()
        {
            return ExecuteScalar<int>("SELECT Result FROM get_overdue_tasks");
        }

        /// <summary>
        /// NotFinished counts the order's rows that are neither TaskStatus 3 nor ChangeFlag 2, and
        /// Overdue counts those among them whose FinishDate is before now. An aggregate without
        /// GROUP BY always returns one row, so [0] exists even for an order with no tasks, and
        /// total() then gives 0 rather than NULL.
        /// </summary>
        public MyTasksResult GetTaskInfo(int orderId)
        {
            return GetRows<MyTasksResult>("SELECT count(*) AS NotFinished, total(CASE WHEN (datetime(FinishDate) < datetime('now')) THEN 1 ELSE 0 END) AS Overdue FROM Appointment WHERE FR_Ordre = " + orderId.ToString() + " and TaskStatus <> 3 and ChangeFlag <> 2", Array.Empty<object>())[0];
        }

                
        /// <summary>
        /// Returns the greatest FinishDate string among all the order's rows, ChangeFlag 2 rows
        /// included, compared as text. With no rows, Max returns null.
        /// </summary>
        public string GetStartOfLastTaskByOrderId(int orderId)
        {
            return GetRows<Appointment>("SELECT * FROM Appointment WHERE FR_Ordre = ?", orderId).Max<Appointment, string>(task => task.FinishDate);
        }


        /// <summary>
        /// Shifts the order's tasks so that none starts before date and each keeps its length: the
        /// new FinishDate is date plus the old FinishDate minus the old StartDate, in seconds. For
        /// example, a task from 08:00 to 10:00 moved to 09:00 ends at 11:00.
        /// </summary>
        public void SetRealStartDateUpdateTasksDates(int orderId, DateTime date)
        {
            string dateString = GetDbDateTimeString(date);

            // Applies only when no live task of the order starts before date. Then the
            // earliest-starting live tasks (all rows tied at MIN(StartDate)) move to date, so the
            // order's first task can be pushed later.
            string updateStartDate = $"UPDATE Appointment SET FinishDate = datetime(strftime('%s','{dateString}') + strftime('%s',FinishDate) - strftime('%s',StartDate), 'unixepoch'), StartDate = '{dateString}', ChangeFlag = CASE WHEN ChangeFlag = 3 THEN 3 ELSE 1 END  WHERE (SELECT COUNT(*) FROM Appointment WHERE StartDate < '{dateString}' AND FR_Ordre = {orderId} AND ChangeFlag<>2) = 0 AND StartDate = (SELECT MIN(StartDate) FROM Appointment WHERE FR_Ordre = {orderId} AND ChangeFlag<>2) AND FR_Ordre = {orderId} AND ChangeFlag<>2";
            Execute(updateStartDate);

            // Moves every live task of the order that starts before date up to date. The subquery
            // scans all orders, but the outer FR_Ordre condition limits the update to this one.
            string updateFinnishDate = $"UPDATE Appointment SET FinishDate = datetime(strftime('%s','{dateString}') + strftime('%s',FinishDate) - strftime('%s',StartDate), 'unixepoch'), StartDate = '{dateString}', ChangeFlag = CASE WHEN ChangeFlag = 3 THEN 3 ELSE 1 END WHERE ID_Appointment IN (SELECT ID_Appointment FROM Appointment WHERE StartDate < '{dateString}') AND FR_Ordre = {orderId} AND ChangeFlag<>2";
            Execute(updateFinnishDate);

            string updateOrderNo = $"UPDATE Appointment SET FinishDate = datetime(strftime('%s','{dateString}') + strftime('%s',FinishDate) - strftime('%s',StartDate), 'unixepoch'), StartDate = '{dateString}', ChangeFlag = CASE WHEN ChangeFlag = 3 then 3 ELSE 1 END  WHERE ID_Appointment IN (SELECT ID_Appointment FROM Appointment WHERE StartDate < '{dateString}') AND FR_Ordre = {orderId} AND ChangeFlag<>2";
            Execute(updateOrderNo);
        }

        /// <summary>
        /// Gives the order one task with TaskStatus 5, unless one of its live rows already has it.
        /// </summary>
        public void SetRealStartDateUpdateTasksStates(int orderId, DateTime date)
        {
            int activeTasksCount = ExecuteScalar<int>("SELECT COUNT(*) FROM Appointment WHERE TaskStatus = 5 AND FR_Ordre = ? AND ChangeFlag<>2",orderId);
            if(activeTasksCount > 0)
            {
                return;
            }

            string dateString = GetDbDateTimeString(date);

            // Resets TaskStatus 5 to 1 on every order's rows first, so after the update below only
            // this order's chosen task holds 5.
            ClearAllActiveTasks();
            // Picks the live, not-status-3 task with the earliest StartDate. ActualStartDate is
            // filled with date only while it is an empty string, so a start already recorded is
            // kept.
            Execute("UPDATE Appointment SET TaskStatus = 5, ChangeFlag = CASE WHEN ChangeFlag = 3 THEN 3 ELSE 1 END, ActualStartDate = CASE WHEN ActualStartDate = '' THEN ? ELSE ActualStartDate END WHERE ID_Appointment = (SELECT ID_Appointment FROM Appointment WHERE FR_Ordre = ? AND ChangeFlag <> 2 AND TaskStatus <> 3 ORDER BY StartDate LIMIT 1)",dateString, orderId);
        }

        /// <summary>
        /// A positive ID sets ChangeFlag 2 on every row of the order and keeps the rows; a zero or
        /// negative ID deletes the rows outright.
        /// </summary>
        public void SetOrderTasksAsDeleted(int orderid)
        {
            if (orderid > 0)
            {
                Execute("UPDATE Appointment SET ChangeFlag = 2 WHERE FR_Ordre = ?", orderid);
            }
            else
            {
                Execute("DELETE FROM Appointment WHERE FR_Ordre = ?", orderid);
            }

        }

        public void ClearAllActiveTasks()
        {
            // Unlike most updates here, ChangeFlag 2 is kept as well as 3, so resetting the status
            // does not turn excluded rows back into live ones.
            Execute("UPDATE Appointment SET TaskStatus = 1, ChangeFlag = CASE WHEN ChangeFlag = 3 THEN 3 WHEN ChangeFlag = 2 THEN 2 ELSE 1 END WHERE TaskStatus = 5");
        }

        /// <summary>
        /// Counts the order's rows except those with ChangeFlag 2.
        /// </summary>
        public int NumberOfAppintmentsLinkedToOrder(int orderId)
        {
            return ExecuteScalar<int>("SELECT count(*) FROM Appointment WHERE ChangeFlag<>2 AND FR_Ordre = " + orderId.ToString());
        }

        public void UpdateAppointmentsOnFinishOrder(int orderId, DateTime? finishDate, bool replanTasks)
        {
            string updateDateTime;
            string finnishDateTime;

            updateDateTime = GetDbDateTimeString(finishDate);
            finnishDateTime = GetDbDateTimeString(DateTime.Now);

            if (replanTasks)
            {
                // When replanning, any StartDate later than the finish date is pulled back to it.
                // Rows of every ChangeFlag are touched, but flags 2 and 3 are kept.
                Execute("UPDATE Appointment SET StartDate = ?, ChangeFlag = CASE WHEN ChangeFlag=3 THEN 3 WHEN ChangeFlag=2 THEN 2 ELSE 1 END WHERE StartDate>? AND FR_Ordre = ?", updateDateTime, updateDateTime, orderId);
                // FinishDate is clamped the same way. When the order has exactly one row in total,
                // that row's FinishDate is set to the finish date even if it was earlier.
                Execute("UPDATE Appointment SET FinishDate= ?, ChangeFlag = CASE WHEN ChangeFlag=3 THEN 3 WHEN ChangeFlag=2 THEN 2 ELSE 1 END WHERE (FinishDate>? OR (SELECT COUNT(*) FROM Appointment WHERE FR_Ordre = ?)=1) AND FR_Ordre = ?", updateDateTime, updateDateTime, orderId, orderId);
            }

            // Always runs: sets TaskStatus 3 on every row of the order and fills empty actual
            // start and end dates with the current time, not with finishDate.
            Execute("UPDATE Appointment SET TaskStatus = 3, ChangeFlag = CASE WHEN ChangeFlag=3 THEN 3 WHEN ChangeFlag=2 THEN 2 ELSE 1 END,ActualStartDate = CASE WHEN ActualStartDate='' THEN ? ELSE ActualStartDate END,ActualEndDate = CASE WHEN ActualEndDate='' THEN ? ELSE ActualEndDate END WHERE FR_Ordre = ?", finnishDateTime, finnishDateTime, orderId);
        }

        /// <summary>
        /// Overwrites the start and finish of every live row of the order with the order's own
        /// dates, so each task's separate schedule is replaced.
        /// </summary>
        public void UpdateOrderAppointmentsWithOrderDates(int orderId, DateTime? orderStartDate, DateTime? orderFinishDate)
        {
            var startDateString = GetDbDateTimeString(orderStartDate);
            var finishDateString = GetDbDateTimeString(orderFinishDate);

            var updateQuery = $"UPDATE Appointment SET StartDate = '{startDateString}', " +
                              $"FinishDate = '{finishDateString}', " +
                              $"ChangeFlag = " +
                                  $"(CASE WHEN ChangeFlag = 3 THEN 3 " +
                                      $"ELSE 1 " +
                                  $"END) " +
                              $"WHERE FR_Ordre = {orderId} " +
                              $"AND ChangeFlag <> 2";

            Execute(updateQuery);
        }
    }
}
