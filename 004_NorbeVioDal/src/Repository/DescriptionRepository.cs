/*
 * Adds a count of DescriptionListView rows whose Ordrenummer equals the given order id, on top of
 * the inherited base repository.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class DescriptionRepository : BaseRepositoryAsync<Beskrivelse>, IDescriptionRepository
    {
        public int GetAvailableDescriptionsCount(int orderId)
        {
            return ExecuteScalar<int>("SELECT count(IdBeskr) AS Count FROM DescriptionListView WHERE Ordrenummer = " + orderId);
        }
    }
}
