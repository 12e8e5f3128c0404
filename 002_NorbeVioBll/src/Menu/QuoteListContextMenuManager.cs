/*
 * Quote list context menu manager that ignores its parameters and always returns an empty array,
 * so it hides no items.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu
{
    public class QuoteListContextMenuManager : AMenuManager
    {
        public QuoteListContextMenuManager(ISettingsManager settings) : base(settings)
        {
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var hiddenItems = new List<MenuItemModelId>();
            return hiddenItems.ToArray();
        }
    }
}
