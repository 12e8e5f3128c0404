/*
 * Shared helpers for list view models that move items into a different order.
 * MoveToAnotherOrder_Generic opens the order list as a picker popup and hands the chosen order to
 * a callback from the subclass. MoveToAnotherOrder_ValidateCommon checks the installation and
 * grouping rules for the target order. MoveToAnotherOrder_GetResultMessage sums up how many items
 * moved and how many failed. The helpers keep no state of their own and only use the inherited
 * settings and preferences.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.OrderList;
using NorbeVio.Controls.Form.Groupings;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;

namespace NorbeVio.Content.Shared
{
    public abstract class MovableListViewModel<TItemTemplateViewModel, TContext> : ListViewModelEx<TItemTemplateViewModel, TContext> 
        where TItemTemplateViewModel : BaseListItemViewModel, IListItemWithKey
    where TContext : class
    {
        protected MovableListViewModel(ISharedPreferences sharedPreferences, MenuController menuController, ISettingsManager settingsManager) : base(sharedPreferences, menuController, settingsManager)
        {
        }

        /// <summary>
        /// Returns false in two cases. The first is when the target order has more than one linked
        /// installation and installationId is either 0 or not one of them. The second is when a
        /// grouping level is enabled and required but its value is empty. With zero or one linked
        /// installation, installationId is not checked.
        /// </summary>
        protected bool MoveToAnotherOrder_ValidateCommon(Ordre orderModel, int installationId, Bll.Models.SalaryCode salaryCode, 
            string grouping1, string grouping2, string grouping3,
            IInstallationManager installationManager, IOrderManager orderManager)
        {
            var orderInstallations = installationManager.GetInstallationLinkedToOrder(orderModel.IdOrdre, 0);
            if (orderInstallations.Count > 1)
            {
                // For example, with linked installation ids 5 and 7, an installationId of 9 fails
                // here and 7 passes. An id of 0 is rejected by the next check.
                if (installationId != 0 && orderInstallations.Count(installation => installation.Id == installationId) == 0)
                {
                    return false;
                }

                if (installationId == 0)
                {
                    return false;
                }
            }

            // The grouping settings are built from the target order and the salary code, so the
            // required levels can differ from those of the source order.
            var groupingsBuilder = new GroupingsSettingsBuilder(SettingsManager, false, null, SharedPreferences);
            var groupingsSettings = groupingsBuilder.BuildGroupingsSetting(orderManager.GetOrderModel(orderModel.IdOrdre), false, salaryCode);
            if (groupingsSettings.Level1Enabled && groupingsSettings.Grouping1Required && string.IsNullOrEmpty(grouping1) ||
                (groupingsSettings.Level2Enabled && groupingsSettings.Grouping2Required && string.IsNullOrEmpty(grouping2)) ||
                (groupingsSettings.Level3Enabled && groupingsSettings.Grouping3Required && string.IsNullOrEmpty(grouping3)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// For example, 3 moved and 2 failed gives the success line, a newline and then the error
        /// line. If both counts are zero, the result is an empty string.
        /// </summary>
        protected string MoveToAnotherOrder_GetResultMessage(int movedItemsCount, int failedItemsCount)
        {
            var message = "";
            if (movedItemsCount > 0)
            {
                message += string.Format(SharedStrings.MoveToAnotherOrderAll_Result_Success, movedItemsCount);
            }
            if (failedItemsCount > 0)
            {
                if (!string.IsNullOrEmpty(message))
                {
                    message += Environment.NewLine;
                }
                message += string.Format(SharedStrings.MoveToAnotherOrderAll_Result_Error, failedItemsCount);
            }

            return message;
        }

        /// <summary>
        /// The callback runs only after the user picks an order in the full-modal picker popup.
        /// </summary>
        protected async Task MoveToAnotherOrder_Generic(Func<Ordre, Task<bool>> internalPickedOrderIdCallback,
            IOrderManager orderManager, int orderIdFromContext, bool moveAll)
        {
            var navigationData = OrderListViewModel.NavigationData.PickerMode(
                async orderId =>
                {
                    // Picking the order the items already belong to shows an error and never calls
                    // the callback.
                    if (orderId == orderIdFromContext)
                    {
                        await Dialog.ShowMessage(SharedStrings.MoveToAnotherOrder_Error);
                        return;
                    }

                    var orderModel = orderManager.GetOrder(orderId);
                    // The success toast appears only when the callback returns true and moveAll is
                    // false. In bulk mode the caller reports the outcome itself, for example with
                    // MoveToAnotherOrder_GetResultMessage.
                    if (await internalPickedOrderIdCallback(orderModel) && !moveAll)
                    {
                        await Dialog.ShowToast(SharedStrings.MoveToAnotherOrder_Success);
                    }
                }, false, false
            );
            await Dialog.ShowPopupAsync<OrderListViewModel, OrderListViewModel.NavigationData>(navigationData,
                PopupStyles.FullModal(), true);
        }
    }
}
