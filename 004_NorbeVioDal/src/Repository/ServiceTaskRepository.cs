/*
 * Counts the tasks of one order for a service summary in a single aggregate query.
 */
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.Results;
using NorbeVio.Dal.Repository.Base;

namespace NorbeVio.Dal.Repository
{
    public class ServiceTaskRepository : BaseRepositoryAsync<OrderTask>, IServiceTaskRepository
    {
        public ServiceTasksResult GetServiceTasksInfo(int orderId)
        {
            // An aggregate with no GROUP BY always returns one row, so [0] exists even for an
            // order with no tasks. total() over comparisons counts the true ones, and tasks with
            // DataType 0 or without an existing Installation row are ignored.
            return GetRows<ServiceTasksResult>("SELECT count(ID_OrderTask) AS Tasks, total((OrderTask.DataType < 4 AND OrderTask.TaskStatus = 0) " +
                                              $"OR (OrderTask.DataType > 3 AND Result = '')) AS Remaining, total(FR_Discrepancytype>0) AS Discrepancies FROM OrderTask WHERE DataType <> 0 AND FR_Ordre = {orderId} AND EXISTS (SELECT 1 FROM Installation WHERE ID_Installation = OrderTask.FR_Installation)")[0];
        }
    }
}
