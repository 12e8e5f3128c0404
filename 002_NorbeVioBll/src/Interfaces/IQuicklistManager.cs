/*
 * Declares quicklist storage: quicklists and their items are created, updated, read, deleted and
 * listed by int id, with a name-uniqueness check and queries for quicklists that are not empty.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface IQuicklistManager
    {
        QuicklistModel GetQuicklist(int quicklistId);
        QuickListItemModel GetQuicklistItem(int quicklistItemId);
        /// <summary>
        /// copyFromQuicklistId is passed on every create, and the call returns an int.
        /// </summary>
        int CreateQuicklist(QuicklistModel quicklist, int copyFromQuicklistId);
        void UpdateQuicklist(QuicklistModel quicklist);
        void CreateQuicklistItem(QuickListItemModel quicklist);
        void UpdateQuicklistItem(QuickListItemModel quicklist);
        /// <summary>
        /// Takes both the id and the name, so a check can be made for a given quicklist.
        /// </summary>
        bool IsQuicklistNameUnique(int id, string name);
        List<QuicklistModel> GetAllQuicklists();
        void DeleteQuickList(int id);
        void DeleteQuickListItem(int id);
        /// <summary>
        /// Items are read for display as VQuickListItemModel, but created and updated as
        /// QuickListItemModel.
        /// </summary>
        List<VQuickListItemModel> GetQuickListItemModels(int quicklistId);
        VQuickListItemModel GetQuickListItemModel(int quicklistItemId);
        List<int> GetNotEmptyQuickListsIds();
        bool HasNotEmptyQuickLists();
    }
}
