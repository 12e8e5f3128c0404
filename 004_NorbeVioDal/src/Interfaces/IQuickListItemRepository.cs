/*
 * Adds to the QuickListItem repository a query that returns a list of quick list ids.
 */
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Interfaces.Base;
using System.Collections.Generic;

namespace NorbeVio.Dal.Interfaces
{
    public interface IQuickListItemRepository : IBaseRepository<QuickListItem>
    {
        List<int> GetNotEmptyQuickListsIds();
    }
}
