/*
 * Forwards each local appointment manager call unchanged to the instance behind _lazy.Value; the
 * constructor only passes the factory to the base class.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;
using System;
using System.Collections.Generic;

namespace NorbeVio.Bll.Managers
{
    public class LocalAppointmentManagerWrapper : ContainerObjectWrapper<ILocalAppointmentManager>, ILocalAppointmentManager
    {
        public void AddOrUpdateLocalAppointment(LocalAppointmentModel model) => _lazy.Value.AddOrUpdateLocalAppointment(model);

        public LocalAppointmentModel GetByAppointmentId(int appointmentId) => _lazy.Value.GetByAppointmentId(appointmentId);

        /// <summary>
        /// Null results for unknown ids pass straight through, so callers must handle null.
        /// </summary>
        public LocalAppointmentModel GetByLocalId(string localId) => _lazy.Value.GetByLocalId(localId);

        public List<LocalAppointmentModel> GetAll() => _lazy.Value.GetAll();

        public void DeleteByAppointmentId(int appointmentId) => _lazy.Value.DeleteByAppointmentId(appointmentId);

        public void Clear() => _lazy.Value.Clear();

        public LocalAppointmentManagerWrapper(Func<ILocalAppointmentManager> factory)
            : base(factory)
        {
        }
    }
}
