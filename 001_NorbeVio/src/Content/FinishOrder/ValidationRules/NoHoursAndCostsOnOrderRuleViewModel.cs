/*
 * Gives a low-severity reminder for an order with no hours-and-costs entries while the
 * hours-and-costs menu is visible for it. The action opens the hours-and-costs list for the order.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.HoursAndCostsList;
using NorbeVio.Core.Navigation;
using System.Threading.Tasks;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.FinishOrder.ValidationRules
{
    public class NoHoursAndCostsOnOrderRuleViewModel : OrderBaseValidationRuleViewModel
    {
        public NoHoursAndCostsOnOrderRuleViewModel(INavigationService navigation, IDialogService dialog, ISettingsManager settings, IFinishOrderManager finishOrderManager, IOrderMenuItemVisibilityProvider menuItemVisibilityProvider) : base(navigation, dialog, settings, finishOrderManager, menuItemVisibilityProvider)
        {
            Severity = ValidationRuleSeverity.Low;
            Text = SharedStrings.FinishOrder_Validation_NoHoursAndCostsOnOrder;
        }

        protected override async Task ActionCommandHandler()
        {
            // Uses the one-argument navigation data, while the zero-amount rule passes an extra
            // true to the same list.
            await Navigation.NavigateToAsync<HoursAndCostsListViewModel, HoursAndCostsListViewModel.NavigationData>(new HoursAndCostsListViewModel.NavigationData(Model.OrderId));
        }

        protected override bool ValidateImpl()
        {
            // A hidden menu item keeps the rule inactive; otherwise only a count of exactly 0
            // activates it.
            return HoursAndCostsMenuVisible && Model.HoursAndCostsCount == 0;
        }
    }
}
