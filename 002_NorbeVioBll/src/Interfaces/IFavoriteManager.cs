/*
 * Favourites are keyed by item number and an int supplier. Adding takes a Func<FindMaterialModel>,
 * so the model is built only when the implementation invokes the delegate.
 */
using System;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface IFavoriteManager
    {
        void AddItemToFavorite(string itemNo, int frSupplier, bool addedManually,
            Func<FindMaterialModel> getFindMaterialFunc);

        void RemoveItemFromFavorite(string itemNo, int frSupplier);

        bool IsItemFavorite(string itemNo, int frSupplier);
    }
}
