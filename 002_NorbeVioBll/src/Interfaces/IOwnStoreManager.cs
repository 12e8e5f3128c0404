/*
 * Declares access to the user's own store items: searches capped by name at 500 items, lookups by
 * article or item number and wholesaler id, adding and editing items, amount changes and sync
 * bookkeeping.
 */
using NorbeVio.Bll.Models;
using System.Collections.Generic;

namespace NorbeVio.Bll.Interfaces
{
    public interface IOwnStoreManager
    {
        /// <summary>
        /// filterId is a long, while the stock-taking variant below uses hideCounted and scanned
        /// flags instead.
        /// </summary>
        IEnumerable<OwnStoreItem> GetFirst500OwnStoreItems(string searchText, long filterId);

        IEnumerable<OwnStoreItem> GetFirst500OwnStoreItemsForStockTaking(string searchText, bool hideCounted, bool scanned);
        List<PickerItemModel> GetStockControlFilterItems();

        StoreModel GetUserStore();

        OwnStoreItem GetItemFromOwnStore(string itemNumber, int wholesalerId);

        IEnumerable<OwnStoreItem> GetItemsFromOwnStoreByDifferentSuppliers(string itemNumber, int wholesalerId);

        bool IsItemAlreadyExists(string itemNumber);

        void AddNewItem(OwnStoreItem item);

        /// <summary>
        /// The old item number and old wholesaler id are passed with the edited model. They are the
        /// same article-number and wholesaler-id pair that GetStoreItem and GetItemFromOwnStore
        /// take.
        /// </summary>
        void EditItem(OwnStoreItem model, string oldItemNumber, int oldWholesalerId);

        OwnStoreItem GetStoreItem(string articleNumber, int wholesalerId);

        /// <summary>
        /// Takes an amountDelta rather than an absolute amount.
        /// </summary>
        void UpdateItemsAmount(string articleNumber, int wholesalerId, double amountDelta);

        void UpdateOwnStoreItem(OwnStoreItem model);

        IEnumerable<OwnStoreItem> GetAllStoreItems(string searchText);

        void ClearSyncInfo();

        void TranserStoreSyncData();

        int GetOwnStoreCount();
    }
}
