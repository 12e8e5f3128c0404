/*
 * Holds the options for an article query context menu: the menu id, the article location model,
 * and whether calling and sending SMS are offered.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu.Parameters
{
    public class ArticleQueryContextMenuParameters : MenuParameters
    {
        public bool CanCall { get; }

        public bool CanSendSms { get; }

        private ArticleLocationModel Model { get; }

        public ArticleQueryContextMenuParameters(MenuId menuId, ArticleLocationModel model, bool canCall, bool canSendSms)
            : base(menuId)
        {
            CanCall = canCall;
            CanSendSms = canSendSms;
            Model = model;
            // Set after the base constructor, so every instance is a context menu.
            IsContextMenu = true;
        }
    }
}
