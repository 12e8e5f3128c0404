/*
 * Keeps a capped list of favorite items keyed by item number and supplier, where Status 2 marks a
 * record that no longer counts as a favorite. Adding an item does one of three things: it creates
 * a record from material data fetched on demand, revives a status-2 record, or bumps the use count
 * of an active one. It then demotes the oldest records until at most 100 are not at status 2.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers.Base;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using System;

namespace NorbeVio.Bll.Managers
{
    public class FavoriteManager : InvalidatingManagerBase, IFavoriteManager
    {
        private readonly IFavoriteItemRepository _favoriteItemRepository;

        public FavoriteManager(IFavoriteItemRepository favoriteItemRepository)
        {
            _favoriteItemRepository = favoriteItemRepository;
        }

        public void AddItemToFavorite(string itemNo, int frSupplier, bool addedManually, Func<FindMaterialModel> getFindMaterialFunc)
        {
            var isNewItem = false;
            var favoriteItem = GetFavoriteItem(itemNo, frSupplier);

            if (favoriteItem == null)
            {
                // The lookup callback runs only when the given keys find nothing. Its article
                // number and supplier may match an existing record that the original keys missed.
                var materialModel = getFindMaterialFunc();
                if (materialModel != null)
                {
                    favoriteItem = GetFavoriteItem(materialModel.ArticleNumber, materialModel.FK_Supplier);
                    if (favoriteItem == null)
                    {
                        favoriteItem = CreateFavouriteItem(materialModel);
                        // Favoritt follows addedManually, overriding the true value set by
                        // CreateFavouriteItem.
                        favoriteItem.Favoritt = addedManually;
                        _favoriteItemRepository.Create(favoriteItem);
                        isNewItem = true;
                    }
                }
            }

            // A record created just now is skipped here, so its use count stays 0 rather than
            // becoming 1.
            if (favoriteItem != null && !isNewItem)
            {
                if (favoriteItem.Status == 2)
                {
                    favoriteItem.Status = 1;
                    favoriteItem.AntallBrukt = 0;
                    favoriteItem.UpdateDateTime = DateTime.Now;
                }
                else
                {
                    favoriteItem.AntallBrukt++;
                }
                _favoriteItemRepository.Update(favoriteItem);
            }

            // Each pass demotes one record, so the loop ends only when GetOldestFavorittvare
            // returns a record not yet at status 2. The loop also runs when nothing was added.
            while (_favoriteItemRepository.Count(x => x.Status != 2) > 100)
            {
                var oldestFavoriteItem = _favoriteItemRepository.GetOldestFavorittvare();
                oldestFavoriteItem.Status = 2;
                _favoriteItemRepository.Update(oldestFavoriteItem);
            }
        }

        public void RemoveItemFromFavorite(string itemNo, int frSupplier)
        {
            var favoriteItem = GetFavoriteItem(itemNo, frSupplier);
            // Records already at status 2 are left alone, and how the removal is carried out is up
            // to RemoveFavorittvare.
            if (favoriteItem != null && favoriteItem.Status != 2)
            {
                _favoriteItemRepository.RemoveFavorittvare(favoriteItem);
            }
        }

        public bool IsItemFavorite(string itemNo, int frSupplier)
        {
            var favoriteItem = GetFavoriteItem(itemNo, frSupplier);
            // An unknown key and a status-2 record both report false.
            return favoriteItem != null && favoriteItem.Status != 2;
        }

        private Favorittvare GetFavoriteItem(string itemNo, int frSupplier)
        {
            return _favoriteItemRepository.FirstOrDefault(x => x.Varenummer == itemNo && x.FR_Grossist == frSupplier);
        }

        private Favorittvare CreateFavouriteItem(FindMaterialModel m)
        {
            return new Favorittvare
            {
                Varenummer = m.ArticleNumber,
                Varenummer2 = m.ArticleNumber2,
                Varegruppe = m.ItemGroup,
                FR_Grossist = m.FK_Supplier,
                Beskrivelse = m.Description,
                Enhet = m.Unit,
                UpdateDateTime = DateTime.Now,
                Favoritt = true,
                AntallBrukt = 0,
                Pris = m.CustomerPrice,
                KostPris = m.CostPrice,
                BestillingsEnhet = m.PurchasingUnit,
                MVASats = m.VATRate,
                URL = m.URL,
                Status = 1
            };
        }
    }
}
