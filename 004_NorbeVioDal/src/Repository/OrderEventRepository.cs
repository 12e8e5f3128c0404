/*
 * Queries order events through the base repository's predicate-based Get, FirstOrDefault and
 * Count. A visible event has HideEventOnMobile 0 and a status other than Hidden or Deleted.
 * GetAllEvents returns that set, and GetOrderIdsWithEvents builds on it.
 */
#region Using Directives

using NorbeVio.Dal.Core;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Repository.Base;

using System.Collections.Generic;

using System.Linq;

#endregion

namespace NorbeVio.Dal.Repository
{
    public class OrderEventRepository : BaseRepositoryAsync<OrderEvent>, IOrderEventRepository
    {
        public IEnumerable<OrderEvent> GetEventsLinkedToOrder(int orderId)
        {
            return Get(orderEvent => orderEvent.FR_Order == orderId
                                     && orderEvent.HideEventOnMobile == 0
                                     && orderEvent.Status != (int)OrderEventStatus.Hidden
                                     && orderEvent.Status != (int)OrderEventStatus.Deleted);
        }

        public IEnumerable<OrderEvent> GetAllEvents()
        {
            return Get(orderEvent => orderEvent.HideEventOnMobile == 0
                                     && orderEvent.Status != (int)OrderEventStatus.Hidden
                                     && orderEvent.Status != (int)OrderEventStatus.Deleted);
        }

        /// <summary>
        /// Besides the status, only HideEventOnMobile is checked, so asking for Hidden or Deleted
        /// returns those events. A null orderId spans all orders.
        /// </summary>
        public IEnumerable<OrderEvent> GetEventsByState(int status, int? orderId = null)
        {
            return orderId == null 
                ? Get(orderEvent => orderEvent.HideEventOnMobile == 0 
                                    && orderEvent.Status == status)
                : Get(orderEvent => orderEvent.FR_Order == orderId 
                                    && orderEvent.HideEventOnMobile == 0 
                                    && orderEvent.Status == status);
        }

        /// <summary>
        /// Finds the event of the same template one Sequence step earlier. For example, Sequence 3
        /// looks for 2, and an event with no predecessor yields null.
        /// </summary>
        public OrderEvent GetPreviousOrderEvent(OrderEvent orderEvent)
        {
            var previousId = orderEvent.Sequence - 1;
            return FirstOrDefault(current => current.ID_OrderEventTemplate == orderEvent.ID_OrderEventTemplate
                                            && current.Sequence == previousId);
        }

        public int CountOfUnsynchronisedEvents()
        {
            // Any nonzero RecordChanged counts as unsynchronised.
            return Count(orderEvent => orderEvent.RecordChanged != 0);
        }

        public List<int> GetOrderIdsWithEvents()
        {
            // Returns each order ID once, taken from visible events only.
            return GetAllEvents().Select(orderEvent => orderEvent.FR_Order).Distinct().ToList();
        }
    }
}
