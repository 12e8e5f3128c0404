/*
 * Reads the counters for the order list, each from the Result column of its own database view,
 * with no filtering or computation in C#.
 */
#region Using Directives


using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.Results;
using NorbeVio.Dal.Repository.Base;

using static System.Globalization.CultureInfo;

#endregion

namespace NorbeVio.Dal.Repository
{
    public class OrderListViewRepository : BaseRepositoryAsync<VOrderList>, IOrderListViewRepository
    {
        public int GetOrders()
        {
            return ExecuteScalar<int>("SELECT Result FROM get_orders");
        }

        public int GetOrdersStartToday()
        {
            return ExecuteScalar<int>("SELECT Result FROM get_orders_start_today");
        }

        public int GetOrdersFinishToday()
        {
            return ExecuteScalar<int>("SELECT Result FROM get_orders_finish_today");
        }

        public int GetRushOrders()
        {
            return ExecuteScalar<int>("SELECT Result FROM get_rushorders");
        }

        /// <summary>
        /// The timestamp is returned as the int the view supplies and is not converted to a date
        /// here.
        /// </summary>
        public int GetOldestRushOrderTimestamp()
        {
            return ExecuteScalar<int>("SELECT Result FROM get_oldest_rushorder_timestamp");
        }
    }
}
