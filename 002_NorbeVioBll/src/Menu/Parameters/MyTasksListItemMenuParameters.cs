/*
 * Describes one my-tasks list item for its menu: the task and order ids, the selected tab, and
 * flags for order mode, holidays and external-calendar entries.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class MyTasksListItemMenuParameters : MenuParameters
	{
		public bool IsOrderMode { get; set; }
		public bool IsHoliday { get; }
		public bool IsFromExternalCalendar { get; }
		public int OrderId { get; set; }
		public int MyTaskId { get; set; }
		public MyTaskTabsEnum SelectedTab { get; set; }

		/// <summary>
		/// The ids, order mode and selected tab stay settable, but the holiday and
		/// external-calendar flags are fixed here. orderId comes first and myTaskId third; both are
		/// int, so a swap compiles silently.
		/// </summary>
		public MyTasksListItemMenuParameters(int orderId, bool isContextMenu, int myTaskId, bool isOrderMode, bool isHoliday, bool isFromExternalCalendar, MyTaskTabsEnum selectedTab) : base(MenuId.MyTasksListItemContextMenu, isContextMenu)
		{
			OrderId = orderId;
			MyTaskId = myTaskId;
			IsOrderMode = isOrderMode;
			IsHoliday = isHoliday;
			IsFromExternalCalendar = isFromExternalCalendar;
			SelectedTab = selectedTab;
		}
	}
}
