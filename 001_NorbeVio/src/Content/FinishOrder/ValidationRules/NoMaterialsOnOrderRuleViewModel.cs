/*
 * Gives a low-severity reminder for an order with no material lines. It applies only when the
 * client lacks the hours-and-costs license and the material menu is visible. The action opens the
 * material list for the order.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.MaterialList;
using NorbeVio.Core.Navigation;
using System.Threading.Tasks;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.FinishOrder.ValidationRules
{
    public class NoMaterialsOnOrderRuleViewModel : OrderBaseValidationRuleViewModel
    {
        public NoMaterialsOnOrderRuleViewModel(INavigationService navigation, IDialogService dialog, ISettingsManager settings, IFinishOrderManager finishOrderManager, IOrderMenuItemVisibilityProvider menuItemVisibilityProvider) : base(navigation, dialog, settings, finishOrderManager, menuItemVisibilityProvider)
        {
            Severity = ValidationRuleSeverity.Low;
            Text = SharedStrings.FinishOrder_Validation_NoMaterialsOnOrder;
        }

        protected override async Task ActionCommandHandler()
        {
            // Opens the list with only the order id, unlike the zero-amount rule, which also sets
            // ShowZeroQuantityItems.
            await Navigation.NavigateToAsync<MaterialListViewModel, MaterialListViewModel.NavigationData>(new MaterialListViewModel.NavigationData(Model.OrderId));
        }

        protected override bool ValidateImpl()
        {
            // Uses the same license and menu gates as the zero-amount material rule, but tests for
            // a count of exactly 0.
            return !IsHoursAndCostsLicense && MaterialMenuVisible && Model.MaterialCount == 0;
        }
    }
}
