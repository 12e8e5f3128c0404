/*
 * Flags an order whose work timer is not running when the settings call for one. This applies when
 * continuous timers are in use and licensed and an order work timer is required. The action sends
 * the user to start a work timer on the order if the working day has started, and to start the day
 * otherwise. The action reads Order.Id and the check reads Model.OrderId, so Init from the base
 * class must run before either is used.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.HoursAndCostsList;
using NorbeVio.Content.Timer;
using NorbeVio.Core.Navigation;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.FinishOrder.ValidationRules
{
    public class ContinuousTimersRuleViewModel : OrderBaseValidationRuleViewModel
    {
        /// <summary>
        /// Used only when the action runs, to choose which screen to open.
        /// </summary>
        private readonly ITimerManager _timerManager;

        public ContinuousTimersRuleViewModel(INavigationService navigation, IDialogService dialog, ISettingsManager settingsManager, IFinishOrderManager finishOrderManager, IOrderMenuItemVisibilityProvider menuItemVisibilityProvider, ITimerManager timerManager) : base(navigation, dialog, settingsManager, finishOrderManager, menuItemVisibilityProvider)
        {
            _timerManager = timerManager;
            Severity = ValidationRuleSeverity.High;
            Text = SharedStrings.FinishOrder_Validation_WorkingTimerNotRunning;
        }

        protected override async Task ActionCommandHandler()
        {
            // Day state is read when the command runs, not during validation, so a day started
            // after validation is taken into account.
            bool isDayStarted = _timerManager.IsDayStarted();
            if (isDayStarted)
            {
                await Navigation.NavigateToAsync<StartTimerViewModel, StartTimerViewModel.NavigationData>(StartTimerViewModel.NavigationData.CreateForOrder(Order.Id, NextAction.Work, false));

            }
            else
            {
                // With no started day, only the start-day screen opens and no work timer is
                // offered from here.
                await Navigation.NavigateToAsync<StartEndDayViewModel, StartEndDayViewModel.NavigationData>(StartEndDayViewModel.NavigationData.StartDay());
            }
        }

        protected override bool ValidateImpl()
        {
            var containinousTimersEnabled = Settings.TmsSettingsEnum.HasFlag(TmsSettings.TmsAndContinuousTimersInUse);
            var licenseValid = Settings.LisensInfo.HasFlag(LicenseInfo.TimeTrackingTMS);
            var continuousTimersRules = Settings.TmsSettingsEnum.HasFlag(TmsSettings.OrderWorkTimerRequired);
            // All three settings conditions must hold before the running-timer query is made, so
            // with TimeTrackingTMS missing from the license the rule stays inactive even with no
            // timer running. The manager call comes last, so short-circuit evaluation skips it
            // whenever the settings already rule the check out.
            return containinousTimersEnabled && licenseValid && continuousTimersRules && !FinishOrderManager.HasWorkTimerRunning(Model.OrderId);
        }
    }
}
