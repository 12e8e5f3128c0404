/*
 * Carries an order list item and four flags (free order, history mode, service order and timer)
 * for an order list item menu that is always marked as a context menu.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class OrderListItemMenuParameters : MenuParameters
	{
		public OrderListItemModel Order { get; }
		public bool IsFreeOrder { get; }
		public bool HistoryMode { get; }
		public bool ServiceOrder { get; }
		public bool HasTimer { get; }

		public OrderListItemMenuParameters(MenuId menuId, OrderListItemModel order, bool isFreeOrder, bool historyMode, bool serviceOrder, bool hasTimer) : base(menuId)
		{
			Order = order;
			IsFreeOrder = isFreeOrder;
			HistoryMode = historyMode;
			ServiceOrder = serviceOrder;
			IsContextMenu = true;
			HasTimer = hasTimer;
		}
	}
}
