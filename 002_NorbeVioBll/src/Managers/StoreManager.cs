/*
 * Reads store (`Lager`) data for the current user, picking stores by the numbers held in settings,
 * and forwards article availability queries to the sync helper. Store lookups return
 * `StoreItemModel` wrappers, or null when the configured number has no row. The visibility checks
 * combine each store's `VisLager` flag with the user's own store and permission flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Helpers.Xml;
using NorbeVio.Dal.Core;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.XmlModels.ArticleQuery;



namespace NorbeVio.Bll.Managers
{
    public class StoreManager : IStoreManager
    {
        private readonly ILagerRepository _storeRepository;
        private readonly ISettingsManager _settingsManager;
        private readonly ISyncHelper _syncHelper;
        private readonly ILagerViewRepository _lagerViewRepository;
        
        public StoreManager(ILagerRepository storeRepository,
            ISettingsManager settingsManager,
            ISyncHelper syncHelper,
            ILagerViewRepository lagerViewRepository)
        {
            _storeRepository = storeRepository;
            _settingsManager = settingsManager;
            _syncHelper = syncHelper;
            _lagerViewRepository = lagerViewRepository;
        }

        /// <summary>
        /// Finds the store whose number equals `LagerNr` in settings; returns null when no row
        /// matches.
        /// </summary>
        public StoreItemModel GetUserStore()
        {
            int storeId = _settingsManager.GetSettings().LagerNr;

            Lager store = _storeRepository.FirstOrDefault(lager => lager.LagerNr == storeId);

            if (store != null) return new StoreItemModel(store);

            return null;
        }

        /// <summary>
        /// Same lookup as `GetUserStore`, but keyed by the `Hovedlager` setting.
        /// </summary>
        public StoreItemModel GetDepartmentStore()
        {
            int storeId = _settingsManager.GetSettings().Hovedlager;
            Lager store = _storeRepository.FirstOrDefault(lager => lager.LagerNr == storeId);

            if (store != null) return new StoreItemModel(store);

            return null;
        }

        /// <summary>
        /// True when the view holds the user's default store, or, for users with the `HPCLager`
        /// permission, any store marked visible; this check uses `DefaultStoreId`, whereas the
        /// other lookups use `LagerNr`.
        /// </summary>
        public bool HasVisibleStores()
        {
            bool showAllStores = _settingsManager.GetSettings().RettigheterFlags.HPCLager;
            int usersStore = _settingsManager.GetSettings().DefaultStoreId;

            return _lagerViewRepository.Any(x => x.LagerNr == usersStore || (showAllStores && x.VisLager));
        }

        /// <summary>
        /// Lists stores marked visible and leaves out the user's own store unless
        /// `containsOwnStore` is true; even then the own store appears only if it is itself marked
        /// visible.
        /// </summary>
        public List<StoreItemModel> GetAllVisible(bool containsOwnStore = false)
        {
            int storeId = _settingsManager.GetSettings().LagerNr;

            return (containsOwnStore
                ? _storeRepository.Get()
                : _storeRepository.Get(x => x.LagerNr != storeId))
                .Where(x => x.VisLager)
                .Select(x => new StoreItemModel(x.LagerNr, x.IdBaksystem, x.LagerNavn))
                .ToList();
        }

        /// <summary>
        /// Sends the query through the sync helper, parses the XML reply into `ArticleQueryList`
        /// and maps each `Store` entry to a model, one item per store in the reply.
        /// </summary>
        public async Task<List<ArticleQueryItemModel>> GetArticleQueryItemsAsync(string articleNumber, double amount)
        {
            string xml = await _syncHelper.SendArticleQueryAsync(articleNumber, amount);
            ArticleQueryList parsedResult = XmlParser.Parse<ArticleQueryList>(xml);
            
            return parsedResult.Store.Select(item => new ArticleQueryItemModel(item)).ToList();
        }
    }
}
