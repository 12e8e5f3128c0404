/*
 * Marks an order as foldered by the presence of an OrderExtraFolder row carrying its ID.
 */
#region Using Directives

using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

#endregion

namespace NorbeVio.Dal.Repository
{
    internal class OrderExtraFolderRepository : BaseRepositoryAsync<OrderExtraFolder>, IOrderExtraFolderRepository
    {
        public void MarOrderAsFoldered(int orderId)
        {
            Create(new OrderExtraFolder
            {
                FR_Order = orderId
            });
        }

        /// <summary>
        /// Removes at most one matching row, and does nothing when none exists.
        /// </summary>
        public void MarkOrderAsUnFoldered(int orderId)
        {
            var foldered = FirstOrDefault(order => order.FR_Order == orderId);
            if (foldered != null)
            {
                Remove(foldered);
            }
        }
    }
}
