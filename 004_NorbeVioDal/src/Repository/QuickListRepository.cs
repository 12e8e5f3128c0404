/*
 * Adds removal of a quick list together with its items to the inherited operations.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    class QuickListRepository : BaseRepositoryAsync<QuickList>, IQuickListRepository
    {
        /// <summary>
        /// Items go first; if the second delete fails, the list row survives without items rather
        /// than leaving items behind.
        /// </summary>
        public void DeleteQuickList(int id)
        {
            Execute($"delete from QuickListItem where FR_QuickList = {id}");
            Execute($"delete from QuickList where ID_QuickList = {id}");
        }
    }
}
