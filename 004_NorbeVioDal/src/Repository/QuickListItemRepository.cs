/*
 * Adds a lookup of which quick lists currently have items to the inherited operations.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    class QuickListItemRepository : BaseRepositoryAsync<QuickListItem>, IQuickListItemRepository
    {
        /// <summary>
        /// Returns each distinct Fr_Quicklist in QuickListItem once, mapped through
        /// FrQuicklistWrapper, whose property name matches the selected column.
        /// </summary>
        public List<int> GetNotEmptyQuickListsIds()
        {
            return GetRows<FrQuicklistWrapper>("select distinct Fr_Quicklist from QuickListItem").Select(x => x.Fr_Quicklist).ToList();
        }

        private class FrQuicklistWrapper
        {
            public int Fr_Quicklist { get; set; }
        }
    }
}
