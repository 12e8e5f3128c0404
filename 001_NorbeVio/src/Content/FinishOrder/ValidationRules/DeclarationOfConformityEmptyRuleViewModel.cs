/*
 * Flags an order that still has declarations of conformity not filled in. When acted on, it opens
 * the conformity checklist screen for that order. Severity is High, and both severity and text are
 * fixed in the constructor.
 */
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.ChecklistItemDetails;
using NorbeVio.Core.Navigation;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.FinishOrder.ValidationRules
{
    public class DeclarationOfConformityEmptyRuleViewModel : OrderBaseValidationRuleViewModel
    {
        public DeclarationOfConformityEmptyRuleViewModel(INavigationService navigation, IDialogService dialog, ISettingsManager settings, IFinishOrderManager finishOrderManager, IOrderMenuItemVisibilityProvider menuItemVisibilityProvider) : base(navigation, dialog, settings, finishOrderManager, menuItemVisibilityProvider)
        {
            Severity = ValidationRuleSeverity.High;
            Text = SharedStrings.FinishOrder_Validation_DeclarationOfConformityEmpty;
        }

        protected override async Task ActionCommandHandler()
        {
            // The order id from the finish-order model is the only value handed to the conformity
            // screen.
            await Navigation.NavigateToAsync<ChecklistItemConformityViewModel, ChecklistItemConformityViewModelParameters>(new ChecklistItemConformityViewModelParameters(Model.OrderId));
        }

        protected override bool ValidateImpl()
        {
            // Any positive count makes the rule active; a count of zero or below leaves it
            // inactive.
            return Model.DeclarationOfConformityNotFilled > 0;
        }
    }
}
