/*
 * Exposes the VOrderLock view only through inherited base repository members.
 */
#region Using Directives

using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

#endregion

namespace NorbeVio.Dal.Repository
{
    internal class OrderLockViewRepository : BaseRepositoryAsync<VOrderLock>, IOrderLockViewRepository
    {
    }
}
