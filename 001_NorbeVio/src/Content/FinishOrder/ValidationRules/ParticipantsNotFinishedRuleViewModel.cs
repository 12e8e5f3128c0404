/*
 * Flags unfinished participants for the main participant and opens the participants screen for the
 * order. The count is taken once in Init and used for both the message text and the check, so
 * Validate reflects the participants as they were at Init.
 */
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.Participants;
using NorbeVio.Core.Navigation;
using NorbeVio.Bll.Models;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.FinishOrder.ValidationRules
{
    public class ParticipantsNotFinishedRuleViewModel : OrderBaseValidationRuleViewModel
    {
        /// <summary>
        /// Set in Init and kept until Init runs again.
        /// </summary>
        private int _unfinishedParticipants;

        public ParticipantsNotFinishedRuleViewModel(INavigationService navigation, IDialogService dialog, ISettingsManager settings, IFinishOrderManager finishOrderManager, IOrderMenuItemVisibilityProvider menuItemVisibilityProvider) : base(navigation, dialog, settings, finishOrderManager, menuItemVisibilityProvider)
        {
            // Text is left to Init because it includes the count.
            Severity = ValidationRuleSeverity.Low;
        }

        protected override async Task ActionCommandHandler()
        {
            await Navigation.NavigateToAsync<ParticipantsOrderMenuViewModel, ParticipantsOrderMenuViewModel.NavigationData>(new ParticipantsOrderMenuViewModel.NavigationData(Model.OrderId));
        }

        public override void Init(OrderModel orderModel, FinishOrderModel finishOrderModel)
        {
            base.Init(orderModel, finishOrderModel);
            // Counts every participant whose status is not Finished. For example, three
            // participants with one Finished give 2.
            _unfinishedParticipants = Model.AllParticipants.Count(participant => participant.Status != ParticipantStatus.Finished);
            // The count is inserted into the localized message through string.Format.
            Text = string.Format(SharedStrings.FinishOrder_Validation_ParticipantsNotFinished, _unfinishedParticipants);
        }

        protected override bool ValidateImpl()
        {
            // Only the main participant sees this rule, and only when at least one participant is
            // unfinished.
            return Model.IsMainParticipant && _unfinishedParticipants > 0;
        }
    }
}
