using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;
using System;
using System.Collections.Generic;

namespace NorbeVio.Bll.Managers
{
    /// <summary>
    /// Forwards every IFinishOrderManager call to an instance the factory builds lazily on first
    /// use.
    /// </summary>
    public class FinishOrderManagerWrapper : ContainerObjectWrapper<IFinishOrderManager>, IFinishOrderManager
    {
        public List<PickerItemModel> GetRepairCauseCategories()
        {
            return _lazy.Value.GetRepairCauseCategories();
        }

        public FinishOrderModel GetFinishOrderModel(int orderId)
        {
            return _lazy.Value.GetFinishOrderModel(orderId);
        }

        public bool HasWorkTimerRunning(int orderId)
        {
            return _lazy.Value.HasWorkTimerRunning(orderId);
        }

        public bool HasTimerRunning(int orderId)
        {
            return _lazy.Value.HasTimerRunning(orderId);
        }

        /// <summary>
        /// Pure pass-through; the SyncMark handling and calendar update happen in the wrapped
        /// manager.
        /// </summary>
        public void PreFinishOrder(int orderId, DateTime finishDate, int repairCauseId)
        {
            _lazy.Value.PreFinishOrder(orderId, finishDate, repairCauseId);
        }

        public void MarkOrderAsFinished(int orderId)
        {
            _lazy.Value.MarkOrderAsFinished(orderId);
        }

        public void FinishOrderWithNoSignature(int orderId)
        {
            _lazy.Value.FinishOrderWithNoSignature(orderId);
        }

        /// <summary>
        /// Pure pass-through; whether the repository-level unfinish runs is decided in the wrapped
        /// manager.
        /// </summary>
        public void UnfinishOrder(int orderId)
        {
            _lazy.Value.UnfinishOrder(orderId);
        }

        /// <summary>
        /// The factory runs on first member access, not here.
        /// </summary>
        public FinishOrderManagerWrapper(Func<IFinishOrderManager> factory) : base(factory)
        {

        }
    }
}
