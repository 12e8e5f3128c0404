/*
 * Repository contract for VDocumentList, joining the sync and async base interfaces without adding
 * members.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface IDocumentListViewRepository : IBaseRepository<VDocumentList>, IBaseRepositoryAsync<VDocumentList>
    {
    }
}
