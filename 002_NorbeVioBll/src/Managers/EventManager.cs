/*
 * Reads order events from the repository and wraps them as EventModel objects, keeping only rows
 * whose EventType value is defined in the EventType enum and pairing each with the repository's
 * previous event and its order. Edits to an event's status or date write the event back and then
 * flag its order as changed, with RecordChanged marking which attribute moved. Check-item strings
 * for synchronisation are built as semicolon-separated fields, with dates formatted in the
 * invariant culture. Active events are bucketed as upcoming, warning or overdue by comparing
 * DateTime.Now with each model's warning and overdue times, and the counting and listing methods
 * use the same rules.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers.Base;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace NorbeVio.Bll.Managers
{
    public class EventManager : InvalidatingManagerBase, IEventManager
    {
        private readonly IOrderEventRepository _orderEventRepository;
        private readonly IOrderRepository _orderRepository;
        private const string ShortSyncEventDateFormat = "yyyy-MM-dd HH:mm:ss";

        public EventManager(IOrderEventRepository orderEventRepository, IOrderRepository orderRepository)
        {
            _orderEventRepository = orderEventRepository;
            _orderRepository = orderRepository;
        }

        public List<EventModel> GetEventsLinkedToOrder(int orderId)
        {
            // The order is loaded once and shared by every model, but the previous event is still
            // fetched separately for each event.
            var order = _orderRepository.GetOrder(orderId);
            return _orderEventRepository.GetEventsLinkedToOrder(orderId).Where(knownEvent => Enum.IsDefined(typeof(EventType), knownEvent.EventType))
                .Select(orderEvent => new EventModel(orderEvent, GetPreviousOrderEvent(orderEvent), order)).ToList();
        }

        public List<EventModel> GetAllEvents()
        {
            // Unlike GetEventsLinkedToOrder, each event loads its own order, so N events cost
            // about 2N repository calls on top of the initial read.
            return _orderEventRepository.GetAllEvents().Where(knownEvent => Enum.IsDefined(typeof(EventType), knownEvent.EventType)).Select(internalEvent =>
                new EventModel(internalEvent, GetPreviousOrderEvent(internalEvent), _orderRepository.GetOrder(internalEvent.FR_Order))).ToList();
        }

        public List<EventModel> GetAllEventsForOrderList(List<OrderListItemModel> orderModels)
        {
            // This variant looks up no previous event (null is passed) and builds the order from
            // the supplied list items instead of the repository. An event whose order is not in
            // orderModels gets a null order.
            return _orderEventRepository
                .GetAllEvents()
                .Where(knownEvent => Enum.IsDefined(typeof(EventType), knownEvent.EventType))
                .Select(internalEvent => new EventModel(internalEvent, null,
                    FormatOrderListItemModelToOrdre(orderModels.FirstOrDefault(orderModel => orderModel.Id == internalEvent.FR_Order)))).ToList();
        }

        /// <summary>
        /// Copies only the identifying and date fields that the list item carries; every other
        /// Ordre property keeps its default.
        /// </summary>
        private Ordre FormatOrderListItemModelToOrdre(OrderListItemModel orderModel)
        {
            if (orderModel == null)
            {
                return null;
            }
            return new Ordre
            {
                IdOrdre = orderModel.Id,
                Hovedeier = orderModel.IsMainParticipant,
                Ordrenummer = orderModel.OrderNumber,
                KundeNavn = orderModel.CustomerName,
                FinishDate = orderModel.FinishDate,
                StartDate = orderModel.StartDate,
                OrderDate = orderModel.ReceivedDate
            };
        }

        public EventModel GetEventModelById(int eventId)
        {
            var internalEvent = _orderEventRepository.FirstOrDefault(x => x.ID_OrderEvent == eventId);
            // Returns null for an unknown id rather than throwing.
            return internalEvent == null ? null : new EventModel(internalEvent, GetPreviousOrderEvent(internalEvent), _orderRepository.GetOrder(internalEvent.FR_Order));
        }

        public List<EventModel> GetEventsByState(EventStatus status, int? orderId = null)
        {
            return _orderEventRepository.GetEventsByState((int)status, orderId).Where(knownEvent => Enum.IsDefined(typeof(EventType), knownEvent.EventType))
                .Select(internalEvent =>
                    new EventModel(internalEvent, GetPreviousOrderEvent(internalEvent), _orderRepository.GetOrder(internalEvent.FR_Order))).ToList();
        }

        private OrderEvent GetPreviousOrderEvent(OrderEvent orderEvent)
        {
            return _orderEventRepository.GetPreviousOrderEvent(orderEvent);
        }

        public bool HasUnsynchronisedEvents()
        {
            return _orderEventRepository.CountOfUnsynchronisedEvents() > 0;
        }

        public string CreateCheckItemNumberFromOrderId(int orderId)
        {
            // Any non-zero id gives a single-order item, for example 42 gives "0;42". Zero means
            // all orders with events: ids 5 and 9 give "1;5,9", and no such orders give "1;".
            if (orderId != 0)
            {
                return $"0;{orderId}";
            }

            var ordreCheckItemSyncNumber = "1;";
            var orderIdsOfEvents = _orderEventRepository.GetOrderIdsWithEvents().Select((id) => $"{id}");
            return ordreCheckItemSyncNumber + string.Join(",", orderIdsOfEvents);
        }

        public string CreateCheckItemForSetStatusDone(EventModel eventModel)
        {
            return CreateCheckItemForStateChange(eventModel, null, EventStatus.Finished);
        }

        public string CreateCheckItemForDismissal(EventModel eventModel, string reason)
        {
            return CreateCheckItemForStateChange(eventModel, reason, EventStatus.Dismissed);
        }

        public string CreateCheckItemForChangeDate(EventModel eventModel, DateTime newDateTime)
        {
            // Passing no status makes the item a change request that carries the new date; see
            // CreateCheckItemForStateChange.
            return CreateCheckItemForStateChange(eventModel, null, null, newDateTime);
        }

        public void ChangeEventState(int eventId, EventStatus status, int reasonForDismissal = 0)
        {
            // The found event is used without a null check, so eventId must name an existing
            // event.
            var orderEvent = _orderEventRepository.FindById(eventId);
            orderEvent.Status = (int)status;
            orderEvent.StatusChangedDateTime = DateTime.Now;
            // This is always overwritten, so a non-dismissal change resets any earlier reason to
            // 0.
            orderEvent.FR_ReasonForDismissal = reasonForDismissal;
            orderEvent.RecordChanged = 1; // This flag is used to know what attribute of an event was changed. 1 = status; 2 = date.

            UpdateRepositoriesByEvent(orderEvent);
        }

        public void ChangeEventDate(int eventId, DateTime date)
        {
            var orderEvent = _orderEventRepository.FindById(eventId);
            orderEvent.SpecificEventDateTime = date;
            orderEvent.RecordChanged = 2; // This flag is used to know what attribute of an event was changed. 1 = status; 2 = date.

            UpdateRepositoriesByEvent(orderEvent);
        }

        private void UpdateRepositoriesByEvent(OrderEvent orderEvent)
        {
            // The order is marked changed right after the event is saved, which keeps the two in
            // step for every status or date edit made in this class.
            _orderEventRepository.Update(orderEvent);
            _orderRepository.MarkOrderAsChanged(orderEvent.FR_Order); //Set the new events changed flag
        }

        /// <summary>
        /// Output fields are eventId;status;reason;date;changeFlag;orderId. Finishing event 7 of
        /// order 3 gives "7;&lt;Finished value&gt;;0;&lt;current date&gt;;0;3". Dismissing with
        /// reason "4" gives the Dismissed value, "4", the current date and flag 0. A date change
        /// keeps the current status, has reason "0", carries the new date and sets the flag to 1.
        /// </summary>
        private string CreateCheckItemForStateChange(EventModel eventModel, string dismissalReason, EventStatus? newEventStatus = null, DateTime? newDateTime = null)
        {
            var eventId = eventModel.EventId;
            var currentStatus = (newEventStatus != null) ? ((int)newEventStatus).ToString() : ((int)eventModel.Status).ToString(); // current status of the event
            var dismissalReasonActual = (newEventStatus == null || newEventStatus == EventStatus.Finished) ? "0" : dismissalReason; // if no status is set or we are setting the event to "Ferdig", set the reason always equals zero, else get the requested reason code
            var currentEventDate = ConvertEventDateTimeForShortSync(eventModel.SpecificEventDateTime);
            var requestedNewEventDate = ConvertEventDateTimeForShortSync(newDateTime);
            var requestedEventDate = (newEventStatus == EventStatus.Dismissed || newEventStatus == EventStatus.Finished) ? currentEventDate : requestedNewEventDate; // only when event date is changed, this value will be different
            var isChangeRequest = (newEventStatus == EventStatus.Dismissed || newEventStatus == EventStatus.Finished) ? "0" : "1"; // this value says whether a change is request or not
            var orderId = eventModel.OrderId;
            return $"{eventId};{currentStatus};{dismissalReasonActual};{requestedEventDate};{isChangeRequest};{orderId}";
        }

        private string ConvertEventDateTimeForShortSync(DateTime? date)
        {
            // Null and DateTime.MinValue both mean no date and give an empty field. Otherwise the
            // invariant culture keeps the 24-hour stamp's digits and separators the same whatever
            // the device locale.
            if (date != null && date != DateTime.MinValue)
            {
                var eventSpecificDateTime = date.Value;
                return eventSpecificDateTime.ToString(ShortSyncEventDateFormat, CultureInfo.InvariantCulture);
            }
            return string.Empty;
        }

        public Dictionary<EventDateStatus, int> CountEventsByDateStatus(int? orderId = null)
        {
            var overdueEventCount = 0;
            var warningEventCount = 0;
            var upcomingEventCount = 0;

            foreach (var activeEvent in GetEventsByState(EventStatus.Active, orderId))
            {
                // Events without a date, or flagged IsRelativeToPreviousInactive, are left out of
                // every bucket.
                if (activeEvent.EventDateTime != null && !activeEvent.IsRelativeToPreviousInactive)
                {
                    // Overdue is tested first, so an event whose overdue time has passed counts as
                    // overdue even if its warning time lies later. Otherwise it is upcoming before
                    // its warning time and in warning from then on.
                    if (DateTime.Now < activeEvent.OverdueDateTime)
                    {
                        if (DateTime.Now < activeEvent.WarningDateTime)
                        {
                            upcomingEventCount++;
                        }
                        else
                        {
                            warningEventCount++;
                        }
                    }
                    else
                    {
                        overdueEventCount++;
                    }
                }
            }
            // All three keys are always present, with a count of zero when nothing matches, unlike
            // GetEventsByDateState, which returns null.
            return new Dictionary<EventDateStatus, int> {
                { EventDateStatus.Upcoming, upcomingEventCount },
                { EventDateStatus.Warning, warningEventCount },
                { EventDateStatus.Overdue, overdueEventCount }
            };
        }

        /// <summary>
        /// Filters <see cref="EventModel"/> list for a given order with <see cref="EventStatus.Active"/> and event's datetime
        /// optional, if orderId is not given or null then EventModel of all orders will be returned
        /// </summary>
        public List<EventModel> GetEventsByDateState(EventDateStatus status, int? orderId = null)
        {
            var eventList = new List<EventModel>();

            foreach (var orderEvent in GetEventsByState(EventStatus.Active, orderId))
            {
                if (orderEvent.EventDateTime != null && !orderEvent.IsRelativeToPreviousInactive)
                {
                    // The three conditions are disjoint and together cover every dated event,
                    // matching CountEventsByDateStatus. An event is overdue when now is at or past
                    // its overdue time; otherwise it is warning or upcoming depending on its
                    // warning time.
                    switch (status)
                    {
                        case EventDateStatus.Overdue:
                            if (DateTime.Now >= orderEvent.OverdueDateTime)
                            {
                                eventList.Add(orderEvent);
                            }
                            break;
                        case EventDateStatus.Warning:
                            if (DateTime.Now >= orderEvent.WarningDateTime && DateTime.Now < orderEvent.OverdueDateTime)
                            {
                                eventList.Add(orderEvent);
                            }
                            break;
                        case EventDateStatus.Upcoming:
                            if (DateTime.Now < orderEvent.WarningDateTime && DateTime.Now < orderEvent.OverdueDateTime)
                            {
                                eventList.Add(orderEvent);
                            }
                            break;
                    }
                }
            }

            // Callers get null, not an empty list, when no event matches.
            if (eventList.Count <= 0)
            {
                return null;
            }
            return eventList;
        }

        public bool Exists(int eventId)
        {
            return _orderEventRepository.Any(x => x.ID_OrderEvent == eventId);
        }
    }
}
