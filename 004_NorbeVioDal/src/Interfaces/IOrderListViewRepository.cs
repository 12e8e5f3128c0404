/*
 * Extends the base repository over VOrderList with five parameterless queries, each returning an
 * int.
 */
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Interfaces.Base;
namespace NorbeVio.Dal.Interfaces
{
    public interface IOrderListViewRepository : IBaseRepository<VOrderList>
    {
        int GetOrders();
        int GetOrdersStartToday();
        int GetOrdersFinishToday();
        int GetRushOrders();
        int GetOldestRushOrderTimestamp();
    }
}
