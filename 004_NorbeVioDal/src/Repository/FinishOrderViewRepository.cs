/*
 * Exposes VFinishOrder rows through the inherited async base repository alone.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    class FinishOrderViewRepository : BaseRepositoryAsync<VFinishOrder>, IFinishOrderViewRepository
    {
    }
}
