/*
 * Exposes the own-store item operations through a wrapper that implements IOwnStoreManager and
 * forwards each call unchanged to the manager instance reached through _lazy.Value. The inherited
 * ContainerObjectWrapper base receives the factory given to the constructor and provides _lazy. No
 * member adds logic, checks or conversion of its own, so arguments, return values and exceptions
 * pass straight through. Callers use this type wherever an IOwnStoreManager is expected, and the
 * real manager is resolved only when a member reads _lazy.Value.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;

namespace NorbeVio.Bll.Managers
{
    /// <summary>
    /// Any new IOwnStoreManager member must be added here as another one-line forward, or this
    /// class no longer satisfies the interface.
    /// </summary>
    public class OwnStoreManagerWrapper : ContainerObjectWrapper<IOwnStoreManager>, IOwnStoreManager
    {
        public IEnumerable<OwnStoreItem> GetFirst500OwnStoreItems(string searchText, long filterId)
        {
            return _lazy.Value.GetFirst500OwnStoreItems(searchText, filterId);
        }

        public IEnumerable<OwnStoreItem> GetFirst500OwnStoreItemsForStockTaking(string searchText, bool hideCounted, bool scanned)
        {
            return _lazy.Value.GetFirst500OwnStoreItemsForStockTaking(searchText, hideCounted, scanned);
        }

        public List<PickerItemModel> GetStockControlFilterItems()
        {
            return _lazy.Value.GetStockControlFilterItems();
        }

        public StoreModel GetUserStore()
        {
            return _lazy.Value.GetUserStore();
        }

        public OwnStoreItem GetItemFromOwnStore(string itemNumber, int wholesalerId)
        {
            return _lazy.Value.GetItemFromOwnStore(itemNumber, wholesalerId);
        }

        public IEnumerable<OwnStoreItem> GetItemsFromOwnStoreByDifferentSuppliers(string itemNumber, int wholesalerId)
        {
            return _lazy.Value.GetItemsFromOwnStoreByDifferentSuppliers(itemNumber, wholesalerId);
        }

        public bool IsItemAlreadyExists(string itemNumber)
        {
            return _lazy.Value.IsItemAlreadyExists(itemNumber);
        }

        public void AddNewItem(OwnStoreItem item)
        {
            _lazy.Value.AddNewItem(item);
        }

        public void EditItem(OwnStoreItem model, string oldItemNumber, int oldWholesalerId)
        {
            _lazy.Value.EditItem(model, oldItemNumber, oldWholesalerId);
        }

        public OwnStoreItem GetStoreItem(string articleNumber, int wholesalerId)
        {
            return _lazy.Value.GetStoreItem(articleNumber, wholesalerId);
        }

        public void UpdateItemsAmount(string articleNumber, int wholesalerId, double amountDelta)
        {
            _lazy.Value.UpdateItemsAmount(articleNumber, wholesalerId, amountDelta);
        }

        public void UpdateOwnStoreItem(OwnStoreItem model)
        {
            _lazy.Value.UpdateOwnStoreItem(model);
        }

        public IEnumerable<OwnStoreItem> GetAllStoreItems(string searchText)
        {
            return _lazy.Value.GetAllStoreItems(searchText);
        }

        public void ClearSyncInfo()
        {
            _lazy.Value.ClearSyncInfo();
        }

        /// <summary>
        /// The member name is spelled as the interface declares it, so renaming it here alone
        /// breaks the interface implementation.
        /// </summary>
        public void TranserStoreSyncData()
        {
            _lazy.Value.TranserStoreSyncData();
        }

        public int GetOwnStoreCount()
        {
            return _lazy.Value.GetOwnStoreCount();
        }

        /// <summary>
        /// The factory goes to the base class, which backs _lazy; nothing here calls it directly.
        /// </summary>
        public OwnStoreManagerWrapper(System.Func<IOwnStoreManager> factory) : base(factory)
        {
        }
    }
}
