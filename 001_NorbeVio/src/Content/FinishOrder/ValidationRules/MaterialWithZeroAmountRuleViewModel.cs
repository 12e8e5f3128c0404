/*
 * Flags material lines with a zero amount when the client has no hours-and-costs license and the
 * material menu is visible for the order. The action opens the material list with its
 * zero-quantity option switched on.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.MaterialList;
using NorbeVio.Core.Navigation;
using System.Threading.Tasks;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.FinishOrder.ValidationRules
{
    public class MaterialWithZeroAmountRuleViewModel : OrderBaseValidationRuleViewModel
    {
        public MaterialWithZeroAmountRuleViewModel(INavigationService navigation, IDialogService dialog, ISettingsManager settings, IFinishOrderManager finishOrderManager, IOrderMenuItemVisibilityProvider menuItemVisibilityProvider) : base(navigation, dialog, settings, finishOrderManager, menuItemVisibilityProvider)
        {
            Severity = ValidationRuleSeverity.High;
            Text = SharedStrings.FinishOrder_Validation_MaterialWithZeroAmount;
        }

        protected override async Task ActionCommandHandler()
        {
            // Sets ShowZeroQuantityItems in the initializer, whereas the no-materials rule opens
            // the same list with only the order id.
            await Navigation.NavigateToAsync<MaterialListViewModel, MaterialListViewModel.NavigationData>(new MaterialListViewModel.NavigationData(Model.OrderId) { ShowZeroQuantityItems = true });
        }

        protected override bool ValidateImpl()
        {
            // All three conditions must hold. For example, with the hours-and-costs license set,
            // the rule is inactive whatever MaterialZeroCount is; without that license but with
            // the material menu hidden, it is still inactive.
            return !IsHoursAndCostsLicense && MaterialMenuVisible && Model.MaterialZeroCount > 0;
        }
    }
}
