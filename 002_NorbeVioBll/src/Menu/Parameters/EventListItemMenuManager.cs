/*
 * Decides which entries of the event list item menu to hide, using the event's state and the
 * current user's IdAns from settings. GetHiddenItems casts the parameters to
 * EventListItemMenuParameters and derives four conditions. It adds menu item ids for each
 * condition that holds, so an event that meets none of them yields an empty array.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Enums;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class EventListItemMenuManager : AMenuManager
	{
		private readonly ISettingsManager _settingsManager;

		public EventListItemMenuManager(ISettingsManager settingsManager) : base(settingsManager)
		{
			_settingsManager = settingsManager;
		}

		public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
		{
			var list = new List<MenuItemModelId>();
			// Throws InvalidCastException when called with any other MenuParameters type.
			var itemMenuParams = (EventListItemMenuParameters)menuParams;

			var cannotSetStatus = !itemMenuParams.EventModel.CanUserSetStatus(_settingsManager.GetSettings().IdAns);
			// Date editing is offered only for an event with Task status and type Event when one
			// change flag allows it. The official-in-charge flag counts only when that official is
			// the current user. For example, OfficialInCharge 7 and IdAns 5, with no other flag
			// set, hides EditDate.
			var cannotEditDate = !(itemMenuParams.EventModel.Status == EventStatus.Task && itemMenuParams.EventModel.Type == EventType.Event && (itemMenuParams.EventModel.DateCanBeChangedByMainParticipant || itemMenuParams.EventModel.DateCanBeChangedByAnyParticipant || (itemMenuParams.EventModel.DateCanBeChangedByOfficialInCharge && itemMenuParams.EventModel.OfficialInCharge == _settingsManager.GetSettings().IdAns)));
			// A null description and an empty one both hide the view-description entry.
			var hasEmptyDescription = string.IsNullOrEmpty(itemMenuParams.EventModel.Description);
			var cannotGoToOrder = itemMenuParams.SingleOrderMode;

			if(cannotSetStatus)
			{
				// A single failed status check hides both Done and Dismiss.
				list.Add(MenuItemModelId.EventItemDone);
				list.Add(MenuItemModelId.EventItemDismiss);
			}

			if(cannotEditDate)
			{
				list.Add(MenuItemModelId.EventItemEditDate);
			}

			if(hasEmptyDescription)
			{
				list.Add(MenuItemModelId.EventItemViewDescription);
			}

			if(cannotGoToOrder)
			{
				list.Add(MenuItemModelId.EventItemGoToOrder);
			}

			return list.ToArray();
		}
	}
}
