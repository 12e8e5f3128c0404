/*
 * Holds one settings-menu entry for binding: which menu it is, its label, whether it is shown,
 * whether it can be hidden, and its position.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Content.SettingsMenu
{
    public class SettingsMenuListItemViewModel : ViewModelBase
    {
        #region Public Properties

        public MenuItemModelId MenuId { get; set; }
        
        public string Name { get; set; }

        public bool Visible { get; set; }

        public bool CanHide { get; set; }

        /// <summary>
        /// The order of item. It's default is the max order.
        /// </summary>
        public int Order { get; set; }

        #endregion
        
        /// <summary>
        /// Only id and name are required; a new entry is visible and hideable by default, with
        /// Order at int.MaxValue.
        /// </summary>
        public SettingsMenuListItemViewModel(
            MenuItemModelId id, 
            string name,
            bool visible = true,
            bool canHide = true,
            int order = int.MaxValue)
        {
            MenuId = id;
            Name = name;
            Visible = visible;
            CanHide = canHide;
            Order = order;
        }
    }
}
