/*
 * Tells the travel log context menu whether trips without a driver are shown. It uses the
 * one-argument base constructor, so no context flag is passed.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class TravelLogContextMenuParamters : MenuParameters
	{
		public bool ShowTripsWithoutDriver { get; set; }

		public TravelLogContextMenuParamters(bool showTripsWithoutDriver) : base(MenuId.TravelLogContextMenu)
		{
			ShowTripsWithoutDriver = showTripsWithoutDriver;
		}
	}
}
