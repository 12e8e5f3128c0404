/*
 * Wraps one order event row together with the event before it and its order, and turns their
 * stored offsets into concrete dates and permission flags. Every date property is recomputed on
 * each read. GetDateTime picks an anchor date by event type, GetOverdueDateTime adds the event's
 * deadline offset to it, and GetWarningDateTime subtracts the warning offset from that.
 * GetCalculatedEventTime prefers a recorded status-change date. CanUserSetStatus combines these
 * dates with the status and the order's participant flags to decide whether a user may change the
 * event's status. The order must be non-null for the order-based members, and the previous event
 * only matters for the two after-previous deadline types.
 */
using System;
using NorbeVio.Bll.Enums;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings.SharedStrings;
using EventType = NorbeVio.Dal.Enums.EventType;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Models
{
    public class EventModel
    {
        /// <summary>
        /// Event row being presented; identity, offsets and permission flags are read from it on
        /// every access.
        /// </summary>
        private readonly OrderEvent _entity;
        /// <summary>
        /// Event that precedes this one; may be null, in which case the after-previous types get no
        /// dates and count as waiting on their predecessor.
        /// </summary>
        private readonly OrderEvent _previousEvent;
        /// <summary>
        /// Order the event belongs to; it supplies the anchor dates for order-relative types, the
        /// Hovedeier flag and the official in charge.
        /// </summary>
        private readonly Ordre _order;

        public EventModel(OrderEvent entity, OrderEvent previousEvent, Ordre order)
        {
            _entity = entity;
            _previousEvent = previousEvent;
            _order = order;
        }

        public int EventId => _entity.ID_OrderEvent;
        public int OrderId => _entity.FR_Order;
        public string OrderInfo => GetOrderInfo();
        public string Name => _entity.EventName;
        public string Description => _entity.Description;
        /// <summary>
        /// The raw integer status is cast directly, so a stored value with no matching EventStatus
        /// member passes through unchanged.
        /// </summary>
        public EventStatus Status => (EventStatus)_entity.Status;
        public EventType Type => _entity.EventType;

        public DateTime? WarningDateTime => GetWarningDateTime();
        public DateTime? OverdueDateTime => GetOverdueDateTime();
        public DateTime? EventDateTime => GetDateTime();
        public DateTime? StatusChangedDate => _entity.StatusChangedDateTime;

        /// <summary>
        /// For an event still NotFinished that has a recorded status-change date, that date wins;
        /// otherwise the overdue date is used.
        /// </summary>
        public DateTime? CalculatedEventTime => GetCalculatedEventTime();

        public DateTime? SpecificEventDateTime => _entity.SpecificEventDateTime;

        public OrderEvent PreviousEvent => _previousEvent;

        /// <summary>
        /// Needs both the event flag equal to 1 and the order's Hovedeier flag; any other flag
        /// value counts as false.
        /// </summary>
        public bool CanBeFinshedByMainParticipant => _entity.EventMayFinishByMainParticipant == 1 && _order.Hovedeier;
        public bool CanBeFinshedByAnyParticipant => _entity.EventMayFinishByAllParticipants == 1;
        public bool CanBeFinshedByOfficialInCharge => _entity.EventMayFinishByOfficialInCharge == 1;
        public int OfficialInCharge => _order.Saksbehandler;

        /// <summary>
        /// Same two-part rule as the finish permission for the main participant.
        /// </summary>
        public bool DateCanBeChangedByMainParticipant => _entity.DatesMayBeChangedByMainParticipant == 1 && _order.Hovedeier;
        public bool DateCanBeChangedByAnyParticipant => _entity.DatesMayBeChangedByAllParticipants == 1;
        public bool DateCanBeChangedByOfficialInCharge => _entity.DatesMayBeChangedByOfficialInCharge == 1;
        public int TemplateId => _entity.ID_OrderEventTemplate;
        public string TemplateName
        {
            get
            {
                // A template name is shown only for events linked to a template (positive id)
                // whose Origin is not 2; every other event falls back to the localized
                // order-specific caption.
                if (TemplateId > 0 && _entity.Origin != 2)
                    return _entity.TemplateName;

                return LocalizedStrings.OrderSpecificEvents;
            }
        }
        public int Sequence => _entity.Sequence;
        /// <summary>
        /// True while a relative-to-previous event has no predecessor or its predecessor is not
        /// finished, so its dates cannot yet be anchored.
        /// </summary>
        public bool IsRelativeToPreviousInactive => IsRelativeToPreviousEventType && (_previousEvent == null || _previousEvent.Status != (int)EventStatus.Finished);

        public bool IsRelativeToPreviousEventType => Type == EventType.DeadlineAfterPrevious || Type == EventType.DeadlineAfterPreviousNotFinished;

        /// <summary>
        /// Returns true only when every gate passes: the event is NotFinished, is not a warning or
        /// overdue type, has a calculated time if its type needs one, is not waiting on an
        /// unfinished predecessor, has a non-estimated calculated time unless it is a NormalEvent,
        /// and the caller holds a finish permission. For example, a NotFinished NormalEvent with no
        /// calculated time and the any-participant flag set passes; with only the
        /// official-in-charge flag it passes just when employeeId equals the order's Saksbehandler.
        /// </summary>
        public bool CanUserSetStatus(int employeeId)
        {
            // These types return false here whatever the other conditions are.
            bool isWarningOrOverdue = Type == EventType.Warning || Type == EventType.WarningNotFinished || Type == EventType.DeadlineFromOrderEnded;

            // Order-relative deadline types need a calculated time; without one the status stays
            // locked.
            bool isMissingNextEventDate =
               (Type == EventType.DeadlineFromOrderCreation || Type == EventType.DeadlineFromOrderStart ||
                   Type == EventType.OverdueNotFinished || Type == EventType.NotFinished || Type == EventType.Overdue)
                && !CalculatedEventTime.HasValue;

            bool isRelativeToPrevieusNotCompleted = IsRelativeToPreviousEventType && (PreviousEvent == null || PreviousEvent.Status != (int)EventStatus.Finished);

            // The official-in-charge flag grants permission only to the employee whose id matches
            // the order's Saksbehandler.
            bool permissionsToEditEvent = CanBeFinshedByMainParticipant || CanBeFinshedByAnyParticipant || (CanBeFinshedByOfficialInCharge && OfficialInCharge == employeeId);

            return Status == EventStatus.NotFinished
                && !isWarningOrOverdue
                && !isMissingNextEventDate
                && !isRelativeToPrevieusNotCompleted
                && ((CalculatedEventTime != null && !_entity.EstimatedCalculation) || Type == EventType.NormalEvent)
                && permissionsToEditEvent;
        }

        private string GetOrderInfo()
        {
            // Uses the order number when it has text, otherwise the numeric order id; e.g. an
            // empty Ordrenummer with IdOrdre 1234 and KundeNavn "Customer A" gives "1234 -
            // Customer A".
            return $"{(!string.IsNullOrEmpty(_order.Ordrenummer) ? _order.Ordrenummer : _order.IdOrdre.ToString())} - {_order.KundeNavn}";
        }

        private DateTime? GetCalculatedEventTime()
        {
            if (Status == EventStatus.NotFinished)
            {
                if (StatusChangedDate.HasValue)
                    return StatusChangedDate;
            }

            return OverdueDateTime;
        }

        private DateTime? GetDateTime()
        {
            // Chooses the anchor date; order-relative types read a date from the order, the
            // after-previous types from the predecessor, and the equipment type from the event
            // itself.
            switch (Type)
            {
                case EventType.DeadlineAfterPreviousNotFinished:
                case EventType.DeadlineAfterPrevious:
                    {
                        // Without a predecessor there is nothing to anchor to.
                        if (_previousEvent == null)
                            return null;

                        // A predecessor with a status-change date anchors this event directly to
                        // that date.
                        var dateTime = _previousEvent.StatusChangedDateTime;

                        if (!dateTime.HasValue)
                        {
                            // Otherwise the predecessor's own specific date plus its deadline
                            // offset stands in; if it has no specific date the anchor is null.
                            dateTime = _previousEvent.SpecificEventDateTime;
                            var time = _previousEvent.DeadlineTime;

                            return !dateTime.HasValue ? (DateTime?)null : dateTime + time;
                        }

                        return _previousEvent.StatusChangedDateTime;
                    }
                // Order-relative types take the order's finish, start or order date as stored on
                // the order.
                case EventType.DeadlineFromOrderEnded: return _order.FinishDate;
                case EventType.DeadlineFromOrderStart:
                case EventType.WarningNotFinished:
                case EventType.OverdueNotFinished: return _order.StartDate;
                case EventType.DeadlineFromOrderCreation:
                case EventType.NotFinished:
                case EventType.Warning:
                case EventType.Overdue: return _order.OrderDate;
                case EventType.DeadlineFromEquipmentStart:
                    {
                        // Equipment-start events anchor on their own specific date with the
                        // deadline offset already added, so the overdue date equals this value and
                        // the warning date subtracts only the warning offset.
                        var dateTime = _entity.SpecificEventDateTime;

                        if (!dateTime.HasValue)
                            return null;

                        dateTime = _entity.SpecificEventDateTime;
                        var time = _entity.DeadlineTime;

                        return !dateTime.HasValue ? (DateTime?)null : dateTime + time;
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Warning date is anchor plus DeadlineTime minus WarningTime; with anchor T, deadline 2
        /// days and warning 6 hours this gives T plus 1 day 18 hours. A missing anchor or a null
        /// sum yields null.
        /// </summary>
        private DateTime? GetWarningDateTime()
        {
            switch (Type)
            {
                // The after-previous and order-relative branches compute the same way; only the
                // anchor differs.
                case EventType.DeadlineAfterPreviousNotFinished:
                case EventType.DeadlineAfterPrevious:
                    {
                        var dateTime = EventDateTime;

                        if (!dateTime.HasValue)
                            return null;

                        dateTime = EventDateTime;
                        var time = _entity.DeadlineTime;

                        dateTime = dateTime + time;
                        time = _entity.WarningTime;

                        if (!dateTime.HasValue)
                            return null;

                        return dateTime - time;
                    }
                case EventType.DeadlineFromOrderCreation:
                case EventType.DeadlineFromOrderStart:
                case EventType.DeadlineFromOrderEnded:
                case EventType.WarningNotFinished:
                case EventType.OverdueNotFinished:
                case EventType.NotFinished:
                case EventType.Warning:
                case EventType.Overdue:
                    {
                        var dateTime = EventDateTime;

                        if (!dateTime.HasValue)
                            return null;

                        dateTime = EventDateTime;
                        var time = _entity.DeadlineTime;

                        dateTime = dateTime + time;
                        time = _entity.WarningTime;

                        if (!dateTime.HasValue)
                            return null;

                        return dateTime - time;
                    }
                // The anchor already includes the deadline, so only the warning offset is
                // subtracted.
                case EventType.DeadlineFromEquipmentStart:
                    {
                        var dateTime = EventDateTime;

                        if (!dateTime.HasValue)
                            return null;

                        dateTime = EventDateTime;
                        var time = _entity.WarningTime;

                        if (!dateTime.HasValue)
                            return null;

                        return dateTime - time;
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Overdue date is anchor plus DeadlineTime; with anchor T and deadline 2 days this is T
        /// plus 2 days. Unlisted types and a missing anchor give null.
        /// </summary>
        private DateTime? GetOverdueDateTime()
        {
            switch (Type)
            {
                case EventType.DeadlineAfterPreviousNotFinished:
                case EventType.DeadlineAfterPrevious:
                    {
                        var dateTime = EventDateTime;

                        if (!dateTime.HasValue)
                            return null;

                        dateTime = EventDateTime;
                        var time = _entity.DeadlineTime;

                        if (!dateTime.HasValue)
                            return null;

                        return dateTime + time;
                    }
                case EventType.DeadlineFromOrderCreation:
                case EventType.DeadlineFromOrderStart:
                case EventType.DeadlineFromOrderEnded:
                case EventType.WarningNotFinished:
                case EventType.OverdueNotFinished:
                case EventType.NotFinished:
                case EventType.Warning:
                case EventType.Overdue:
                    {
                        var dateTime = EventDateTime;

                        if (!dateTime.HasValue)
                            return null;

                        dateTime = EventDateTime;
                        var time = _entity.DeadlineTime;

                        if (!dateTime.HasValue)
                            return null;

                        return dateTime + time;
                    }
                // The anchor already includes the deadline, so it is returned unchanged.
                case EventType.DeadlineFromEquipmentStart:
                    return EventDateTime;
                default:
                    return null;
            }
        }
    }
}
