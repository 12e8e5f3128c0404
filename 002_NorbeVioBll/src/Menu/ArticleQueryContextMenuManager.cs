/*
 * Hides the call and SMS entries of an article query context menu according to the capability
 * flags in its parameters.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu
{
    public class ArticleQueryContextMenuManager : AMenuManager
    {
        public ArticleQueryContextMenuManager(ISettingsManager settings) : base(settings)
        {
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var hidedItems = new List<MenuItemModelId>();

            // A null argument yields an empty array, so nothing is hidden. A non-null argument of
            // another parameter type throws on the cast.
            var p = (ArticleQueryContextMenuParameters)menuParams;
            if (p != null)
            {
                if (!p.CanCall)
                {
                    hidedItems.Add(MenuItemModelId.ArticleListCall);
                }
                if (!p.CanSendSms)
                {
                    hidedItems.Add(MenuItemModelId.ArticleListSendSms);
                }
            }
            
            return hidedItems.ToArray();
        }
    }
}
