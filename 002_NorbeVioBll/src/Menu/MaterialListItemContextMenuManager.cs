/*
 * Works out which context-menu actions to hide for one material-list row. GetHiddenItems combines
 * the row's own flags and list type with order state from the order and checklist managers. Each
 * rule adds ids to a set, so overlapping rules never duplicate an entry, and the set is returned
 * as an array.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Constants;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu
{
    public class MaterialListItemContextMenuManager : AMenuManager
    {
        private readonly IOrderManager _orderManager;
        private readonly IChecklistManager _checklistManager;
        private readonly ISettingsManager _settingsManager;

        public MaterialListItemContextMenuManager(ISettingsManager settingsManager, IOrderManager orderManager, IChecklistManager checklistManager) : base(settingsManager)
        {
            _orderManager = orderManager;
            _checklistManager = checklistManager;
            _settingsManager = settingsManager;
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            MaterialItemMenuParameters parameters = (MaterialItemMenuParameters)menuParams;
            var hiddenItems = new HashSet<MenuItemModelId>();
            MaterialListItemModel item = parameters.MaterialItem;
            int orderId = parameters.OrderId;
            bool orderHasUnfinishedMandatoryPoints = _checklistManager.OrderHasUnfinishedMandatoryPoints(orderId);
            // For every rule below, an order counts as locked when the order manager reports it
            // locked or its checklist still has unfinished mandatory points.
            bool isOrderLocked = _orderManager.IsOrderLocked(orderId) || orderHasUnfinishedMandatoryPoints;
            bool isItemLocked = item.IsLocked;
            bool isPurchased = item.IsPurchased;
            bool isInstalled = item.Type == MaterialListType.Installed;
            bool isStandard = item.Type == MaterialListType.Standard;
            bool isQuote = item.Type == MaterialListType.Quotes;
            // Delete stays visible only for an unlocked row in an unlocked order that is
            // unpurchased, neither quote nor installed, and has a planned quantity of exactly
            // zero.
            if (isOrderLocked ||
                isItemLocked ||
                isPurchased ||
                isQuote ||
                isInstalled ||
                item.PlannedQuantity != 0
            )
            {
                hiddenItems.Add(MenuItemModelId.MaterialListItemDelete);
            }

            if (isOrderLocked || isInstalled || isQuote)
            {
                hiddenItems.Add(MenuItemModelId.MaterialListItemCopy);
            }

            if (isQuote || isInstalled)
            {
                hiddenItems.Add(MenuItemModelId.MaterialListItemTotalForArticle);
            }

            bool isArticleMissingCategory = string.IsNullOrEmpty(item.CategoryName);
            // Adding to installed needs an unlocked order and a non-quote row that is either
            // already Installed or a locked Standard row with a category name. For example, an
            // unlocked Standard row is hidden because !isItemLocked is true.
            bool itemCantBeAddedToInstalled = isOrderLocked || isQuote || (!isInstalled && (!isStandard || isArticleMissingCategory || !isItemLocked));
            if (itemCantBeAddedToInstalled)
            {

                hiddenItems.Add(MenuItemModelId.MaterialListItemAddInstalled);
            }
            
            // Remove and replace follow the add rule and also need a positive quantity, so a row
            // with quantity 0 or less hides both.
            if (itemCantBeAddedToInstalled || item.Quantity <= 0)
            {
                hiddenItems.Add(MenuItemModelId.MaterialListItemRemoveInstalled);
                hiddenItems.Add(MenuItemModelId.MaterialListItemReplaceInstalled);
            }

            // Moving to the quote order is offered only for quote rows that have not yet been
            // added to the order.
            if (!isQuote || parameters.MaterialItem.IsAddedToOrder)
            {
                hiddenItems.Add(MenuItemModelId.MaterialListItemMoveQuoteOrder);
            }

            // Package content is shown only when the supplier id equals the package-supplier
            // constant.
            if (item.SupplierId != SharedConstants.ArticlePackageSupplier)
            {
                hiddenItems.Add(MenuItemModelId.MaterialListItemShowPackageContent);
            }
            // Moving to another order needs a Standard row whose planned quantity is zero or less.
            if (!isStandard || item.PlannedQuantity > 0)
            {
                hiddenItems.Add(MenuItemModelId.MaterialListItemContextMoveToAnotherOrder);
            }

            return hiddenItems.ToArray();
        }
    }
}
