/*
 * Builds the text payloads for sync requests and passes them to ISyncManager. Task-status and
 * timer requests first check the auto-sync flags in settings and return silently when these are
 * off. Task lines are tab-separated fields, each ending in a tab, so several appointments
 * concatenate into one message. Equipment and article queries use semicolon-separated fields and
 * turn any non-success result into SyncFailedException. Dates use one fixed pattern with invariant
 * culture.
 */
using System;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.Navigation;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Sync.Exceptions;
using NorbeVio.Sync.Interfaces;

namespace NorbeVio.Sync.Helpers
{
    public class SyncHelper : ISyncHelper
    {
        #region Properties

        private readonly ISyncManager _syncManager;
        private ISettingsManager _settingsManager;
        private IAppointmentRepository _appointmentRepository;

        /// <summary>
        /// Second-precision timestamp with no offset; formatted with invariant culture so
        /// separators do not depend on the device locale.
        /// </summary>
        private readonly string TaskSyncDateFormat = "yyyy-MM-dd'T'HH:mm:ss";

        #endregion

        #region Constructors

        public SyncHelper(ISyncManager syncManager, ISettingsManager settingsManager, IAppointmentRepository appointmentRepository)
        {
            _syncManager = syncManager;
            _settingsManager = settingsManager;
            _appointmentRepository = appointmentRepository;
        }

        #endregion

        #region PublicMethods

        public async Task ActivateParticipantAsync(int orderId, int employeeId, DateTime? actualStartDate, IDialogService dialogService)
        {
            // The message is the formatted start date followed by a tab, or empty when no date is
            // given; the manager's result is discarded.
            var additionalInfo = actualStartDate.HasValue
                ? actualStartDate.ToStringOrEmpty(TaskSyncDateFormat, CultureInfo.InvariantCulture) + "\t"
                : "";
            await _syncManager.StartSyncActivateParticipant(orderId, employeeId, additionalInfo);
        }

        public async Task ChangeTaskStatusAsync(int taskId, AppointmentTaskStatus oldStatus, bool negativeOrderId)
        {
            // Nothing is sent unless the task-status auto-sync flag is set in settings.
            if (!_settingsManager.GetSettings().AutoSyncInnstillinger.HasFlag(AutoSyncInnstillinger.AutoSyncTaskStatusChanged))
                return;

            // A task id of zero skips the appointment lookup and sends a fixed line with zero
            // order and appointment ids and empty remaining fields.
            if (taskId != 0)
            {
                var appointment = _appointmentRepository.FindById(taskId);
                // Skipped when the appointment is unknown or its status still equals oldStatus, so
                // only real changes are sent.
                if (appointment == null || appointment.TaskStatus == oldStatus)
                    return;

                // With a negative task id or a non-positive order id, the change is sent only when
                // the appointment is Deleted.
                if ((taskId <= 0 || appointment.FrOrdre <= 0) && appointment.TaskStatus != AppointmentTaskStatus.Deleted)
                    return;

                var taskMessage = GetTaskMessageString(appointment, negativeOrderId);
                await _syncManager.StartSyncChangeTaskStatus(taskMessage);
            }
            else
            {
                var taskMessage = "0\t0\t5\t\t\t\t\t";
                await _syncManager.StartSyncChangeTaskStatus(taskMessage);
            }
        }

        public async Task ChangeAllNotFinishedTaskStatusAsync(int orderId)
        {
            // Every appointment of the order that is not Finished is included. With none, an empty
            // message is still sent.
            var appointments = _appointmentRepository.Get(appointment =>
                appointment.TaskStatus != AppointmentTaskStatus.Finished && appointment.FrOrdre == orderId);

            var taskMessages = new StringBuilder();
            foreach (var appointment in appointments)
            {
                // Each line already ends in a tab, so lines are appended with no extra separator.
                taskMessages.Append(GetTaskMessageString(appointment, false));
            }

            await _syncManager.StartSyncChangeTaskStatus(taskMessages.ToString());
        }

        public async Task TaskTimerStatusAsync(int orderId, TaskTimerStatusFlag flag)
        {
            // Sent only when the timer-status auto-sync flag is set; otherwise returns without
            // contacting the manager.
            if (_settingsManager.GetSettings().AutoSyncInnstillinger.HasFlag(AutoSyncInnstillinger.TaskTimerStatus))
            {
                await _syncManager.StartSyncTaskTimerStatus(orderId, flag);
            }
        }

        public async Task<string> GetEquipmentHistoryAsync(int installationId, int dataType, int orderId, int checklistId, int checklistTypeId)
        {
            // For installation 12, data type 3, order 40 and checklist and type 0, the message is
            // "12;3;40;0;0".
            var syncMessage = string.Format("{0};{1};{2};{3};{4}", installationId, dataType, orderId, checklistId, checklistTypeId);
            var syncResult = await _syncManager.GetEquipmentHistoryAsync(syncMessage);

            // Any code other than Success throws. Codes without a mapped string produce an empty
            // message.
            if (syncResult.GetSyncResultCode() != SyncResultEnum.Success)
                throw new SyncFailedException(syncResult.GetFormattedErrorText() ?? string.Empty);

            return syncResult.ResultText;
        }

        public async Task GetEquipmentMessages(int installationId, DateTime? lastSyncDateTime)
        {
            // Without a date the message ends in a bare semicolon, such as "12;".
            var lastSync = lastSyncDateTime.HasValue
                ? lastSyncDateTime.ToStringOrEmpty(TaskSyncDateFormat, CultureInfo.InvariantCulture)
                : "";
            var syncMessage = string.Format("{0};{1}", installationId, lastSync);
            var syncResult = await _syncManager.GetEquipmentMessages(syncMessage);

            // On success nothing is returned; the result text is discarded.
            if (syncResult.GetSyncResultCode() != SyncResultEnum.Success)
                throw new SyncFailedException(syncResult.GetFormattedErrorText() ?? string.Empty);
        }

        public async Task<string> SendArticleQueryAsync(string articleNumber, double amount)
        {
            // The amount is formatted with the current culture, so its decimal separator can
            // differ by device, unlike the invariant dates.
            var syncMessage = string.Format("{0};{1}", articleNumber, amount);
            var syncResult = await _syncManager.SendArticleQueryAsync(syncMessage);

            if (syncResult.GetSyncResultCode() != SyncResultEnum.Success)
                throw new SyncFailedException(syncResult.GetFormattedErrorText() ?? string.Empty);

            return syncResult.ResultText;
        }

        public async Task TMSTimerChangedAsync()
        {
            await _syncManager.TMSTimerChangedAsync();
        }

        #endregion

        #region PrivateMethods

        /// <summary>
        /// Ten fields, each followed by a tab: order id, appointment id, status as its integer
        /// value, start, finish, subject, location, description, actual start and actual end.
        /// </summary>
        private string GetTaskMessageString(Appointment appointment, bool negativeOrderId)
        {
            var startDate = appointment.StartDateTime.ToStringOrEmpty(TaskSyncDateFormat, CultureInfo.InvariantCulture);
            var finishDate = appointment.FinishDateTime.ToStringOrEmpty(TaskSyncDateFormat, CultureInfo.InvariantCulture);
            var actualStartDate = appointment.ActualStartDateConverted.ToStringOrEmpty(TaskSyncDateFormat, CultureInfo.InvariantCulture);
            var actualEndDate = appointment.ActualEndDateConverted.ToStringOrEmpty(TaskSyncDateFormat, CultureInfo.InvariantCulture);

            // When negativeOrderId is true, order 40 is sent as -40.
            var orderId = negativeOrderId ? -appointment.FrOrdre : appointment.FrOrdre;

            return orderId + "\t" +
                   appointment.IdAppointment + "\t" +
                   (int)appointment.TaskStatus + "\t" +
                   startDate + "\t" +
                   finishDate + "\t" +
                   appointment.Subject + "\t" +
                   appointment.Location + "\t" +
                   appointment.Description + "\t" +
                   actualStartDate + "\t" +
                   actualEndDate + "\t";
        }

        #endregion
    }
}
