/*
 * Order finishing contract: loads the finish model and repair cause choices, checks for running
 * timers, pre-finishes with a date and a repair cause, and then marks the order finished, finishes
 * it without a signature or unfinishes it.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface IFinishOrderManager
    {
        List<PickerItemModel> GetRepairCauseCategories();

        FinishOrderModel GetFinishOrderModel(int orderId);

        /// <summary>
        /// There are two timer checks, one for work timers and one for any timer.
        /// </summary>
        bool HasWorkTimerRunning(int orderId);

        bool HasTimerRunning(int orderId);

        void PreFinishOrder(int orderId, System.DateTime finishDate, int repairCauseId);

        void MarkOrderAsFinished(int orderId);

        void FinishOrderWithNoSignature(int orderId);

        void UnfinishOrder(int orderId);
    }
}
