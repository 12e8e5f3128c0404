/*
 * Reads and writes own-store stock items for list, stock-taking and lookup screens. List reads
 * build LINQ expression predicates from search text and a filter id, combine them with And, and
 * run them against the VOwnStore list-view repository. Each row is then mapped to an OwnStoreItem.
 * Single-item lookups and all writes use the EgetLager repository, and items are located by the
 * pair of item number and wholesaler id. The user's store is found by matching the settings'
 * LagerNr against the VLager view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Helpers;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Managers
{
    public class OwnStoreManager : IOwnStoreManager
    {
        /// <summary>
        /// Query source for item lists. It yields VOwnStore rows, which carry wholesaler name and
        /// last-used date but no prices.
        /// </summary>
        private readonly IOwnStoreItemListViewRepository _ownStoreItemListViewRepository;
        private readonly ILagerViewRepository _lagerViewRepository;
        /// <summary>
        /// Table of EgetLager entities used for creates, updates, counts and single-item lookups.
        /// Its rows carry prices, VAT, URL and item group.
        /// </summary>
        private readonly IEgetLagerRepository _ownStoreRepository;
        private readonly ISyncLagerStatusRepository _lagerStatusRepository;
        private readonly ISettingsManager _settingsManager;

        public OwnStoreManager(IOwnStoreItemListViewRepository ownStoreItemListViewRepository, ILagerViewRepository lagerViewRepository, IEgetLagerRepository ownStoreRepository, ISyncLagerStatusRepository lagerStatusRepository, ISettingsManager settingsManager)
        {
            _ownStoreItemListViewRepository = ownStoreItemListViewRepository;
            _lagerStatusRepository = lagerStatusRepository;
            _lagerViewRepository = lagerViewRepository;
            _ownStoreRepository = ownStoreRepository;
            _settingsManager = settingsManager;
        }

        /// <summary>
        /// Builds one predicate from searchText and filterId, then maps each matching list-view row
        /// through the VOwnStore overload of CreateOwnStoreItem. The Select is deferred, so mapping
        /// happens only as the caller enumerates.
        /// </summary>
        public IEnumerable<OwnStoreItem> GetFirst500OwnStoreItems(string searchText, long filterId)
        {
            var searchExpression = CreateStoreSearchAnFilterExpression(searchText, filterId);
            return _ownStoreItemListViewRepository.Get(searchExpression).Select(CreateOwnStoreItem);

        }


        public IEnumerable<OwnStoreItem> GetFirst500OwnStoreItemsForStockTaking(string searchText, bool hideCounted, bool scanned)
        {
            var searchExpression = CreateSearchExpression(searchText);
            // Counted items are hidden only when the list does not come from a scan. With
            // hideCounted true and scanned false, the predicate gains !IsCounted. With scanned
            // true, counted items are kept, so a scanned article is still found. For example,
            // hideCounted true with scanned true leaves the search predicate alone.
            if (hideCounted && !scanned)
            {
                searchExpression = searchExpression.And(storeItem => !storeItem.IsCounted);
            }

            if (scanned)
            {
                var exactItems = _ownStoreItemListViewRepository.Get(searchExpression);

                //Fallback
                if (!exactItems.Any())
                {
                    exactItems = _ownStoreItemListViewRepository.Get(searchExpression);
                }

                return exactItems.Select(CreateOwnStoreItem);
            }

            return _ownStoreItemListViewRepository.Get(searchExpression).Select(CreateOwnStoreItem);
        }

        public void ClearSyncInfo()
        {
            _lagerStatusRepository.ClearAllData();
        }

        public void TranserStoreSyncData()
        {
            _lagerStatusRepository.TransferData();
        }

        /// <summary>
        /// The item goes through CreateEntity, so its Id and all mapped fields, including
        /// LastUsedDate converted to a database string, are what get created.
        /// </summary>
        public void AddNewItem(OwnStoreItem item)
        {
            _ownStoreRepository.Create(CreateEntity(item));
        }

        /// <summary>
        /// The old item number and wholesaler id locate the stored row, so the model may carry a
        /// changed item number or wholesaler. The new entity is built from the model but takes the
        /// stored row's ID_EgetLager, so Update targets the existing record rather than whatever Id
        /// the model holds.
        /// </summary>
        public void EditItem(OwnStoreItem model, string oldItemNumber, int oldWholesalerId)
        {
            var oldItemFound = _ownStoreRepository.FirstOrDefault(ownStoreItem =>
              ownStoreItem.VareNummer == oldItemNumber && ownStoreItem.FR_Grossist == oldWholesalerId);

            var tempItem = CreateEntity(model);
            tempItem.ID_EgetLager = oldItemFound.ID_EgetLager;
            _ownStoreRepository.Update(tempItem);
        }

        private Expression<Func<VOwnStore, bool>> CreateStoreSearchAnFilterExpression(string searchText, long filterId)
        {
            Expression<Func<VOwnStore, bool>> searchExpression = CreateSearchExpression(searchText);
            Expression<Func<VOwnStore, bool>> filterExpression = CreateFilterExpression(filterId);
            return searchExpression.And(filterExpression);
        }

        /// <summary>
        /// Returns null for null or empty text, meaning no search predicate. Otherwise the match is
        /// a case-insensitive substring test on the description and both item numbers. For example,
        /// text "Pipe" becomes "pipe" and matches a description "PIPE 15mm" or an item number
        /// containing "pipe".
        /// </summary>
        private Expression<Func<VOwnStore, bool>> CreateSearchExpression(string searchText)
        {
            if (string.IsNullOrEmpty(searchText))
            {
                return null;
            }

            var tempSearchText = searchText.ToLower();

            return store =>
                        store.Beskrivelse.ToLower().Contains(tempSearchText) ||
                        store.VareNummer.ToLower().Contains(tempSearchText) ||
                        store.VareNummer2.ToLower().Contains(tempSearchText);
        }

        /// <summary>
        /// Maps a picker id back to a StoreListFilter; any value without a case, ShowAll included,
        /// yields null, meaning no filter. Example: Beholdning 3, BeholdningMaks 10, BeholdningMin
        /// 5 and Lagerstyres true passes LesserThanMax and LesserThanMin but not GreaterOrEqualMax.
        /// The max-and-min filter needs both limits above zero, so Maks 10 with Min 0 is excluded.
        /// ShowOnlyEmpty also includes negative stock.
        /// </summary>
        private Expression<Func<VOwnStore, bool>> CreateFilterExpression(long filterId)
        {
            switch ((StoreListFilter)filterId)
            {
                case StoreListFilter.ShowOnlyStockControlled:
                    return store => store.Lagerstyres;
                case StoreListFilter.ShowOnlyPurchaseable:
                    return store => !store.Lagerstyres;
                case StoreListFilter.ShowOnlyWithMaxAndMin:
                    return store => store.BeholdningMaks > 0 && store.BeholdningMin > 0;
                case StoreListFilter.ShowOnlyWithQuantityGreaterOrEqualMax:
                    return store => store.Lagerstyres && store.Beholdning >= store.BeholdningMaks;
                case StoreListFilter.ShowOnlyWithQuantityLesserThanMax:
                    return store => store.Lagerstyres && store.Beholdning < store.BeholdningMaks;
                case StoreListFilter.ShowOnlyEmpty:
                    return store => store.Beholdning <= 0;
                case StoreListFilter.ShowOnlyWithQuantityLesserThanMin:
                    return store => store.Lagerstyres && store.Beholdning < store.BeholdningMin;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Each picker id is the StoreListFilter value cast to long, the same value
        /// CreateFilterExpression casts back. The labels come from the localized SharedStrings.
        /// </summary>
        public List<PickerItemModel> GetStockControlFilterItems()
        {
            return new List<PickerItemModel>
            {
                new PickerItemModel((long)StoreListFilter.ShowAll, SharedStrings.StoreItemList_FilterAll),
                new PickerItemModel((long)StoreListFilter.ShowOnlyStockControlled, SharedStrings.StoreItemList_FilterStockControlled),
                new PickerItemModel((long)StoreListFilter.ShowOnlyPurchaseable, SharedStrings.StoreItemList_FilterNonStockControlled),
                new PickerItemModel((long)StoreListFilter.ShowOnlyWithMaxAndMin, SharedStrings.StoreItemList_FilterArticlesWithMaxAndMin),
                new PickerItemModel((long)StoreListFilter.ShowOnlyWithQuantityGreaterOrEqualMax, SharedStrings.StoreItemList_FilterArticlesGreaterOrEqualWithMax),
                new PickerItemModel((long)StoreListFilter.ShowOnlyWithQuantityLesserThanMax, SharedStrings.StoreItemList_FilterArticlesLesserThanMax),
                new PickerItemModel((long)StoreListFilter.ShowOnlyEmpty, SharedStrings.StoreItemList_FilterArticlesLesserOrEqualZero),
                new PickerItemModel((long)StoreListFilter.ShowOnlyWithQuantityLesserThanMin, SharedStrings.StoreItemList_FilterArticlesLesserThanMin)
            };
        }

        public StoreModel GetUserStore()
        {
            var storeNo = _settingsManager.GetSettings().LagerNr;

            var userStore = _lagerViewRepository
                .FirstOrDefault(store => store.LagerNr == storeNo);

            if (userStore == null)
            {
                return null;
            }

            return CreateStoreModel(userStore);
        }

        /// <summary>
        /// Looks in the EgetLager table directly, so the result carries prices, VAT, URL and item
        /// group. The null check is needed because the EgetLager overload of CreateOwnStoreItem has
        /// no null guard.
        /// </summary>
        public OwnStoreItem GetItemFromOwnStore(string itemNumber, int wholesalerId)
        {
            var ownStoreItem = _ownStoreRepository.FirstOrDefault(store => store.VareNummer == itemNumber && store.FR_Grossist == wholesalerId);

            if (ownStoreItem == null)
            {
                return null;
            }

            return CreateOwnStoreItem(ownStoreItem);
        }

        /// <summary>
        /// Finds the same item number under every other wholesaler. For rows at wholesalers 1, 2
        /// and 3, a call with wholesalerId 2 returns the rows of 1 and 3. If the item exists only
        /// under 2, the result is an empty sequence.
        /// </summary>
        public IEnumerable<OwnStoreItem> GetItemsFromOwnStoreByDifferentSuppliers(string itemNumber, int wholesalerId)
        {
            var ownStoreItems = _ownStoreRepository.Get(x => x.VareNummer == itemNumber && x.FR_Grossist != wholesalerId);

            return ownStoreItems.Select(CreateOwnStoreItem);
        }

        public IEnumerable<OwnStoreItem> GetAllStoreItems(string searchText)
        {
            var searchExpression = CreateSearchExpression(searchText);

            return _ownStoreItemListViewRepository.Get(searchExpression).Select(CreateOwnStoreItem); ;
        }

        /// <summary>
        /// Tests the item number across all wholesalers; the wholesaler id plays no part here.
        /// </summary>
        public bool IsItemAlreadyExists(string itemNumber)
        {
            return _ownStoreRepository.Any(x => x.VareNummer == itemNumber);
        }

        /// <summary>
        /// Finds the row by the model's current item number and wholesaler id. Only the two
        /// counting fields are copied onto it, so every other stored value is kept.
        /// </summary>
        public void UpdateOwnStoreItem(OwnStoreItem model)
        {
            var oldItemFound = _ownStoreRepository.FirstOrDefault(ownStoreItem =>
            ownStoreItem.VareNummer == model.ItemNumber && ownStoreItem.FR_Grossist == model.WholesalerId);

            oldItemFound.IsCounted = model.IsCounted;
            oldItemFound.CountQuantity = model.CountQuantity;
            _ownStoreRepository.Update(oldItemFound);
        }

        /// <summary>
        /// Overload for list-view rows. The null guard lets GetStoreItem pass a FirstOrDefault
        /// result straight in and get null back when nothing matches.
        /// </summary>
        private OwnStoreItem CreateOwnStoreItem(VOwnStore entity)
        {
            if (entity == null)
            {
                return null;
            }

            return new OwnStoreItem
            {
                Id = entity.ID_EgetLager,
                ItemNumber = entity.VareNummer,
                WholesalerId = entity.FR_Grossist,
                Description = entity.Beskrivelse,
                Unit = entity.Enhet,
                Amount = entity.Beholdning,
                IsStockControlled = entity.Lagerstyres,
                OrderUnit = entity.BestillingsEnhet,
                ItemNumber2 = entity.VareNummer2,
                LastUsedDate = entity.LastUsedDateTime,
                MaximumAmount = entity.BeholdningMaks,
                MinimumAmount = entity.BeholdningMin,
                Wholesaler = entity.GrossistID,
                WholesalerName = entity.GrossistNavn,
                IsCounted = entity.IsCounted,
                CountQuantity = entity.CountQuantity,
                IsItemNumberSorted = entity.SortVarenummer,
            };
        }

        private OwnStoreItem CreateOwnStoreItem(EgetLager entity)
        {
            return new OwnStoreItem
            {
                Id = entity.ID_EgetLager,
                ItemNumber = entity.VareNummer,
                WholesalerId = entity.FR_Grossist,
                Description = entity.Beskrivelse,
                Unit = entity.Enhet,
                Amount = entity.Beholdning,
                OrderUnit = entity.BestillingsEnhet,
                ItemNumber2 = entity.VareNummer2,
                MaximumAmount = entity.BeholdningMaks,
                MinimumAmount = entity.BeholdningMin,
                CountQuantity = entity.CountQuantity,
                Price = entity.Pris,
                CostPrice = entity.KostPris,
                Vat = entity.MVASats,
                Url = entity.URL,
                ItemGroup = entity.VareGruppe,
                IsCounted = entity.IsCounted,
                IsStockControlled = entity.Lagerstyres,
            };
        }

        private StoreModel CreateStoreModel(VLager entity)
        {
            return new StoreModel
            {
                StoreNumber = entity.LagerNr,
                StoreName = entity.LagerNavn,
                BacksystemId = entity.IdBaksystem,
                ShowsStore = entity.VisLager,
                IsCountingAllowed = entity.TellingTillatt,
                ShowQuantityCounting = entity.VisAntallVedTelling,
                IsSupplierIgnored = entity.IgnorerGrossist,
                EndOfLifeStore = entity.EndOfLifeStore
            };
        }

        /// <summary>
        /// Builds the table entity from a model for create and edit. LastUsedDate is stored in
        /// DatoSistBrukt through DateHelper.GetDbDateTimeString. IsItemNumberSorted, which only the
        /// list view supplies, is not written.
        /// </summary>
        EgetLager CreateEntity(OwnStoreItem item)
        {
            return new EgetLager
            {
                ID_EgetLager = item.Id,
                VareNummer = item.ItemNumber,
                VareNummer2 = item.ItemNumber2,
                FR_Grossist = item.WholesalerId,
                Pris = item.Price,
                MVASats = item.Vat,
                KostPris = item.CostPrice,
                IsCounted = item.IsCounted,
                CountQuantity = item.CountQuantity,
                Beholdning = item.Amount,
                BeholdningMaks = item.MaximumAmount,
                BeholdningMin = item.MinimumAmount,
                Beskrivelse = item.Description,
                BestillingsEnhet = item.OrderUnit,
                DatoSistBrukt = DateHelper.GetDbDateTimeString(item.LastUsedDate, false),
                Enhet = item.Unit,
                Lagerstyres = item.IsStockControlled,
                URL = item.Url,
                VareGruppe = item.ItemGroup,
            };
        }

        /// <summary>
        /// Reads the list view rather than the table, so the result has wholesaler name and
        /// last-used date but no prices. Returns null when no row matches both the article number
        /// and the wholesaler id.
        /// </summary>
        public OwnStoreItem GetStoreItem(string articleNumber, int wholesalerId)
        {

            return CreateOwnStoreItem(_ownStoreItemListViewRepository.FirstOrDefault(store => store.VareNummer == articleNumber && store.FR_Grossist == wholesalerId));
        }

        /// <summary>
        /// The change is forwarded to the list-view repository as a delta, with no lookup or check
        /// made here.
        /// </summary>
        public void UpdateItemsAmount(string articleNumber, int wholesalerId, double amountDelta)
        {
            _ownStoreItemListViewRepository.UpdateItemsAmount(articleNumber, wholesalerId, amountDelta);
        }

        public int GetOwnStoreCount()
        {
            return _ownStoreRepository.Count();
        }
    }
}
