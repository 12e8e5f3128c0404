/*
 * Adds to the QuickList repository deletion by id instead of by entity.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface IQuickListRepository : IBaseRepository<QuickList>
    {
        void DeleteQuickList(int id);
    }
}
