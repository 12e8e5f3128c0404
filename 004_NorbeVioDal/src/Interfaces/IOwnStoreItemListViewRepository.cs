/*
 * Adds an amount update keyed by article number and wholesaler id, taking a double delta.
 */
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Interfaces.Base;
namespace NorbeVio.Dal.Interfaces
{
    public interface IOwnStoreItemListViewRepository : IBaseRepository<VOwnStore>
    {
        void UpdateItemsAmount(string articleNumber, int wholesalerId, double amountDelta);
    }
}
