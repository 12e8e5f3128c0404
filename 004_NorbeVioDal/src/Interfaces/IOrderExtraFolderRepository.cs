/*
 * OrderExtraFolder repository that marks an order id as foldered or unfoldered.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;

namespace NorbeVio.Dal.Interfaces
{
    public interface IOrderExtraFolderRepository : IBaseRepository<OrderExtraFolder>
    {
        void MarOrderAsFoldered(int orderId);
        void MarkOrderAsUnFoldered(int orderId);
    }
}
