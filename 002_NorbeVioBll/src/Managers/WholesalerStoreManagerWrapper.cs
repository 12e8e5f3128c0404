/*
 * Forwards GetWholesalerStores to the manager reached through _lazy.Value on the
 * ContainerObjectWrapper base, built from the constructor's factory, adding no logic.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;

namespace NorbeVio.Bll.Managers
{
    public class WholesalerStoreManagerWrapper : ContainerObjectWrapper<IWholesalerStoreManager>, IWholesalerStoreManager
    {
        public WholesalerStoreManagerWrapper(Func<IWholesalerStoreManager> factory) : base(factory)
        {
        }

        public IEnumerable<WholesalerStoreModel> GetWholesalerStores(int wholesalerConnectionId, string customerNumber)
        {
            // Returns the inner result as it is, including any deferred enumeration.
            return _lazy.Value.GetWholesalerStores(wholesalerConnectionId, customerNumber);
        }
    }
}
