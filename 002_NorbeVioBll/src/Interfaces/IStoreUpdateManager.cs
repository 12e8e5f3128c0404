/*
 * Declares stock updates from new or edited material, from store movements and from purchase
 * orders. The edit variant receives the previous amount, store, planned quantity and delta store
 * along with the edited entity. Both material variants return a string and take flags for
 * generating a sync store movement and for showing a warning.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface IStoreUpdateManager
    {
        string UpdateStoreFromNewMaterial(Materiell materialEntity, bool generateSyncStoreMovement, bool showWarningMessage);

        string UpdateStoreFromEditedMaterial(Materiell materialEntity, bool generateSyncStoreMovement, bool showWarningMessage, double previousAmount, int previousStore, double previousPlannedQuantity, int previousDeltaStore);

        void UpdateStoreFromStoreMovements(IEnumerable<PurchaseOrderItemModel> storeMovements);

        void UpdateStoreFromPurchaseOrder(IEnumerable<DeliveryNoteItem> deliveryNoteItems, int supplierId);

        void UpdateStoreFromPurchaseOrder(PurchaseOrderConfirmItemModel purchaseOrderItem);

        void UpdateStoreFromPurchaseOrder(IEnumerable<BestillingVare> purchaseOrderItems);
    }
}
