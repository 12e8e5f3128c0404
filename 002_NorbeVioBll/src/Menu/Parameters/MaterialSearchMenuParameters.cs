/*
 * Gives the material search menu the selected search source and whether find mode is on; find mode
 * is off when the argument is omitted.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class MaterialSearchMenuParameters : MenuParameters
	{
		public bool IsInFindMode { get; }
		public MaterialSearchSource SelectedSearchSourceTag { get; }

		public MaterialSearchMenuParameters(MaterialSearchSource selectedSearchSourceTag, bool isInFindMode = false) : base(MenuId.MaterialSearchMenu)
		{
			SelectedSearchSourceTag = selectedSearchSourceTag;
			IsInFindMode = isInFindMode;
		}
	}
}
