/*
 * Carries the order-mode and schedule-mode flags for the my-tasks list menu, whose id is fixed and
 * which uses the one-argument base constructor.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class MyTasksListMenuParameters : MenuParameters
	{
		public bool IsOrderMode { get; set; }
		public bool IsScheduleMode { get; set; }

		public MyTasksListMenuParameters(bool isOrderMode, bool isScheduleMode) : base(MenuId.MyTasksListMenu)
		{
			IsOrderMode = isOrderMode;
			IsScheduleMode = isScheduleMode;
		}
	}
}
