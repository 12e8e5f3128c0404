/*
 * Exposes the base async repository for the ServerDeletes model from NorbeVio.Core and adds no
 * members.
 */
using NorbeVio.Core;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class ServerDeletesRepository : BaseRepositoryAsync<ServerDeletes>, IServerDeletesRepository
    {
    }
}
