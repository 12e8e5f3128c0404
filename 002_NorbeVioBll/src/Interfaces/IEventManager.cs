/*
 * Contract for events linked to orders: queries by order, status or date status, changes to state
 * and date, and check item strings built for marking done, dismissal and a date change.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface IEventManager
    {
        List<EventModel> GetEventsLinkedToOrder(int orderId);

        List<EventModel> GetAllEvents();

        /// <summary>
        /// Takes the order list models and returns their events in one call.
        /// </summary>
        List<EventModel> GetAllEventsForOrderList(List<OrderListItemModel> orderModels);

        /// <summary>
        /// orderId is nullable and null by default.
        /// </summary>
        List<EventModel> GetEventsByState(EventStatus status, int? orderId = null);

        EventModel GetEventModelById(int eventId);

        bool HasUnsynchronisedEvents();

        string CreateCheckItemNumberFromOrderId(int orderId);

        string CreateCheckItemForSetStatusDone(EventModel eventModel);

        string CreateCheckItemForDismissal(EventModel eventModel, string reason);

        string CreateCheckItemForChangeDate(EventModel eventModel, DateTime newDateTime);

        /// <summary>
        /// reasonForDismissal is 0 when left out.
        /// </summary>
        void ChangeEventState(int eventId, EventStatus status, int reasonForDismissal = 0);

        void ChangeEventDate(int eventId, DateTime date);

        /// <summary>
        /// Returns a count for each EventDateStatus; orderId is null by default.
        /// </summary>
        Dictionary<EventDateStatus, int> CountEventsByDateStatus(int? orderId = null);

        List<EventModel> GetEventsByDateState(EventDateStatus status, int? orderId = null);

        bool Exists(int eventId);
    }
}
