/*
 * Stores OrderEvent rows using only the inherited async base repository.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    class EventRepository : BaseRepositoryAsync<OrderEvent>, IEventRepository
    {
    }
}
