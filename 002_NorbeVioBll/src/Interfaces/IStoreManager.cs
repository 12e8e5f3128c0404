/*
 * Declares access to the user's and the department's stores and to a listing of visible stores. It
 * also runs an asynchronous article query by number and amount.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface IStoreManager
    {
        StoreItemModel GetUserStore();
        StoreItemModel GetDepartmentStore();
        bool HasVisibleStores();
        List<StoreItemModel> GetAllVisible(bool containsOwnStore = false);
        
        Task<List<ArticleQueryItemModel>> GetArticleQueryItemsAsync(string articleNumber, double amount);
    }
}
