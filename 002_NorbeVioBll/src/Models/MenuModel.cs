/*
 * Builds a menu from a header, an optional parent menu and a list of items. The shorter
 * constructors wrap plain strings in delegates and chain down to the full one. They start with no
 * parent and an empty item list. Each Add method returns the same instance, so additions can be
 * chained.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Menu;
using System.Collections.Generic;

namespace NorbeVio.Bll.Models
{
    public class MenuModel
    {
        public MenuModel Parent;
        public MenuHeaderInfo Header;
        public List<MenuItemModelId> MenuItemsId;
        public List<MenuItemInfo> MenuItems;

        public MenuModel() : this("") { }
        public MenuModel(string headerText) : this(new MenuHeaderInfo(() => headerText)) { }
        public MenuModel(string headerText, string backButtonText) : this(() => headerText, () => backButtonText) { }
        public MenuModel(GetStringDelegate getHeaderTextDelegate,
            GetStringDelegate getNavigateBackButtonTextDelegate) : this(new MenuHeaderInfo(getHeaderTextDelegate, getNavigateBackButtonTextDelegate))
        {
        }
        public MenuModel(MenuHeaderInfo headerInfo) : this(null, headerInfo, new List<MenuItemInfo>())
        {
        }
        /// <summary>
        /// The item list is kept as given, so the caller's list and this menu share one list
        /// object.
        /// </summary>
        public MenuModel(MenuModel parent, MenuHeaderInfo headerInfo, List<MenuItemInfo> menuItems)
        {
            Parent = parent;
            Header = headerInfo;
            MenuItems = menuItems;
        }

        public MenuModel Add(MenuItemModelId id, string largeText, string icon)
        {
            MenuItems.Add(new MenuItemInfo(id, icon, largeText));
            return this;
        }
        public MenuModel Add(MenuItemInfo menuItemModel)
        {
            MenuItems.Add(menuItemModel);
            return this;
        }
        /// <summary>
        /// Adds whatever MenuConfiguration.GetSharedItem returns for the id, without cloning it
        /// here.
        /// </summary>
        public MenuModel AddFromShared(MenuItemModelId menuItemId)
        {
            var item = MenuConfiguration.GetSharedItem(menuItemId);
            MenuItems.Add(item);
            return this;
        }
    }
}
