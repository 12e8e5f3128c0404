/*
 * Passes the street-view state and whether a pin is selected to the map context menu, which uses
 * the fixed MapContextMenu id.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class MapContextMenuParameters : MenuParameters
	{
		public bool IsStreetViewMode { get; }
		public bool IsPinSelected { get; }

		public MapContextMenuParameters(bool isStreetViewMode, bool isPinSelected) : base(MenuId.MapContextMenu, true)
		{
			IsStreetViewMode = isStreetViewMode;
			IsPinSelected = isPinSelected;
		}
	}
}
