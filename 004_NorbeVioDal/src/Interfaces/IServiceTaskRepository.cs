/*
 * Adds to the OrderTask repository a query that returns a ServiceTasksResult for one order.
 */
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.Results;
using NorbeVio.Dal.Interfaces.Base;

namespace NorbeVio.Dal.Interfaces
{
    public interface IServiceTaskRepository : IBaseRepository<OrderTask>
    {
        ServiceTasksResult GetServiceTasksInfo(int orderId);
    }
}
