/*
 * Picks the hidden entries of an opened order's context menu. The inputs are device camera
 * support, the order's lock and checklist state, quote settings and the order's finished state.
 * The order model is loaded by OrderId on each call, while the device feature service is fetched
 * once in the constructor through the Xamarin.Forms DependencyService instead of being injected.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Services.Device;

namespace NorbeVio.Bll.Menu
{
    public class OrderMenuManager : AMenuManager
    {
        private readonly IFeatureInfoService _featureInfoService;
        private readonly IOrderManager _orderManager;
        private readonly IChecklistManager _checklistManager;

        public OrderMenuManager(
            ISettingsManager settings, 
            IOrderManager orderManager, 
            IChecklistManager checklistManager) : base(settings)
        {
            _orderManager = orderManager;
            _checklistManager = checklistManager;
            _featureInfoService = DependencyService.Get<IFeatureInfoService>();
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var parameters = (OrderMenuParameters)menuParams;
            var hiddenItems = new List<MenuItemModelId>();

            var order = _orderManager.GetOrderModel(parameters.OrderId);

            // Taking a picture needs a camera, an unlocked order, no unfinished mandatory
            // checklist points, and the LicenseHoursAndCostsClientWithOrWithoutChecklist setting
            // turned off.
            if (!_featureInfoService.HasCamera() || _orderManager.IsOrderLocked(parameters.OrderId)
                || _checklistManager.OrderHasUnfinishedMandatoryPoints(parameters.OrderId) || Settings.LicenseHoursAndCostsClientWithOrWithoutChecklist)
            {
                hiddenItems.Add(MenuItemModelId.OrderContextTakePicture);
            }

            // Quote needs QuoteCreateAllowed plus at least one of the work, installation or repair
            // order quote settings; the order's own type is not checked here.
            if (!Settings.QuoteCreateAllowed || 
                (!Settings.QuoteAllowOnWorkOrders && !Settings.QuoteAllowOnInstallationOrders && !Settings.QuoteAllowOnRepairOrders))
            {
                hiddenItems.Add(MenuItemModelId.OrderContextAddQuote);
            }

            if (!order.IsFinished)
            {
                hiddenItems.Add(MenuItemModelId.OrderContextUnfinish);
            }

            if (order.IsFinished)
            {
                hiddenItems.Add(MenuItemModelId.OrderContextFinish);
            }

            // By this point one of Finish and Unfinish is already in the list. When the order
            // manager rules out both actions, the returned array holds that id twice, because a
            // List keeps duplicates.
            if (!_orderManager.OrderCanBeFinishedOrUnfinished(order))
            {
                hiddenItems.Add(MenuItemModelId.OrderContextUnfinish);
                hiddenItems.Add(MenuItemModelId.OrderContextFinish);
            }

            return hiddenItems.ToArray();
        }
    }
}
