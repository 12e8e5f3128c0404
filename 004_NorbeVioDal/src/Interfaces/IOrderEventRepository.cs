/*
 * OrderEvent repository with lookups by order, by state and by predecessor, a count of
 * unsynchronised events, and the ids of orders that have events.
 */
using NorbeVio.Dal.Interfaces.Base;
using NorbeVio.Dal.Models;
using System.Collections.Generic;

namespace NorbeVio.Dal.Interfaces
{
    public interface IOrderEventRepository : IBaseRepository<OrderEvent>
    {
        IEnumerable<OrderEvent> GetEventsLinkedToOrder(int orderId);
        IEnumerable<OrderEvent> GetAllEvents();
        /// <summary>
        /// status is a plain int, and orderId defaults to null.
        /// </summary>
        IEnumerable<OrderEvent> GetEventsByState(int status, int? orderId = null);
        OrderEvent GetPreviousOrderEvent(OrderEvent orderEvent);
        int CountOfUnsynchronisedEvents();
        List<int> GetOrderIdsWithEvents();
    }
}
