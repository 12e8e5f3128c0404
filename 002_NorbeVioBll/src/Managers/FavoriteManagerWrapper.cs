/*
 * Implements IFavoriteManager by passing each call straight to _lazy.Value, which is built from
 * the factory given to the ContainerObjectWrapper base, so all favorite rules live in the wrapped
 * manager.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;
using System;

namespace NorbeVio.Bll.Managers
{
    public class FavoriteManagerWrapper : ContainerObjectWrapper<IFavoriteManager>, IFavoriteManager
    {
        public FavoriteManagerWrapper(Func<IFavoriteManager> factory) : base(factory)
        {
        }

        public void AddItemToFavorite(string itemNo, int frSupplier, bool addedManually, Func<FindMaterialModel> getFindMaterialFunc)
        {
            // The material callback is forwarded without being invoked, so it still runs only when
            // the wrapped manager needs it.
            _lazy.Value.AddItemToFavorite(itemNo, frSupplier, addedManually, getFindMaterialFunc);
        }

        public void RemoveItemFromFavorite(string itemNo, int frSupplier)
        {
            _lazy.Value.RemoveItemFromFavorite(itemNo, frSupplier);
        }

        public bool IsItemFavorite(string itemNo, int frSupplier)
        {
            return _lazy.Value.IsItemFavorite(itemNo, frSupplier);
        }
    }
}
