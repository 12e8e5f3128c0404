/*
 * Declares asynchronous server-sync operations. These activate an order participant, change one
 * task's status or all unfinished ones, fetch equipment history and messages, send article
 * queries, and report timer changes.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Core.Navigation;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface ISyncHelper
    {
        Task ActivateParticipantAsync(int orderId, int employeeId, DateTime? actualStartDate, IDialogService dialogService);
        Task ChangeTaskStatusAsync(int taskId, AppointmentTaskStatus oldStatus, bool negativeOrderId);
        Task ChangeAllNotFinishedTaskStatusAsync(int orderId);
        Task<string> GetEquipmentHistoryAsync(int installationId, int dataType, int orderId, int checklistId, int checklistTypeId);
        Task<string> SendArticleQueryAsync(string articleNumber, double amount);
        Task TMSTimerChangedAsync();
        /// <summary>
        /// The flag is a TaskTimerStatusFlag: StopMode, which is -1, or one of the three timer
        /// kinds.
        /// </summary>
        Task TaskTimerStatusAsync(int orderId, TaskTimerStatusFlag flag);
        Task GetEquipmentMessages(int installationId, DateTime? lastSyncDateTime);
    }
}
