/*
 * Flags an order with no checklists when the checklist menu item is visible for it. The action
 * opens the standard checklist list for the order. Severity is recomputed on every validation from
 * the participant role and a permission flag, not fixed in the constructor.
 */
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.ChecklistList;
using NorbeVio.Core.Navigation;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.FinishOrder.ValidationRules
{
    public class NoChecklistsRuleViewModel : OrderBaseValidationRuleViewModel
    {
        public NoChecklistsRuleViewModel(INavigationService navigation, IDialogService dialog, ISettingsManager settings, IFinishOrderManager finishOrderManager, IOrderMenuItemVisibilityProvider menuItemVisibilityProvider) : base(navigation, dialog, settings, finishOrderManager, menuItemVisibilityProvider)
        {
            Text = SharedStrings.FinishOrder_Validation_NoChecklists;
            // Low is only the starting value; ValidateImpl may raise it on each check.
            Severity = ValidationRuleSeverity.Low;
        }

        protected override async Task ActionCommandHandler()
        {
            await Navigation.NavigateToAsync<ChecklistListViewModel, ChecklistListViewModel.NavigationData>(new ChecklistListViewModel.NavigationData(Model.OrderId, ChecklistSourceType.Standard, false));

        }

        protected override bool ValidateImpl()
        {
            // The early return comes before Severity is touched, so a hidden menu leaves the
            // severity from the previous validation in place.
            if (!ChecklistMenuVisible)
            {
                return false;
            }

            var checklistNotRequired = _settingsManager.GetSettings().RettigheterFlags.AvsluttUtenSjekkliste;
            // Severity is High only for the main participant when AvsluttUtenSjekkliste is false.
            // For example, a non-main participant always gets Low. Assigning through Severity
            // raises the IsHighSeverity change notification, so a bound view updates.
            Severity = Model.IsMainParticipant && checklistNotRequired == false
                ? ValidationRuleSeverity.High
                : ValidationRuleSeverity.Low;
            // Severity is updated even when checklists exist and the rule ends up inactive.
            return Model.ChecklistCount == 0;
        } 
    }
}
