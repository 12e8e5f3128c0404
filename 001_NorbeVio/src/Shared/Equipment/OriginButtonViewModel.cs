/*
 * Radio button model for an equipment origin option whose icon depends on its integer tag: 0 shows
 * the plain equipment icon, other values the preinstalled one.
 */
using NorbeVio.Controls;
using NorbeVio.Resource;
using Graphics = NorbeVio.Resource.Graphics;

namespace NorbeVio.Shared.Equipment
{
	public class OriginButtonViewModel : RadioButtonExModel<int>
	{
		public string Icon
		{
			get
			{
				return Tag == 0 ? Graphics.ListItem.ListItemEquipmentSmall : Graphics.ListItem.ListItemEquipmentPreinstalledSmall;
			}
		}

		public OriginButtonViewModel(string text) : base(text)
		{
		}

		public OriginButtonViewModel(string text, int tag) : base(text, tag)
		{
		}
	}
}
