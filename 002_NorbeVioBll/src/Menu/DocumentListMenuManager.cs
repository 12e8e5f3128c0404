/*
 * Decides which entries of a document list's menu are hidden, mostly the actions that add a
 * document. With neither an order nor a quote, every add action is hidden. Otherwise the order's
 * lock state, the MasterLink app's presence, the circuit-list license, unfinished mandatory
 * checklist points and history mode each hide specific entries. Finally, the view-mode toggle for
 * the mode already shown is hidden.
 */
using System.Linq;
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Services.Device;
using NorbeVio.Dal.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace NorbeVio.Bll.Menu
{
    public class DocumentListMenuManager : AMenuManager
    {
        private readonly IChecklistManager _checklistManager;
        private readonly IFeatureInfoService _featureInfoService;
        private readonly IOrderManager _orderManager;

        public DocumentListMenuManager(ISettingsManager settings, IChecklistManager checklistManager, 
            IOrderManager orderManager) : base(settings)
        {
            _checklistManager = checklistManager;
            _orderManager = orderManager;
            // This service is resolved once through the Xamarin.Forms DependencyService when the
            // manager is constructed, not passed in like the others.
            _featureInfoService = DependencyService.Get<IFeatureInfoService>();
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var hiddenItems = new HashSet<MenuItemModelId>();
            var parameters = (DocumentListMenuParameters) menuParams;
            // A QuoteId of 0 means the list is not attached to a quote.
            var hasQuote = parameters.QuoteId != 0;

            // These are the add actions that are hidden together when there is no order or quote,
            // or when the order is locked.
            var allItems = new[]
            {
                MenuItemModelId.DocumentListAddFromGallery,
                MenuItemModelId.DocumentListAddFromStorage,
                MenuItemModelId.DocumentListMakeSketch,
                MenuItemModelId.DocumentListAddMasterLink,
                MenuItemModelId.DocumentListAddCircuitList,
                MenuItemModelId.DocumentListImportCircuitList,
                MenuItemModelId.DocumentListAddWord,
                MenuItemModelId.DocumentListAddExcel,
                MenuItemModelId.DocumentListAddFromTemplate,
            };
            
            // The template entry is hidden here regardless of order state, whenever no document
            // templates exist.
            if (parameters.HasAnyDocumentTemplates == false)
            {
                hiddenItems.Add(MenuItemModelId.DocumentListAddFromTemplate);
            }


            // In this case the other branch is skipped entirely, so EquipmentHistoryRefresh is not
            // added to the hidden set.
            if (parameters.OrderId == 0 && hasQuote == false)
            {
                allItems.ForEach(item => hiddenItems.Add(item));
            }
            else
            {
                // For a quote with OrderId 0, the lock check runs against order id 0. A locked
                // order hides all add actions, but the checks below still run, and the set drops
                // repeated ids.
                var isOrderLocked = _orderManager.IsOrderLocked(parameters.OrderId);
                if (isOrderLocked)
                {
                    allItems.ForEach(item => hiddenItems.Add(item));
                }
                var isMasterLinkAppInstalled = _featureInfoService.IsMasterLinkAppInstalled();
                // MasterLink is offered only for orders outside history mode, and only when the
                // app is installed.
                if (isMasterLinkAppInstalled == false || hasQuote || parameters.IsHistoryMode)
                {
                    hiddenItems.Add(MenuItemModelId.DocumentListAddMasterLink);
                }

                // Circuit-list actions need the CircuitList flag in the license bits, and they are
                // never offered for quotes or in history mode.
                var isCircuitListPurchased = Settings.LisensInfo.HasFlag(LicenseInfo.CircuitList);
                if (hasQuote || isCircuitListPurchased == false || parameters.IsHistoryMode)
                {
                    hiddenItems.Add(MenuItemModelId.DocumentListAddCircuitList);
                    hiddenItems.Add(MenuItemModelId.DocumentListImportCircuitList);
                }
                
                // Adding from the gallery is blocked while mandatory checklist points are
                // unfinished.
                if (_checklistManager.OrderHasUnfinishedMandatoryPoints(parameters.OrderId) || parameters.IsHistoryMode)
                {
                    hiddenItems.Add(MenuItemModelId.DocumentListAddFromGallery);
                }

                // Refresh belongs to history mode, so it is hidden everywhere else.
                if (parameters.IsHistoryMode == false)
                {
                    hiddenItems.Add(MenuItemModelId.EquipmentHistoryRefresh);
                }
            }

            // The entry for the current view is hidden, so only the switch to the other view
            // shows: in thumbnail mode, the mosaic entry is hidden.
            hiddenItems.Add(parameters.IsThumbnailMode ? MenuItemModelId.DocumentListMosaikView : MenuItemModelId.DocumentListThumbnailView);

            return hiddenItems.ToArray();
        }
    }
}
