/*
 * Flags an order's unfinished material registrations as a high-severity finish-order issue, and
 * its action opens the material list for that order. The constructor fixes severity and message
 * text, while the base class supplies Model, Navigation, MaterialMenuVisible and
 * IsHoursAndCostsLicense, which the overridden check and action handler read.
 */
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.MaterialList;
using NorbeVio.Core.Navigation;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.FinishOrder.ValidationRules
{
    public class UnfinishedMaterialRegistrationsRuleViewModel : OrderBaseValidationRuleViewModel
    {
        public UnfinishedMaterialRegistrationsRuleViewModel(INavigationService navigation, IDialogService dialog, ISettingsManager settings, IFinishOrderManager finishOrderManager, IOrderMenuItemVisibilityProvider menuItemVisibilityProvider) : base(navigation, dialog, settings, finishOrderManager, menuItemVisibilityProvider)
        {
            Severity = ValidationRuleSeverity.High;
            Text = SharedStrings.FinishOrder_Validation_UnfinishedMaterialRegistrations;
        }

        protected override async Task ActionCommandHandler()
        {
            // Sets DisplayUnfinishedPlannedQuantity on the navigation data so the list is asked to
            // show unfinished planned quantities.
            await Navigation.NavigateToAsync<MaterialListViewModel, MaterialListViewModel.NavigationData>(new MaterialListViewModel.NavigationData(Model.OrderId) { DisplayUnfinishedPlannedQuantity = true });
        }

        protected override bool ValidateImpl()
        {
            // All three conditions must hold; for example, MaterialUnfinishedCount of 1 with
            // IsHoursAndCostsLicense true yields false, as does any count with the material menu
            // hidden.
            return !IsHoursAndCostsLicense && MaterialMenuVisible && Model.MaterialUnfinishedCount > 0;
        }
    }
}
