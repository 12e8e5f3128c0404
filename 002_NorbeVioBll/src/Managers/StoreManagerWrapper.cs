/*
 * Presents `IStoreManager` by forwarding each call unchanged to the instance held in the base
 * class's `_lazy` member, which comes from the factory passed to the constructor. Callers can take
 * the wrapper wherever an `IStoreManager` is expected. Arguments, returned lists and returned
 * tasks pass straight through.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;

namespace NorbeVio.Bll.Managers
{
    public class StoreManagerWrapper : ContainerObjectWrapper<IStoreManager>, IStoreManager
    {
        public StoreItemModel GetUserStore()
        {
            return _lazy.Value.GetUserStore();
        }


        public StoreItemModel GetDepartmentStore()
        {
            return _lazy.Value.GetDepartmentStore();
        }

        public bool HasVisibleStores()
        {
            return _lazy.Value.HasVisibleStores();
        }

        public List<StoreItemModel> GetAllVisible(bool containsOwnStore = false)
        {
            return _lazy.Value.GetAllVisible(containsOwnStore);
        }

        public Task<List<ArticleQueryItemModel>> GetArticleQueryItemsAsync(string articleNumber, double amount)
        {
            return _lazy.Value.GetArticleQueryItemsAsync(articleNumber, amount);
        }

        public StoreManagerWrapper(Func<IStoreManager> factory) : base(factory) { }
    }
}
