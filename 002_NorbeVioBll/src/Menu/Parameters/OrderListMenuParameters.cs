/*
 * Tells the order list menu, which has a fixed id, whether it is in history mode.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class OrderListMenuParameters : MenuParameters
	{
		public bool HistoryMode { get; }

		public OrderListMenuParameters(bool historyMode) : base(MenuId.OrderListMenu)
		{
			HistoryMode = historyMode;
		}
	}
}
