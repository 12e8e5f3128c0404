/*
 * Gives a low-severity reminder about a missing customer signature. It fires only for the main
 * participant on an order that requires one, with no signature date recorded and no no-signature
 * reason given. The action opens the signature screen for the customer signature type on this
 * order.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.Signature;
using NorbeVio.Core.Navigation;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.FinishOrder.ValidationRules
{
    public class MisingCustomerSignatureRuleViewModel : OrderBaseValidationRuleViewModel
    {
        public MisingCustomerSignatureRuleViewModel(INavigationService navigation, IDialogService dialog, ISettingsManager settings, IFinishOrderManager finishOrderManager, IOrderMenuItemVisibilityProvider menuItemVisibilityProvider) : base(navigation, dialog, settings, finishOrderManager, menuItemVisibilityProvider)
        {
            Severity = ValidationRuleSeverity.Low;
            Text = SharedStrings.FinishOrder_Validation_MissingCustomerSignature;
        }

        protected override async Task ActionCommandHandler()
        {
            // The order id fills both id arguments of SingleSignatureParameters.
            await Navigation
                .NavigateToAsync<SignatureViewModel, SignatureParametersBase>(
                    new SingleSignatureParameters(
                        SignatureType.Order_Customer,
                        Model.OrderId,
                        Model.OrderId));

        }

        protected override bool ValidateImpl()
        {
            // Any recorded customer signature date clears the rule, whatever its value.
            // SignatureNoReason below 1 counts as no reason given: a value of 0 keeps the rule
            // active, while 1 or more turns it off.
            return Model.IsMainParticipant
                   && Model.CustomerSignatureRequired
                   && !Model.SignatureDateCustomer.HasValue
                   && Model.SignatureNoReason < 1;
        }
    }
}
