/*
 * Finds, soft-deletes and ranks favourite items. Removal only sets Status to Deleted and saves the
 * row, so the row itself remains. GetOldestFavorittvare skips deleted rows and returns the one
 * added earliest, breaking ties by the lowest AntallBrukt, or null if none remain.
 */
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class FavoriteItemRepository : BaseRepositoryAsync<Favorittvare>, IFavoriteItemRepository
    {
        public Favorittvare GetFavorittvare(string itemNo, int frSupplier)
        {
            // Both the item number and the supplier must match.
            return FirstOrDefault(x => x.Varenummer == itemNo && x.FR_Grossist == frSupplier);
        }

        public void RemoveFavorittvare(Favorittvare item)
        {
            item.Status = (int)FavoriteItemStatus.Deleted;

            Update(item);
        }

        public Favorittvare GetOldestFavorittvare()
        {
            using (var controller = new Controller())
            {
                return controller.Context
                    .Table<Favorittvare>()
                    .Where(x => x.Status != (int)FavoriteItemStatus.Deleted)
                    .OrderBy(f => f.Datolagttil)
                    .ThenBy(f => f.AntallBrukt)
                    .FirstOrDefault();
            }
        }
    }
}
