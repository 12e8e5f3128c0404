/*
 * Holds flags for a material search result: whether it is a favourite, in a package list, among
 * order materials, or in a supplier package list, and whether it is read-only.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
	public class MaterialSearchListItemMenuParameters : MenuParameters
	{
		public bool IsFavourite { get; }
		public bool IsPackageList { get; }
		public bool IsOrderMaterials { get; }
		public bool IsItemPackageListFromSupplier { get; }
		public bool ReadOnly { get; }
		/// <summary>
		/// All the flags are bool, so a swapped argument still compiles. Note that isContextMenu
		/// sits fourth, between isOrderMaterials and isItempackageListFromSupplier.
		/// </summary>
		public MaterialSearchListItemMenuParameters(MenuId menuId, bool isFavourite, bool isPackageList, bool isOrderMaterials, bool isContextMenu, bool isItempackageListFromSupplier, bool readOnly) : base(menuId, isContextMenu)
		{
			IsFavourite = isFavourite;
			IsPackageList = isPackageList;
			IsOrderMaterials = isOrderMaterials;
			IsItemPackageListFromSupplier = isItempackageListFromSupplier;
			ReadOnly = readOnly;
		}
	}
}
