/*
 * Keeps local records that pair an appointment id with a local id, a finish date and an order
 * flag, stored through the repository. Lookups by either id turn the stored entity into a
 * LocalAppointmentModel.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Managers
{
    public class LocalAppointmentManager : ILocalAppointmentManager
    {
        private readonly ILocalAppointmentRepository _localAppointmentRepository;

        public LocalAppointmentManager(ILocalAppointmentRepository localAppointmentRepository)
        {
            _localAppointmentRepository = localAppointmentRepository;
        }

        public void AddOrUpdateLocalAppointment(LocalAppointmentModel model)
        {
            // Matches on AppointmentId rather than the local id, so calling this again for the
            // same appointment updates the record instead of inserting a new one.
            var existingAppointment = _localAppointmentRepository.FirstOrDefault(x => x.AppointmentId == model.AppointmentId);

            if (existingAppointment == null)
            {
                existingAppointment = new LocalAppointment
                {
                    AppointmentId = model.AppointmentId,
                    LocalId = model.LocalId,
                    FinishDate = DateHelper.ConvertToSqlDateText(model.FinishDateTime, false),
                    IsOrderAppointment = model.IsOrderAppointment ? 1 : 0
                };

                _localAppointmentRepository.Create(existingAppointment);
            }
            else
            {
                // On update only LocalId changes; the stored FinishDate and IsOrderAppointment
                // keep their original values even if the model carries new ones.
                existingAppointment.LocalId = model.LocalId;
                _localAppointmentRepository.Update(existingAppointment);
            }
        }

        public LocalAppointmentModel GetByAppointmentId(int appointmentId)
        {
            var entity = _localAppointmentRepository.FirstOrDefault(x => x.AppointmentId == appointmentId);
            if (entity == null)
            {
                return null;
            }

            // Returns null when no entity matches; otherwise the stored text date and numeric flag
            // are passed to the model constructor as stored.
            return new LocalAppointmentModel(appointmentId, entity.LocalId, entity.FinishDate, entity.IsOrderAppointment);
        }

        public LocalAppointmentModel GetByLocalId(string localId)
        {
            var entity = _localAppointmentRepository.FirstOrDefault(x => x.LocalId == localId);
            if (entity == null)
            {
                return null;
            }

            // The localId argument can stand in for the entity's value because the filter
            // guarantees the two are equal.
            return new LocalAppointmentModel(entity.AppointmentId, localId, entity.FinishDate, entity.IsOrderAppointment);
        }

        public List<LocalAppointmentModel> GetAll()
        {
            // Passes a null filter to Get and maps each entity the same way as the single lookups.
            return _localAppointmentRepository.Get(null).Select(x => new LocalAppointmentModel(x.AppointmentId, x.LocalId, x.FinishDate, x.IsOrderAppointment)).ToList();
        }

        public void DeleteByAppointmentId(int appointmentId)
        {
            var entity = _localAppointmentRepository.FindById(appointmentId);

            if (entity != null)
            {
                _localAppointmentRepository.Remove(entity);
            }
        }

        public void Clear()
        {
            foreach (var record in _localAppointmentRepository.Get(null))
            {
                _localAppointmentRepository.Remove(record);
            }
        }
    }
}
