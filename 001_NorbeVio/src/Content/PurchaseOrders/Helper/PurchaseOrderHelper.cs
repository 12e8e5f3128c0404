/*
 * Opens purchase order screens through the navigation service: the editor in a given mode,
 * optionally preloaded with an existing order, and the info screen for an order id. The order
 * manager is used only to fetch the order for the editor.
 */
using System.Threading.Tasks;
using NorbeVio.Bll;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.PurchaseOrderInfo;
using NorbeVio.Core.Navigation;
using NorbeVio.Dal.Enums;
using System;

namespace NorbeVio.Content.PurchaseOrders.Helper
{
    public class PurchaseOrderHelper : IPurchaseOrderHelper
    {
        private readonly IPurchaseOrderManager _purchaseOrderManager;

        public INavigationService Navigation { get; }

        public PurchaseOrderHelper(IPurchaseOrderManager purchaseOrderManager, INavigationService navigation)
        {
            Navigation = navigation;
            _purchaseOrderManager = purchaseOrderManager;
        }

        public async Task OpenAddPurchaseOrder(PurchaseOrderEditorViewModel.PurchaseOrderModeType purchaseOrderMode, int purchaseOrderId = 0)
        {
            // Ids of zero or below, including the default 0, mean there is no existing order, so
            // the editor gets null; an id of 17, for example, loads order 17 first.
            var purchaseOrder = purchaseOrderId > 0 ? _purchaseOrderManager.GetPurchaseOrder(purchaseOrderId) : null;

            await Navigation.NavigateToAsync<PurchaseOrderEditorViewModel, PurchaseOrderEditorViewModel.NavigationData>(
                new PurchaseOrderEditorViewModel.NavigationData(purchaseOrderMode, purchaseOrder)
            );
        }

        public async Task ShowPurchaseOrderInfo(int purchaseOrderId)
        {
            await Navigation.NavigateToAsync
                <PurchaseOrderInfoViewModel, PurchaseOrderInfoViewModel.NavigationData>(
                new PurchaseOrderInfoViewModel.NavigationData(purchaseOrderId)
                );
        }
    }
}
