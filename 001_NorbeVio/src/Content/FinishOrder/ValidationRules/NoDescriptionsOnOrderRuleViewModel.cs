/*
 * Flags an order that has no descriptions when the settings require one. The action opens the
 * description list for the order. Severity is High.
 */
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.DescriptionList;
using NorbeVio.Core.Navigation;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.FinishOrder.ValidationRules
{
    public class NoDescriptionsOnOrderRuleViewModel : OrderBaseValidationRuleViewModel
    {
        public NoDescriptionsOnOrderRuleViewModel(INavigationService navigation, IDialogService dialog, ISettingsManager settings, IFinishOrderManager finishOrderManager, IOrderMenuItemVisibilityProvider menuItemVisibilityProvider) : base(navigation, dialog, settings, finishOrderManager, menuItemVisibilityProvider)
        {
            Severity = ValidationRuleSeverity.High;
            Text = SharedStrings.ChecklistContent_Error_NoDescription;
        }

        protected override async Task ActionCommandHandler()
        {
            // Only OrderId is set on the navigation data, through an object initializer.
            await Navigation.NavigateToAsync<DescriptionListViewModel, DescriptionListViewModel.NavigationData>(
                new DescriptionListViewModel.NavigationData
                {
                    OrderId = Model.OrderId
                });
        }

        protected override bool ValidateImpl()
        {
            // Reads settings through the manager directly, which gives the same object as the base
            // Settings property. The rule is active only when descriptions are required and
            // DescriptionCount is exactly 0.
            return _settingsManager.GetSettings().WizardDescriptionRequired && Model.DescriptionCount == 0;
        }
    }
}
