/*
 * Offers four InsertStoreMovement overloads. They take a raw item number with supplier, an
 * OwnStoreItem, or a MaterialItemModel with or without an explicit quantity and store.
 */
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface ISyncStoreChangeManager
    {
        void InsertStoreMovement(string itemNumber, int supplierId, double amount, int storeId, int type, int fR_FromStore);
        void InsertStoreMovement(OwnStoreItem item, double amount, int storeId, int type, int fR_FromStore);
        void InsertStoreMovement(MaterialItemModel item);
        void InsertStoreMovement(MaterialItemModel item, double quantity, int storeId);
    }
}
