/*
 * Creates, reads and updates appointments and asks ICalendarService to add or update the matching
 * event after each create or update. Models are converted to Appointment entities and back, and
 * planned start and finish dates are stored as database date strings. Saving with status Next
 * first calls ClearAllActiveTasks on the repository. AdjustActualDatesBasedOnState computes actual
 * start and finish times for a status change without touching storage.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Services.Calendar;
using NorbeVio.Core.Helpers;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using System;
using NorbeVio.Bll.Converters;
using NorbeVio.Dal.Core;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Managers {
    public class AppointmentManager : IAppointmentManager {
        private readonly IAppointmentRepository _appointmentRepository;
        private readonly ICalendarService _calendarService;

        public AppointmentManager(IAppointmentRepository appointmentRepository, ICalendarService calendarService) {
            _appointmentRepository = appointmentRepository;
            _calendarService = calendarService;
        }

        public int CreateAppointment(AppointmentModel model) {
            var entity = BuildEntityFromModel(model);

            // ClearAllActiveTasks runs before the write only for status Next; other statuses leave
            // existing tasks as they are.
            if (model.TaskStatus == AppointmentTaskStatus.Next) {
                _appointmentRepository.ClearAllActiveTasks();
            }

            // Any Id on the incoming model is replaced by the repository's next id, which is also
            // the value returned.
            entity.IdAppointment = _appointmentRepository.GetNextId();
            _appointmentRepository.Create(entity);

            // Called only after the row has been created, using the newly assigned id.
            _calendarService.AddOrUpdateEventAsync(entity.IdAppointment);

            return entity.IdAppointment;
        }

        public AppointmentModel GetAppointmentById(int id) {
            var entity = _appointmentRepository.FirstOrDefault(x => x.IdAppointment == id);

            // An unknown id yields null instead of an exception.
            if (entity == null) {
                return null;
            }

            return BuildModelFromEntity(entity);
        }

        public void UpdateAppointment(AppointmentModel model) {
            // Unlike CreateAppointment, this keeps the model's own Id, so the update targets the
            // row with that id.
            var entity = BuildEntityFromModel(model);

            if (model.TaskStatus == AppointmentTaskStatus.Next) {
                _appointmentRepository.ClearAllActiveTasks();
            }
            
            _appointmentRepository.Update(entity);

            _calendarService.AddOrUpdateEventAsync(entity.IdAppointment);
        }

        public List<AppointmentModel> GetAll() {
            return _appointmentRepository.Get().Select(BuildModelFromEntity).ToList();
        }

        #region Extensions

        /// <summary>
        /// Planned dates become database strings through GetDbDateTimeString, and
        /// BuildModelFromEntity reverses this with GetDateTime; actual dates go through the
        /// Converted properties instead.
        /// </summary>
        private Appointment BuildEntityFromModel(AppointmentModel model) {
            return new Appointment {
                Location = model.Location,
                Description = model.Description,
                Subject = model.Subject,
                FrOrdre = model.OrderId,
                IdAppointment = model.Id,
                StartDate = model.StartDate.GetDbDateTimeString(),
                FinishDate = model.FinishDate.GetDbDateTimeString(),
                ChangeFlag = model.ChangeFlag,
                FR_Ansatt = model.EmployeeId,
                TaskStatus = model.TaskStatus,
                ActualStartDateConverted = model.ActualStartDate,
                ActualEndDateConverted = model.ActualFinishDate
            };
        }

        private AppointmentModel BuildModelFromEntity(Appointment entity) {
            return new AppointmentModel {
                Location = entity.Location,
                Description = entity.Description,
                Subject = entity.Subject,
                OrderId = entity.FrOrdre,
                Id = entity.IdAppointment,
                StartDate = entity.StartDate.GetDateTime(),
                FinishDate = entity.FinishDate.GetDateTime(),
                ChangeFlag = entity.ChangeFlag,
                EmployeeId = entity.FR_Ansatt,
                TaskStatus = entity.TaskStatus,
                ActualStartDate = entity.ActualStartDateConverted,
                ActualFinishDate = entity.ActualEndDateConverted
            };
        }

        #endregion

        public List<Appointment> GetTasksByOrderId(int orderId) {
            return this._appointmentRepository.Get(x => x.FrOrdre == orderId).ToList();
        }

        /// <summary>
        /// The repository returns the stored date string, which GetDateTime turns into a DateTime.
        /// </summary>
        public DateTime GetStartOfLastTaskByOrderId(int orderId) {
            return this._appointmentRepository.GetStartOfLastTaskByOrderId(orderId).GetDateTime();
        }

        /// <summary>
        /// Started, Paused and Next keep an existing actual start or set it to now without seconds,
        /// and clear the finish. Finished sets the finish to now and fills a missing start with
        /// that same moment. NotStarted clears both, and any other status returns the old values.
        /// Example: Finished with no start at 10:15:40 gives a start and finish of 10:15.
        /// </summary>
        public AppointmentModel AdjustActualDatesBasedOnState(AppointmentTaskStatus state, DateTime? actualStartDateOld, DateTime? actualFinishDateOld) {
            var actualStartDate = actualStartDateOld;
            var actualFinishDate = actualFinishDateOld;

            switch (state) {
                case AppointmentTaskStatus.Started:
                case AppointmentTaskStatus.Paused:
                case AppointmentTaskStatus.Next:
                    actualStartDate = actualStartDate ?? Converters.DateHelper.GetCurrentDateTimeWithNoSeconds();
                    actualFinishDate = null;
                    break;

                case AppointmentTaskStatus.Finished:
                    actualFinishDate = Converters.DateHelper.GetCurrentDateTimeWithNoSeconds();
                    actualStartDate = actualStartDate ?? actualFinishDate;
                    break;

                case AppointmentTaskStatus.NotStarted:
                    actualStartDate = null;
                    actualFinishDate = null;
                    break;
            }

            // Only the two actual dates are set on the returned model; all other properties keep
            // their defaults.
            return new AppointmentModel {
                ActualStartDate = actualStartDate,
                ActualFinishDate = actualFinishDate
            };
        }
    }
}
