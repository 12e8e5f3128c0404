/*
 * Lets callers hold an IStoreUpdateManager before the real one is built: the constructor only
 * stores the factory inside a Lazy, and the factory runs on the first call to any method. Every
 * later call reuses that one instance. Each method reads the instance and forwards its arguments
 * unchanged, returning the inner manager's result where there is one.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Models;
using NorbeVio.Core.Logging;
using System;
using System.Collections.Generic;

namespace NorbeVio.Bll.Managers
{
    public class StoreUpdateManagerWrapper : IStoreUpdateManager
    {
        /// <summary>
        /// Holds the deferred inner manager; it is created by the factory on the first Value read
        /// and then kept for the wrapper's lifetime.
        /// </summary>
        private readonly Lazy<IStoreUpdateManager> _storeUpdateManagerImplementation;

        public StoreUpdateManagerWrapper(Func<IStoreUpdateManager> factory)
        {
            // The single-argument Lazy constructor uses thread-safe execution, so concurrent first
            // calls still run the factory once; an exception from the factory is cached and
            // rethrown on later reads.
            _storeUpdateManagerImplementation = new Lazy<IStoreUpdateManager>(factory);
        }

        public string UpdateStoreFromNewMaterial(Materiell materialEntity, bool generateSyncStoreMovement, bool showWarningMessage)
        {
            return _storeUpdateManagerImplementation.Value.UpdateStoreFromNewMaterial(materialEntity, generateSyncStoreMovement, showWarningMessage);
        }

        /// <summary>
        /// The previous amount, store, planned quantity and delta store are passed through as
        /// given; this wrapper does no comparison of old and new values.
        /// </summary>
        public string UpdateStoreFromEditedMaterial(Materiell materialEntity, bool generateSyncStoreMovement, bool showWarningMessage, double previousAmount, int previousStore, double previousPlannedQuantity, int previousDeltaStore)
        {
            return _storeUpdateManagerImplementation.Value.UpdateStoreFromEditedMaterial(materialEntity, generateSyncStoreMovement, showWarningMessage, previousAmount, previousStore, previousPlannedQuantity, previousDeltaStore);
        }

        public void UpdateStoreFromStoreMovements(IEnumerable<PurchaseOrderItemModel> storeMovements)
        {
            _storeUpdateManagerImplementation.Value.UpdateStoreFromStoreMovements(storeMovements);
        }

        public void UpdateStoreFromPurchaseOrder(IEnumerable<DeliveryNoteItem> deliveryNoteItems, int supplierId)
        {
            _storeUpdateManagerImplementation.Value.UpdateStoreFromPurchaseOrder(deliveryNoteItems, supplierId);
        }

        public void UpdateStoreFromPurchaseOrder(PurchaseOrderConfirmItemModel purchaseOrderItem)
        {
            _storeUpdateManagerImplementation.Value.UpdateStoreFromPurchaseOrder(purchaseOrderItem);
        }

        public void UpdateStoreFromPurchaseOrder(IEnumerable<BestillingVare> purchaseOrderItems)
        {
            _storeUpdateManagerImplementation.Value.UpdateStoreFromPurchaseOrder(purchaseOrderItems);
        }
    }
}
