/*
 * Reads rows from the VAppointmentsForCalendarUpdate view and maps them to
 * AppointmentsForCalendarUpdateModel objects; nothing here writes data. A lookup by id returns
 * null when no row matches. The range query parses the stored date strings with
 * DateHelper.GetDateTime before comparing them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Managers {
    public class AppointmentsForCalendarUpdateManager : IAppointmentsForCalendarUpdateManager {
        private readonly IAppointmentsForCalendarUpdateViewRepository _appointmentRepository;

        public AppointmentsForCalendarUpdateManager(IAppointmentsForCalendarUpdateViewRepository appointmentRepository) {
            _appointmentRepository = appointmentRepository;
        }

        public AppointmentsForCalendarUpdateModel GetAppointment(int id) {
            var entity = _appointmentRepository.FirstOrDefault(x => x.IdAppointment == id);

            if (entity == null) {
                return null;
            }

            return BuildModelFromEntity(entity);
        }

        public List<AppointmentsForCalendarUpdateModel> GetAllAppointments() {
            return _appointmentRepository.Get().Select(BuildModelFromEntity).ToList();
        }

        /// <summary>
        /// Both StartDate and FinishDate must fall inside the inclusive range, so an appointment
        /// that starts inside it but finishes after maximumDate is left out. Each row's date
        /// strings are parsed again for every comparison.
        /// </summary>
        public List<AppointmentsForCalendarUpdateModel> GetAppointmentsInRange(DateTime minimumDate, DateTime maximumDate) {
            return _appointmentRepository.Get()
                .Where(x => DateHelper.GetDateTime(x.StartDate) >= minimumDate && DateHelper.GetDateTime(x.StartDate) <= maximumDate
                            && DateHelper.GetDateTime(x.FinishDate) >= minimumDate && DateHelper.GetDateTime(x.FinishDate) <= maximumDate)
                .Select(BuildModelFromEntity).ToList();
        }

        /// <summary>
        /// Checks existence through Any without building a model.
        /// </summary>
        public bool IsAppointmentExists(int id) {
            return _appointmentRepository.Any(x => x.IdAppointment == id);
        }
        
        /// <summary>
        /// Copies fields one to one and keeps StartDate and FinishDate in their stored form;
        /// Telefon1 maps to ContactMobile and Telefon2 to ContactPhone.
        /// </summary>
        private AppointmentsForCalendarUpdateModel BuildModelFromEntity(VAppointmentsForCalendarUpdate entity) {
            
            return new AppointmentsForCalendarUpdateModel {
                AppointmentId = entity.IdAppointment,
                ChangeFlag = entity.ChangeFlag,
                ContactMobile = entity.Telefon1,
                ContactName = entity.Kontakt,
                ContactPhone = entity.Telefon2,
                CustomerName = entity.KundeNavn,
                Description = entity.Description,
                Email = entity.ePostAdresse,
                FinishDate = entity.FinishDate,
                Location = entity.Location,
                OrderDescriptions = entity.OrderDescriptions,
                OrderId = entity.IdOrdre,
                OrderNumber = entity.Ordrenummer,
                Subject = entity.Subject,
                StartDate = entity.StartDate,
                WorkLocationAddress = entity.Arbeidssted,
                WorkLocationAddress2 = entity.ArbAdresse2,
                WorkLocationName = entity.ArbAdresseNavn,
                WorkLocationPostalCode = entity.ArbPostnr,
                WorkLocationStreet = entity.ArbGateNummer,
                WorkLocationTown = entity.ArbPoststed
            };
        }
    }
}
