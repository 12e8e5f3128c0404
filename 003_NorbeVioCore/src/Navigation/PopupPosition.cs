/*
 * Lists the placements a popup can take; Anchored_Left_Bottom is an alias with the same value as
 * BottomLeft.
 */
namespace NorbeVio.Core.Navigation
{
	public enum PopupPosition
	{
		Center,
		Left,
		Right,
		Top,
		Bottom,
		BottomLeft,
		BottomRight,
		Anchored,
		Anchored_Left_Bottom = BottomLeft
	}
}
