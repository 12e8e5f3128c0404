/*
 * Declares reading of MyTaskModel lists: all tasks, tasks by order, holidays, and personal
 * holidays and sick leave. It also reads single tasks by id and declares two members that create
 * or update appointments for an order.
 */
using NorbeVio.Bll.Models;
using System.Collections.Generic;

namespace NorbeVio.Bll.Interfaces
{
    public interface IMyTaskManager
    {
        void UpdateOrderAppointmentsWhenReject(int orderId);
        List<MyTaskModel> GetTaskLists();

        void CreateDefaultOrderAppointment(OrderModel order);

        List<MyTaskModel> GetTaskListsByOrderId(int orderId);

        MyTaskModel GetTaskById(int id);

        List<MyTaskModel> GetHolidays();

        List<MyTaskModel> GetPersonalHolidaysAndSickleave();
    }
}
