/*
 * Defers creation of the real ISyncStoreChangeManager by giving the factory to the
 * ContainerObjectWrapper base. Each of the four InsertStoreMovement overloads forwards its
 * arguments unchanged to the instance held in the base's _lazy. The instance is first obtained
 * when any of these methods is called.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;
using System;

namespace NorbeVio.Bll.Managers
{
    public class SyncStoreChangeManagerWrapper : ContainerObjectWrapper<ISyncStoreChangeManager>, ISyncStoreChangeManager
    {
        public SyncStoreChangeManagerWrapper(Func<ISyncStoreChangeManager> factory) : base(factory)
        {
        }

        /// <summary>
        /// The storeId checks, including the exception for a negative id, happen in the inner
        /// manager, so they surface through this call unchanged.
        /// </summary>
        public void InsertStoreMovement(string itemNumber, int supplierId, double amount, int storeId, int type, int fR_FromStore)
        {
            _lazy.Value.InsertStoreMovement(itemNumber, supplierId, amount, storeId, type, fR_FromStore);
        }

        public void InsertStoreMovement(OwnStoreItem item, double amount, int storeId, int type, int fR_FromStore)
        {
            _lazy.Value.InsertStoreMovement(item, amount, storeId, type, fR_FromStore);
        }

        public void InsertStoreMovement(MaterialItemModel item)
        {
            _lazy.Value.InsertStoreMovement(item);
        }

        public void InsertStoreMovement(MaterialItemModel item, double quantity, int storeId)
        {
            _lazy.Value.InsertStoreMovement(item, quantity, storeId);
        }
    }
}
