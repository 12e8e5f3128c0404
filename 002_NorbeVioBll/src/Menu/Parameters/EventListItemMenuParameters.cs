/*
 * Carries the event and the single-order flag that EventListItemMenuManager reads when hiding
 * entries. It is a context menu unless isContextMenu is passed as false.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class EventListItemMenuParameters : MenuParameters
	{
		public EventModel EventModel { get; }
		public bool SingleOrderMode { get; }
		public EventListItemMenuParameters(EventModel model, bool singleOrderMode, bool isContextMenu = true) : base(MenuId.EventListItemContextMenu, isContextMenu)
		{
			EventModel = model;
			SingleOrderMode = singleOrderMode;
		}
	}
}
