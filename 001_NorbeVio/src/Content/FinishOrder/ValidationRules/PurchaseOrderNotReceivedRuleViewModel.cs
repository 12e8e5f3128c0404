/*
 * Flags an order that has sent purchase orders, which the code treats as not yet received. It
 * applies only when the hours-and-costs license is off. The action opens the purchase order list
 * for the order.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.PurchaseOrders;
using NorbeVio.Core.Navigation;
using System.Threading.Tasks;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.FinishOrder.ValidationRules
{
    public class PurchaseOrderNotReceivedRuleViewModel : OrderBaseValidationRuleViewModel
    {
        public PurchaseOrderNotReceivedRuleViewModel(INavigationService navigation, IDialogService dialog, ISettingsManager settings, IFinishOrderManager finishOrderManager, IOrderMenuItemVisibilityProvider menuItemVisibilityProvider) : base(navigation, dialog, settings, finishOrderManager, menuItemVisibilityProvider)
        {
            Severity = ValidationRuleSeverity.High;
            Text = SharedStrings.FinishOrder_Validation_PurchaseOrderNotReceived;
        }

        protected override async Task ActionCommandHandler()
        {
            // Navigation data is built with the FromOrder factory for this order.
            await Navigation.NavigateToAsync<PurchaseOrderListViewModel, PurchaseOrderListViewModel.NavigationData>(PurchaseOrderListViewModel.NavigationData.FromOrder(Model.OrderId));
        }

        protected override bool ValidateImpl()
        {
            // Any positive SentPurchaseOrders count activates the rule, unless the hours-and-costs
            // license is set.
            return !IsHoursAndCostsLicense && Model.SentPurchaseOrders > 0;
        }
    }
}
