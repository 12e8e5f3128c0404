/*
 * Beskrivelse repository with a count of available descriptions for an order id.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface IDescriptionRepository : IBaseRepository<Beskrivelse>
    {
        int GetAvailableDescriptionsCount(int orderId);
    }
}
