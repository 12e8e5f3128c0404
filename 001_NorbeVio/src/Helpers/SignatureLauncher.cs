/*
 * Closes the open popup, then navigates to the signature page for the chosen menu entry and model.
 */
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Content.Signature;
using NorbeVio.Core.Services;
using NorbeVio.Core.ViewModels;

namespace NorbeVio.Helpers
{
    public static class SignatureLauncher
    {
        public static async Task OnSignatureSelected(
            ContentViewModel viewModel,
            MenuItemModelId selectedModelId,
            int modelId)
        {
            // The popup is awaited shut before navigation starts, so it is gone before the next
            // page opens.
            await viewModel.Dialog.ClosePopupAsync();

            // Every selection other than the customer signature maps to the user's signature.
            var type = selectedModelId == MenuItemModelId.CustomerSignature
                ? SignatureType.Order_Customer
                : SignatureType.Order_User;

            // The same modelId fills both id arguments, and the signature is always opened with
            // mustBeEdited set to true.
            await viewModel.Navigation.NavigateToAsync<SignatureViewModel, SignatureParametersBase>(
                new SingleSignatureParameters(type, modelId, modelId, mustBeEdited: true));
        }
    }
}
