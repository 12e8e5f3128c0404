/*
 * Flags a timer still running on the order when simple timers are used, meaning TMS is licensed
 * and continuous timers are not in use. The action looks up the active timer and opens the stop
 * screen for it, and does nothing when no timer is active.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Content.SimpleTimers;
using NorbeVio.Core.Navigation;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;

namespace NorbeVio.Content.FinishOrder.ValidationRules
{
    public class SimpleTimersRuleViewModel : OrderBaseValidationRuleViewModel
    {
        /// <summary>
        /// JsonIgnore keeps the manager out of Json.NET serialization of this view model.
        /// </summary>
        [JsonIgnore]
        protected readonly ITimerManager _timerManager;

        public SimpleTimersRuleViewModel(INavigationService navigation, IDialogService dialog, ISettingsManager settings, IFinishOrderManager finishOrderManager, IOrderMenuItemVisibilityProvider menuItemVisibilityProvider, ITimerManager timerManager) : base(navigation, dialog, settings, finishOrderManager, menuItemVisibilityProvider)
        {
            Severity = ValidationRuleSeverity.High;
            Text = SharedStrings.FinishOrder_Validation_TimersRunning;
            _timerManager = timerManager;
        }

        protected override async Task ActionCommandHandler()
        {
            // The summary is read when the command runs. With no active timer the handler returns
            // without navigating.
            var activeTimerInfo = _timerManager.GetTimersSummary().ActiveTimerInfo;
            if (activeTimerInfo == null)
            {
                return;
            }
            // The Stop factory receives both the timer and its info object.
            var navigationData = SimpleTimersStartStopViewModel.NavigationData.Stop(activeTimerInfo.Timer, activeTimerInfo);
            await Navigation.NavigateToAsync<SimpleTimersStartStopViewModel, SimpleTimersStartStopViewModel.NavigationData>(navigationData);
        }

        protected override bool ValidateImpl()
        {
            // Masks the integer TMSSettings instead of reading TmsSettingsEnum. A nonzero result
            // means continuous timers are in use, which turns this rule off.
            var timerEnabled = (Settings.TMSSettings & (int) TmsSettings.TmsAndContinuousTimersInUse) != 0;
            var licenseValid = Settings.LisensInfo.HasFlag(LicenseInfo.TimeTrackingTMS);
            // The running-timer query runs only when the settings leave the rule possible.
            return
                !timerEnabled && licenseValid && FinishOrderManager.HasTimerRunning(Model.OrderId);
        }
    }
}
