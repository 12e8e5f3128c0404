/*
 * Flags an order's unfinished standard checklists as a high-severity finish-order issue, and its
 * action opens the checklist list for that order. The constructor sets severity and message text,
 * while the base class supplies Model, Navigation and ChecklistMenuVisible, which the overridden
 * check and action handler read.
 */
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.ChecklistList;
using NorbeVio.Core.Navigation;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.FinishOrder.ValidationRules
{
    public class UnfinishedChecklistsRuleViewModel : OrderBaseValidationRuleViewModel
    {
        public UnfinishedChecklistsRuleViewModel(INavigationService navigation, IDialogService dialog, ISettingsManager settings, IFinishOrderManager finishOrderManager, IOrderMenuItemVisibilityProvider menuItemVisibilityProvider) : base(navigation, dialog, settings, finishOrderManager, menuItemVisibilityProvider)
        {
            Severity = ValidationRuleSeverity.High;
            Text = SharedStrings.FinishOrder_Validation_UnfinishedChecklists;
        }

        protected override async Task ActionCommandHandler()
        {
            // Opens the list for Model.OrderId, restricted to the Standard checklist source; the
            // third argument is passed as false.
            await Navigation.NavigateToAsync<ChecklistListViewModel, ChecklistListViewModel.NavigationData>(new ChecklistListViewModel.NavigationData(Model.OrderId, ChecklistSourceType.Standard, false));
        }

        protected override bool ValidateImpl()
        {
            // Returns true only when at least one checklist is unfinished and the checklist menu
            // is visible; for example, three unfinished checklists with the menu hidden yield
            // false.
            return Model.ChecklistCountNotFinished > 0 && ChecklistMenuVisible;
        }
    }
}
