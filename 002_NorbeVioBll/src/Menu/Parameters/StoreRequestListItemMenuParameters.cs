/*
 * Tells the store request item context menu whether calling and sending SMS are possible; the menu
 * id is fixed.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class StoreRequestListItemMenuParameters : MenuParameters
	{
		public bool CanCall { get; }
		public bool CanSendSms { get; }

		public StoreRequestListItemMenuParameters(bool canCall, bool canSendSms) : base(MenuId.StoreRequestListItemContextMenu, true)
		{
			CanCall = canCall;
			CanSendSms = canSendSms;
		}
	}
}
