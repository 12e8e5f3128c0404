/*
 * Favorittvare repository, sync and async. It looks up an item by item number and supplier,
 * removes a given item, and finds the oldest item.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface IFavoriteItemRepository : IBaseRepository<Favorittvare>, IBaseRepositoryAsync<Favorittvare>
    {
        Favorittvare GetFavorittvare(string itemNo, int FrSupplier);
        void RemoveFavorittvare(Favorittvare item);
        Favorittvare GetOldestFavorittvare();
    }
}
