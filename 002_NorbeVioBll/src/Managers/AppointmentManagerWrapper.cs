/*
 * Defers to a real appointment manager through the base class's _lazy field. Every member, from
 * create and update to the date adjustment helper, passes its arguments unchanged and returns the
 * inner result. The factory given to the constructor goes to ContainerObjectWrapper, which
 * supplies the instance behind _lazy.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;
using NorbeVio.Dal.Models;
using System;
using System.Collections.Generic;

namespace NorbeVio.Bll.Managers
{
    public class AppointmentManagerWrapper : ContainerObjectWrapper<IAppointmentManager>, IAppointmentManager
    {
        public int CreateAppointment(AppointmentModel model) => _lazy.Value.CreateAppointment(model);
        public AppointmentModel GetAppointmentById(int id) => _lazy.Value.GetAppointmentById(id);
        public void UpdateAppointment(AppointmentModel model) => _lazy.Value.UpdateAppointment(model);
        public List<AppointmentModel> GetAll() => _lazy.Value.GetAll();
        public List<Appointment> GetTasksByOrderId(int orderId) => _lazy.Value.GetTasksByOrderId(orderId);
        public DateTime GetStartOfLastTaskByOrderId(int orderId) => _lazy.Value.GetStartOfLastTaskByOrderId(orderId);
        public AppointmentModel AdjustActualDatesBasedOnState(AppointmentTaskStatus state, DateTime? actualStartDateOld, DateTime? actualFinishDateOld) => _lazy.Value.AdjustActualDatesBasedOnState(state, actualStartDateOld, actualFinishDateOld);

        public AppointmentManagerWrapper(Func<IAppointmentManager> factory) : base(factory)
        {
        }
    }
}
