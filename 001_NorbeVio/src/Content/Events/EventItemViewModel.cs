/*
 * Wraps one event for a list row: a display state is derived from the event's status and, while it
 * is pending, from where the current time falls against its warning and overdue times. The state
 * drives the label text and the icon, and the same static logic lets callers get an icon from a
 * bare model. State, label and icon are recomputed from DateTime.Now on every read, so they can
 * change between reads without the model changing.
 */
using System;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Shared;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource.Graphics;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.Events
{
	public class EventItemViewModel : BaseListItemViewModel
	{
		private readonly EventModel _model;
		
		public EventModel Model => _model;
		/// <summary>
		/// Not cached: each read runs GetEventState again against the current clock.
		/// </summary>
		public EventViewState State => GetEventState(_model);
		
		public string StateName
		{
			get
			{
				// Stopped, Disabled and Waiting have no case of their own, so all three fall to
				// the default label.
				switch (State)
				{
					case EventViewState.Dismissed:
						return SharedStrings.Dismissed;

					case EventViewState.Done:
						return SharedStrings.EventNotification_Done;

					case EventViewState.Upcoming:
						return SharedStrings.MenuItem_Upcoming;

					case EventViewState.Overdue:
						return SharedStrings.MenuItem_Overdue;

					case EventViewState.Warning:
						return SharedStrings.MenuItem_Warning;

					default:
						return SharedStrings.Report_Other;
				}
			}
		}

		public string EventDate
		{
			get
			{
				var eventDate = GetEventDate();

				// No usable status-change date or calculated time gives an empty string, which
				// IconIsVisible relies on.
				if (eventDate == null)
				{
					return string.Empty;
				}

				return DateHelper.GetDateStringWithOptionalYear(eventDate.Value, true, true, false);
			}
		}

		public string Icon => GetIcon(_model);
		public string EventName => _model.Name;

		public bool OrderInfoIsAvailable { get; set; }
		public string OrderInfo => _model.OrderInfo;

		/// <summary>
		/// True only for rows that show no date and whose model type is DeadlineAfterPrevious.
		/// </summary>
		public bool IconIsVisible => string.IsNullOrEmpty(EventDate) && _model.Type == EventType.DeadlineAfterPrevious;
		public DateTime? CalculatedEventTime => _model.CalculatedEventTime;
		/// <summary>
		/// Rows without a date become DateTime.MaxValue, so an ascending sort places them after
		/// every dated row.
		/// </summary>
		public DateTime? CalculatedEventTimeForSorting => GetEventDate() ?? DateTime.MaxValue;
		public int TemplateId => _model.TemplateId;
		public int Sequence => _model.Sequence;
		public string Template => _model.TemplateName;

		public EventItemViewModel(IListItemMenuSupport menuSupport, EventModel model, bool singleOrderMode)
			: base(menuSupport)
		{
			_model = model;
			// Order info is offered only when the list is not limited to a single order.
			OrderInfoIsAvailable = !singleOrderMode;
		}

		private DateTime? GetEventDate()
		{
			// Once an event has left Pending, the date it changed status wins over its calculated
			// time.
			if ((_model.Status != EventStatus.Pending) &&
				(DateHelper.IsValueSet(_model.StatusChangedDate)))
			{                
				return _model.StatusChangedDate.Value;
			}
			else if (DateHelper.IsValueSet(_model.CalculatedEventTime))
			{
				return _model.CalculatedEventTime.Value;
			}

			return null;
		}

		public static string GetIcon(EventModel model)
		{
			if (model == null)
			{
				return string.Empty;
			}

			// Stopped and Disabled share one icon, Upcoming and Waiting share the pending icon,
			// and other states get an empty string.
			switch (GetEventState(model))
			{
				case EventViewState.Done:
					return ListItem.Done;

				case EventViewState.Dismissed:
					return ListItem.Dismissed;

				case EventViewState.Stopped:
				case EventViewState.Disabled:
					return ListItem.Stopped;

				case EventViewState.Overdue:
					return ListItem.Overdue;

				case EventViewState.Warning:
					return ListItem.Warning;

				case EventViewState.Upcoming:
				case EventViewState.Waiting:
					return ListItem.Pending;

				default:
					return string.Empty;
			}
		}

		private static EventViewState GetEventState(EventModel model)
		{
			switch (model.Status)
			{
				case EventStatus.Pending:

					// Example: warning 10:00, overdue 12:00; at 09:00 this gives Upcoming, at
					// 11:00 Warning, at 13:00 Overdue.
					var now = DateTime.Now;

					if (now < model.WarningDateTime && now < model.OverdueDateTime)
					{
                        return EventViewState.Upcoming;
                    }

					if (now > model.OverdueDateTime && now > model.WarningDateTime)
					{
						return EventViewState.Overdue;
					}

					if (now < model.OverdueDateTime && now > model.WarningDateTime)
					{
						return EventViewState.Warning;
					}
					
					// Reached only when no range above matched, for instance when now equals a
					// bound or overdue precedes warning.
					if (model.CalculatedEventTime == null || model.IsRelativeToPreviousEventType)
                    {
                        return EventViewState.Waiting;
                    }

                    return EventViewState.Upcoming;

				case EventStatus.Processed:
					return EventViewState.Done;

				case EventStatus.Dismissed:
					return EventViewState.Dismissed;

                case EventStatus.CancelRecurring:
                    return EventViewState.Stopped;

                case EventStatus.Cancel:
					return EventViewState.Disabled;

				// Any status without its own case is shown as Waiting.
				default:
					return EventViewState.Waiting;
			}
		}
	}
}
