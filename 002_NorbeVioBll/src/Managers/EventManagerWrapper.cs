/*
 * Implements IEventManager by forwarding every call unchanged to _lazy.Value, the instance behind
 * the factory handed to the ContainerObjectWrapper base. The wrapper adds no logic or state of its
 * own, so each result, null or exception passes straight through.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;
using System;
using System.Collections.Generic;

namespace NorbeVio.Bll.Managers
{
    public class EventManagerWrapper : ContainerObjectWrapper<IEventManager>, IEventManager
    {
        public EventManagerWrapper(Func<IEventManager> factory) : base(factory)
        {
        }

        public List<EventModel> GetEventsLinkedToOrder(int orderId)
        {
            return _lazy.Value.GetEventsLinkedToOrder(orderId);
        }

        public List<EventModel> GetAllEvents()
        {
            return _lazy.Value.GetAllEvents();
        }

        public List<EventModel> GetAllEventsForOrderList(List<OrderListItemModel> orderModels)
        {
            return _lazy.Value.GetAllEventsForOrderList(orderModels);
        }

        /// <summary>
        /// Default values in this class apply only to calls made through the EventManagerWrapper
        /// type. C# takes optional-argument defaults from the static type at the call site, so
        /// calls made through IEventManager use the interface's defaults.
        /// </summary>
        public List<EventModel> GetEventsByState(EventStatus status, int? orderId = null)
        {
            return _lazy.Value.GetEventsByState(status, orderId);
        }

        public EventModel GetEventModelById(int eventId)
        {
            return _lazy.Value.GetEventModelById(eventId);
        }

        public bool HasUnsynchronisedEvents()
        {
            return _lazy.Value.HasUnsynchronisedEvents();
        }

        /// <summary>
        /// A zero orderId still produces the all-orders form of the check item, because the value
        /// is forwarded as given.
        /// </summary>
        public string CreateCheckItemNumberFromOrderId(int orderId)
        {
            return _lazy.Value.CreateCheckItemNumberFromOrderId(orderId);
        }

        public string CreateCheckItemForSetStatusDone(EventModel eventModel)
        {
            return _lazy.Value.CreateCheckItemForSetStatusDone(eventModel);
        }

        public string CreateCheckItemForDismissal(EventModel eventModel, string reason)
        {
            return _lazy.Value.CreateCheckItemForDismissal(eventModel, reason);
        }

        public string CreateCheckItemForChangeDate(EventModel eventModel, DateTime newDateTime)
        {
            return _lazy.Value.CreateCheckItemForChangeDate(eventModel, newDateTime);
        }

        /// <summary>
        /// The reasonForDismissal default of 0 matches the one in EventManager, so a state change
        /// made through this type without a reason stores 0.
        /// </summary>
        public void ChangeEventState(int eventId, EventStatus status, int reasonForDismissal = 0)
        {
            _lazy.Value.ChangeEventState(eventId, status, reasonForDismissal);
        }

        public void ChangeEventDate(int eventId, DateTime date)
        {
            _lazy.Value.ChangeEventDate(eventId, date);
        }

        public Dictionary<EventDateStatus, int> CountEventsByDateStatus(int? orderId = null)
        {
            return _lazy.Value.CountEventsByDateStatus(orderId);
        }

        /// <summary>
        /// Keeps EventManager's null result for an empty match instead of turning it into an empty
        /// list.
        /// </summary>
        public List<EventModel> GetEventsByDateState(EventDateStatus status, int? orderId = null)
        {
            return _lazy.Value.GetEventsByDateState(status, orderId);
        }

        public bool Exists(int eventId)
        {
            return _lazy.Value.Exists(eventId);
        }
    }
}
